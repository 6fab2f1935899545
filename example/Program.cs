/*
 * Builds one fixed scene, then reads standard input line by line, turning each line into held
 * keys, a mouse position and a frame count, steps the engine that many frames and prints one
 * summary line. Held keys are cleared before each line is read, but the mouse position carries
 * over to later lines. Scene creates every object in order after wiping the engine, so
 * Engine.objects holds exactly this scene. Screen reads the player, the UI texts, the gun manager,
 * the barrier's sprite and whether the debris is still in the scene.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: lay out the scene, then for each line of held keys (w a s d f), "mouse X Y"
// and a number of frames, run those frames at 1/60 s and print what the screen shows.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Frames default to 1, and the last number on a line wins, so "d 30" holds d for 30 frames and
    // "0" prints without stepping.
    int frames = 1;
    Input.keys.Clear();
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    for (int i = 0; i < words.Length; i++)
    {
        // The two words after "mouse" are taken as X and Y and skipped by the loop; "mouse 400
        // 500" puts the pointer above the origin.
        if (words[i] == "mouse") Input.mousePosition = new Vector2(float.Parse(words[++i]), float.Parse(words[++i]));
        else if (int.TryParse(words[i], out int count)) frames = count;
        else Input.keys.Add(words[i]);
    }
    // Each step is 1/60 s, so 60 frames is one second of game time.
    for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
    Console.WriteLine(scene.Screen());
}

public class Scene
{
    public PlayerMovement player;
    public Text pointsText;
    public GunManager guns;
    public DebrisScript debris;
    public SpawnBarrier barrier;

    //lays the scene out anew, as README.md draws it
    public Scene()
    {
        // The engine is wiped first because the GameObject constructor registers every new object
        // in Engine.objects, and each test builds a new Scene.
        Engine.Clear();
        var body = new GameObject("Player") { tag = "Player" };
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<CircleCollider2D>();
        var gunAttachment = new GameObject("Gun attachment");
        // Parenting makes the attachment's position follow the player's body.
        gunAttachment.transform.parent = body.transform;
        guns = gunAttachment.AddComponent<GunManager>();
        guns.gunList = new[] { new GameObject("M1911"), new GameObject("M1A1 Carbine") };
        player = body.AddComponent<PlayerMovement>();
        player.gunAttachmentPoint = gunAttachment.transform;
        player.walkSound = body.AddComponent<AudioSource>();
        var canvas = new GameObject("Canvas");
        pointsText = canvas.AddComponent<Text>();
        // pointsText is not public on PlayerMovement, so it is set through reflection; renaming
        // that field makes GetField return null here.
        typeof(PlayerMovement).GetField("pointsText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, pointsText);
        player.interactText = canvas.AddComponent<Text>();
        player.healthSlider = canvas.AddComponent<Slider>();

        // The box spans y 3.5 to 4.5, so a player of radius 0.5 stops with its centre near y 3.
        Block("Wall", 0, 4, 8, "Wall");

        // Debris sits at x 4; its 2.4-wide trigger runs from x 2.8 to 5.2, in reach of a player at
        // x 2.5.
        debris = Interact(Block("Debris", 4, 0, 1, "Wall")).AddComponent<DebrisScript>();
        debris.price = 250;

        barrier = Interact(Block("Barrier", -4, 0, 1, "BulletWall")).AddComponent<SpawnBarrier>();
        // Each Sprite field gets a sprite named after it, so Screen shows the field name, such as
        // barrier2.
        foreach (var field in typeof(SpawnBarrier).GetFields().Where(f => f.FieldType == typeof(Sprite)))
            field.SetValue(barrier, new Sprite { name = field.Name });
        // Health 2 is paired with the barrier2 sprite.
        barrier.health = 2;
        barrier.gameObject.AddComponent<SpriteRenderer>().sprite = barrier.barrier2;
        barrier.repairSound = barrier.gameObject.AddComponent<AudioSource>();
        barrier.spawnPoint1 = Place("Spawn point 1", -6, 1);
        barrier.spawnPoint2 = Place("Spawn point 2", -6, 0);
        barrier.spawnPoint3 = Place("Spawn point 3", -6, -1);
        barrier.inWaypoint = Place("In waypoint", -5, 0);
        barrier.outWaypoint = Place("Out waypoint", -3, 0);
        barrier.zombiePrefab = new GameObject("Zombie");
        barrier.zombiePrefab.AddComponent<EnemyScript>();
        // Once removed, the prefab's EnemyScript gets no Start or Update; only its copies run.
        Engine.objects.Remove(barrier.zombiePrefab); //a prefab is an asset, not in the scene

        Interact(Block("Wall-buy", 0, -4, 2, "Wall")).AddComponent<WallBuyScript>().gunPosition = gunAttachment.transform;
    }

    static Transform Place(string name, float x, float y)
    {
        var thing = new GameObject(name);
        thing.transform.position = new Vector2(x, y);
        return thing.transform;
    }

    //a block one unit high that stops the player
    static GameObject Block(string name, float x, float y, float width, string layer)
    {
        var block = Place(name, x, y).gameObject;
        block.layer = LayerMask.NameToLayer(layer);
        block.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return block;
    }

    //gives the block a trigger child tagged Interact, reaching 0.7 beyond it
    static GameObject Interact(GameObject block)
    {
        var trigger = new GameObject(block.name + " trigger") { tag = "Interact" };
        trigger.transform.parent = block.transform;
        var box = trigger.AddComponent<BoxCollider2D>();
        // A 1 by 1 block gets a 2.4 by 2.4 trigger.
        box.size = block.GetComponent<BoxCollider2D>().size + new Vector2(1.4f, 1.4f);
        // As a trigger it only reports overlaps, while the block's own collider does the stopping.
        box.isTrigger = true;
        return block;
    }

    public string Screen()
    {
        var position = player.transform.position;
        // The gun name comes from currentGun, which GunManager.Start sets on the first frame step.
        return $"player ({position.x:0.00}, {position.y:0.00}) facing {player.transform.rotation.eulerAngles.z:0} | points {pointsText.text}"
            + $" | health {player.healthSlider.value} | prompt \"{player.interactText.text}\" | walk sound {(player.walkSound.isPlaying ? "on" : "off")}"
            + $" | gun {guns.currentGun.name} | barrier {barrier.GetComponent<SpriteRenderer>().sprite.name}"
            + $" | debris {(Engine.objects.Contains(debris.gameObject) ? "standing" : "gone")}";
    }
}
