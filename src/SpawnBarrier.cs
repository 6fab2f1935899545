/*
 * A boarded barrier with six health steps, shown by swapping sprites, that also spawns zombies at
 * one of three points re-picked on a timer. Start begins the coroutine that keeps changing
 * randSpawnPoint, and SpawnZombie reads whichever point is current. TakeDamage and Repair both
 * change health and then refresh the sprite, while Update counts down the cooldown that Repair
 * sets. PlayerMovement calls Repair while F is held and adds 10 points each time it returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBarrier : MonoBehaviour
{
    public Sprite barrier5;
    public Sprite barrier4;
    public Sprite barrier3;
    public Sprite barrier2;
    public Sprite barrier1;
    public Sprite barrierFull;
    public Sprite barrierBroken;

    private BoxCollider2D barrierBox;

    /// <summary>
    /// TakeDamage and Repair keep this between 0 (broken) and 6 (full), which are the values
    /// UpdateSprite handles.
    /// </summary>
    public int health = 6;
    public GameObject zombiePrefab;
    public Transform inWaypoint;
    public Transform outWaypoint;

    public float spawnInterval = 5f;
    public Transform spawnPoint1;
    public Transform spawnPoint2;
    public Transform spawnPoint3;
    public Transform randSpawnPoint;

    private float barrierCooldown = .75f;
    private float currentBarrierCooldown;

    public AudioSource repairSound;

    // Start is called before the first frame update
    void Start()
    {
        randSpawnPoint = spawnPoint1;
        barrierBox = GetComponent<BoxCollider2D>();
        StartCoroutine(PickSpawnCoroutine());
    }

    // Update is called once per frame
    void Update()
    {
        if(currentBarrierCooldown > 0)
        {
            currentBarrierCooldown -= Time.deltaTime;
        }
    }

    //coroutine to pick a random spawn point at a fixed interval
    IEnumerator PickSpawnCoroutine()
    {
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so this yields 1, 2 or 3 and one
            // switch case always matches.
            var randSpawn = Random.Range(1, 4);
            switch(randSpawn)
            {
                case 1:
                    randSpawnPoint = spawnPoint1;
                    break;

                case 2:
                    randSpawnPoint = spawnPoint2;
                    break;

                case 3:
                    randSpawnPoint = spawnPoint3;
                    break;

            }

            // Wait for the specified interval before picking the next spawn point
            yield return new WaitForSeconds(spawnInterval);
        }
    }


    public void TakeDamage()
    {
        // Stops at 0, but the sprite is still refreshed.
        if(health != 0)
        {
            health--;
        }
        UpdateSprite();
    }

    public bool Repair()
    {
        bool repaired = false;

        // With a 0.75 second cooldown, holding F from 0 health gives repairs at 0, 0.75, 1.5,
        // 2.25, 3 and 3.75 seconds, so the barrier is full after 3.75 seconds and 60 points.
        if (currentBarrierCooldown <= 0)
        {
            if (health < 6)
            {
                health++;
                currentBarrierCooldown = barrierCooldown;
                repaired = true;

                if(repairSound != null)
                {
                    repairSound.Play();
                }
            }
            // Runs even at full health, which redraws the full sprite.
            UpdateSprite();
        }

        // True only when a step was actually added.
        return repaired;
    }

    public bool CheckDamage()
    {
        if(health == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This health is the new zombie's, not the barrier's.
    /// </summary>
    public void SpawnZombie(float health)
    {
        // The zombie becomes a child of the barrier.
        GameObject nextZombie = Instantiate(zombiePrefab, randSpawnPoint.position, Quaternion.identity, transform);
        EnemyScript zombieScript = nextZombie.GetComponent<EnemyScript>();

        // Without an EnemyScript the zombie keeps its prefab defaults and gets no waypoints.
        if(zombieScript != null)
        {
            zombieScript.health = health;
            zombieScript.entranceWaypoint = inWaypoint;
            zombieScript.exitWaypoint = outWaypoint;
        }
    }

    private void UpdateSprite()
    {
        // Any other value leaves the current sprite unchanged.
        switch(health)
        {
            case 6:
                this.GetComponent<SpriteRenderer>().sprite = barrierFull;
                break;

            case 5:
                this.GetComponent<SpriteRenderer>().sprite = barrier5;
                break;

            case 4:
                this.GetComponent<SpriteRenderer>().sprite = barrier4;
                break;

            case 3:
                this.GetComponent<SpriteRenderer>().sprite = barrier3;
                break;

            case 2:
                this.GetComponent<SpriteRenderer>().sprite = barrier2;
                break;

            case 1:
                this.GetComponent<SpriteRenderer>().sprite = barrier1;
                break;

            case 0:
                this.GetComponent<SpriteRenderer>().sprite = barrierBroken;
                break;
        }
    }
}
