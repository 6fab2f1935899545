/*
 * Each test builds the example's scene, moves or places the player, steps frames with chosen keys,
 * then checks position, rotation, prompt text, points, health, sprites and guns. Run stands in for
 * holding keys and Stand for teleporting the player, so each check follows from the scene's
 * coordinates and the 1/60 s step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's scene, laid out anew, at 60 frames a second.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this field rebuilds the scene and Engine.Clear drops
    /// the previous test's objects.
    /// </summary>
    readonly Scene scene = new Scene();
    PlayerMovement player => scene.player;
    Vector3 position => player.transform.position;
    SpawnBarrier barrier => scene.barrier;
    GunManager guns => scene.guns;
    string prompt => player.interactText.text;
    string barrierSprite => barrier.GetComponent<SpriteRenderer>().sprite.name;

    void Run(int frames, params string[] keys)
    {
        // The set is replaced, so keys from an earlier call are released; the mouse stays where it
        // was.
        Input.keys = new HashSet<string>(keys);
        for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
    }

    /// <summary>
    /// The position is set directly, with no collision check.
    /// </summary>
    void Stand(float x, float y) => player.transform.position = new Vector2(x, y);

    [Fact]
    public void HeldKeysMoveAtMoveSpeedAlsoDiagonally()
    {
        // 15 frames are 0.25 s; 1.75 units in that time is 7 units a second.
        Run(15, "d");
        Assert.Equal(1.75f, position.x, 3);
        Stand(0, 0);
        Run(15, "w", "d");
        // A diagonal is normalized, so each axis gets 1.75 / √2, about 1.237.
        Assert.Equal(1.75f / System.MathF.Sqrt(2), position.y, 3);
    }

    [Fact]
    public void WallAndBulletWallStopThePlayer()
    {
        Run(60, "w");
        // The wall stops the centre near 3, at most one step of about 0.117 short.
        Assert.InRange(position.y, 2.88f, 3f);
        Stand(0, 0);
        Run(60, "a");
        // The barrier's right face is at x -3.5, so the centre stops near -3.
        Assert.InRange(position.x, -3f, -2.88f);
    }

    [Fact]
    public void PlayerAndGunFaceTheMouse()
    {
        // The stub camera maps pixel (400, 500) to world (0, 4), straight above the player at the
        // origin, which gives 90 degrees.
        Input.mousePosition = new Vector2(400, 500);
        Run(1);
        Assert.Equal(90f, player.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(90f, guns.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void PointsTextShowsThePoints()
    {
        player.points = 1234;
        Run(1);
        Assert.Equal("1234", scene.pointsText.text);
    }

    [Fact]
    public void WalkSoundPlaysOnlyWhileMoving()
    {
        Run(1, "s");
        Assert.True(player.walkSound.isPlaying);
        Run(1);
        Assert.False(player.walkSound.isPlaying);
    }

    [Fact]
    public void PromptStaysInATriggerAndClearsHalfASecondAfterLeaving()
    {
        Stand(2.5f, 0);
        Run(60);
        Stand(0, 0);
        // After 27 frames, about 0.45 s outside the trigger, the prompt remains; after 33, about
        // 0.55 s, it is gone.
        Run(27);
        Assert.Equal("Press F to remove debris for 250", prompt);
        Run(6);
        Assert.Equal("", prompt);
    }

    [Fact]
    public void HoldingFRepairsOneStepEachCooldownUpToFull()
    {
        // At x -2.5 the player's edge overlaps the barrier's trigger, which ends at x -3.3.
        Stand(-2.5f, 0);
        Run(1, "f");
        Assert.Equal("Hold F to repair", prompt);
        Assert.Equal((3, 510, "barrier3"), (barrier.health, player.points, barrierSprite));
        Assert.True(barrier.repairSound.isPlaying);
        Run(46, "f");
        Assert.Equal(4, barrier.health);
        Run(180, "f");
        // From health 2 to 6 is four steps of 10 points each: 500 becomes 540.
        Assert.Equal((6, 540, "barrierFull", " "), (barrier.health, player.points, barrierSprite, prompt));
    }

    [Fact]
    public void HurtTakes35ThenHealsAfterFourSeconds()
    {
        player.HurtPlayer();
        Run(234);
        // 100 minus 35 is 65, still unchanged after 234 frames, or 3.9 s.
        Assert.Equal(65f, player.healthSlider.value);
        Run(66);
        // By 300 frames, 5 s, the slider has healed to between 79 and 85; by 420 frames it is
        // full.
        Assert.InRange(player.healthSlider.value, 79, 85);
        Run(120);
        Assert.Equal(100f, player.healthSlider.value);
    }

    [Fact]
    public void BarrierDamageStopsAtZeroWhereItIsBroken()
    {
        barrier.TakeDamage();
        Assert.Equal("barrier1", barrierSprite);
        // CheckDamage stays false while health is above zero; two more hits bring it to 0 and no
        // lower.
        Assert.False(barrier.CheckDamage());
        barrier.TakeDamage();
        barrier.TakeDamage();
        Assert.Equal((0, "barrierBroken"), (barrier.health, barrierSprite));
        Assert.True(barrier.CheckDamage());
    }

    [Fact]
    public void BarrierPicksASpawnPointEachInterval()
    {
        barrier.spawnInterval = 1;
        var picked = new List<Transform>();
        for (int i = 0; i < 1200; i++)
        {
            Run(1);
            picked.Add(barrier.randSpawnPoint);
        }
        Assert.All(picked, point => Assert.Contains(point, new[] { barrier.spawnPoint1, barrier.spawnPoint2, barrier.spawnPoint3 }));
        // With a 1 s interval over 1200 frames, or 20 s, the pick changes between 1 and 20 times.
        Assert.InRange(picked.Zip(picked.Skip(1)).Count(pair => pair.First != pair.Second), 1, 20);
    }

    [Fact]
    public void SpawnedZombieIsACopyAtTheSpawnPointWithItsHealthAndWaypoints()
    {
        barrier.randSpawnPoint = barrier.spawnPoint2;
        barrier.SpawnZombie(42);
        var zombie = Engine.objects.Last().GetComponent<EnemyScript>();
        Assert.Equal(barrier.spawnPoint2.position, zombie.transform.position);
        Assert.Same(barrier.transform, zombie.transform.parent);
        Assert.Equal((42f, barrier.inWaypoint, barrier.outWaypoint), (zombie.health, zombie.entranceWaypoint, zombie.exitWaypoint));
        // The prefab's health stays 0, so the zombie is a separate copy.
        Assert.Equal(0f, barrier.zombiePrefab.GetComponent<EnemyScript>().health);
    }

    [Fact]
    public void DebrisIsRemovedOnlyWithEnoughPoints()
    {
        Stand(2.5f, 0);
        player.points = 200;
        Run(1, "f");
        Assert.Contains(scene.debris.gameObject, Engine.objects);
        player.points = 300;
        Run(1, "f");
        // 200 is below the price of 250, so the debris stays; at 300 it is removed, leaving 50.
        Assert.Equal(50, player.points);
        Run(30, "d");
        // 30 frames at 7 units a second move 3.5 units, from 2.5 to 6, through where the debris
        // stood.
        Assert.True(position.x > 5);
    }

    [Fact]
    public void BuyingTheWallGunStowsTheOldOne()
    {
        Stand(0, -2.5f);
        player.points = 400;
        Run(1, "f");
        Assert.Equal("Press F to buy M1A1 Carbine for 500", prompt);
        Assert.Same(guns.gunList[0], guns.currentGun);
        player.points = 600;
        Run(2, "f");
        // 400 is below the price of 500; at 600 the purchase leaves 100.
        Assert.Equal((100, " "), (player.points, prompt));
        Assert.Equal(guns.gunList, new[] { guns.stowedGun, guns.currentGun });
    }

    [Fact]
    public void AmmoForTheWallGunIsBoughtWhenNotFull()
    {
        Stand(0, -2.5f);
        // One frame first lets GunManager.Start set currentGun, so NewGun(1) stows gun 0.
        Run(1);
        guns.NewGun(1);
        guns.isAmmoFull = guns.isStowedAmmoFull = false;
        Run(1);
        Assert.Equal("Press F to buy ammo for 200", prompt);
        Run(1, "f");
        // The ammo costs 200, so 500 becomes 300.
        Assert.Equal(300, player.points);
        Assert.True(guns.isAmmoFull);
    }
}
