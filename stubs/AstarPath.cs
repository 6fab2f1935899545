// Stand-in for the A* Pathfinding Project's AstarPath, which cannot be had here.
// Nothing in this game reads a path graph, so Scan only lets the call run.
namespace Pathfinding { }

public class AstarPath
{
    public static AstarPath active = new AstarPath();

    /// <summary>
    /// Scan does nothing here, unlike AstarPath, which scans the graphs.
    /// </summary>
    public void Scan() { }
}
