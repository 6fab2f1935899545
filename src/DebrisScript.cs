using UnityEngine;

public class DebrisScript : MonoBehaviour
{
    public int price;

    private PlayerMovement playerPoint;

    // Start is called before the first frame update
    void Start()
    {
        playerPoint = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
    }

    //charge the player and clear the way
    public void removeDebris()
    {
        // Points are not checked here; the caller makes sure the player can pay.
        playerPoint.points -= price;
        Destroy(gameObject);
    }
}
