// Stand-in for Unity's UI: the text and slider that the scripts set.
namespace UnityEngine.UI;

public class Text : Component { public string text; }

/// <summary>
/// value is kept as set in this stub; Unity's Slider clamps it between minValue and maxValue.
/// </summary>
public class Slider : Component { public float value; }
