using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    //set by the barrier that spawns the zombie
    public float health;
    public Transform entranceWaypoint;
    public Transform exitWaypoint;
}
