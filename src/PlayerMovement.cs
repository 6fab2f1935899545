using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

/// <summary>
/// Moves the player and aims both the player and the gun at the mouse. It also keeps the points and
/// health display current and handles Interact triggers.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public int points = 500;

    private Rigidbody2D rb;
    private CircleCollider2D coll;
    private SpriteRenderer sprite;

    public Transform gunAttachmentPoint;
    private GunManager gunManager;

    private float dirX = 0f;
    private float dirY = 0f;

    [SerializeField] private Text pointsText;
    [SerializeField] private float moveSpeed = 7f;

    private bool isInRange;
    public string interactMessage = " ";
    public Text interactText;
    private float interactCooldown = .5f;
    private float currentInteractCooldown = 0;

    public int health = 100;
    private float currentCooldown;
    private float healCooldown = .05f;
    private float hurtCooldown = 4f;
    private bool isHurt;
    public Slider healthSlider;

    private bool isWalking = true;
    public AudioSource walkSound;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<CircleCollider2D>();
        sprite = GetComponent<SpriteRenderer>();
        gunManager = gunAttachmentPoint.GetComponent<GunManager>();
    }

    // Update is called once per frame
    void Update()
    {
        dirX = Input.GetAxisRaw("Horizontal");
        dirY = Input.GetAxisRaw("Vertical");

        // Any nonzero axis counts as walking, and that flag starts or stops the walk sound at the
        // end of Update.
        if (dirX != 0 || dirY != 0)
        {
            isWalking = true;
        }
        else
            isWalking = false;

        MovePlayer();
        RotatePlayerTowardsMouse();
        RotateGunTowardsMouse();
        pointsText.text = points.ToString();

        //interact trigger cooldown
        if(currentInteractCooldown > 0)
        {
            // OnTriggerStay2D refills this to interactCooldown on every physics step inside an
            // Interact trigger, so it only runs down after the player leaves.
            currentInteractCooldown -= Time.deltaTime;
        }
        else if (currentInteractCooldown < 0 && isInRange)
        {
            // This fires only once the cooldown is below zero, about half a second after the last
            // trigger contact. It clears the prompt.
            ExitInteract();
        }

        //health regen
        if(isHurt == true)
        {
            // A hit restarts the full 4 second pause before regeneration, however far the previous
            // pause had run.
            currentCooldown = hurtCooldown;
            isHurt = false;
        }

        if (currentCooldown <= 0 && !isHurt && health < 100)
        {
            // Health gains one point per healCooldown and at most one per frame. After one hit
            // from 100 to 65, the refill takes 4 s plus about 35 × 0.05 = 1.75 s.
            health++;
            currentCooldown = healCooldown;
        }

        if (currentCooldown > 0)
        {
            currentCooldown -= Time.deltaTime;
        }

        healthSlider.value = health;

        //walk sound
        if(isWalking == true && walkSound.isPlaying == false)
        {
            walkSound.Play();
        }
        if (isWalking == false)
        { walkSound.Stop(); }
    }

    private void MovePlayer()
    {
        //recalculate vector 2 : dirX and dirY will create a diagonal vector with 1.41 length
        //to normalize it, whenever dirX and dirY is active, normalize the vector so the length is 1 before applying speed multipliers

        Vector2 moveAmount = new Vector2(dirX, dirY).normalized * moveSpeed * Time.deltaTime;

        // The whole step is dropped when the target spot is blocked, so the player stops at walls
        // rather than sliding along them.
        if (!CheckCollision(moveAmount))
        {
            transform.Translate(moveAmount, Space.World);
        }
    }

    private bool CheckCollision(Vector2 moveAmount)
    {
        Vector2 currentPosition = transform.position;
        Vector2 newPosition = currentPosition + moveAmount;

        // With the player's own collider off, the overlap query cannot return it. It is switched
        // back on before the results are read.
        coll.enabled = false;

        //collision check for Wall
        //finds overlapping collider with collision circle calculated as the next player position
        Collider2D[] colliders = Physics2D.OverlapCircleAll(newPosition, coll.radius, LayerMask.GetMask("Wall"));

        coll.enabled = true;

        foreach (Collider2D collider in colliders)
        {
            //if a collider is found thats not on this gameObject, return true
            if (collider.gameObject != this.gameObject)
                return true;
        }

        //collision check for BulletWall
        //finds overlapping collider with collision circle calculated as the next player position
        Collider2D[] bulletWallColliders = Physics2D.OverlapCircleAll(newPosition, coll.radius, LayerMask.GetMask("BulletWall"));

        // Both Wall and BulletWall block movement. This query runs with the collider enabled and
        // relies on the gameObject check to skip the player.
        foreach (Collider2D collider in bulletWallColliders)
        {
            //if a collider is found thats not on this gameObject, return true
            if (collider.gameObject != this.gameObject)
                return true;
        }

        return false;
    }

    private void RotatePlayerTowardsMouse()
    {
        // Get the mouse position in screen space
        Vector3 mousePosition = Input.mousePosition;

        //make player face towards mouse position
        Vector3 direction = Camera.main.ScreenToWorldPoint(mousePosition) - transform.position;

        //make sprite face towards mouse position
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Atan2 measures counterclockwise from +x, so the sprite's forward is its local right.
        transform.rotation = Quaternion.Euler(new Vector3(0,0,angle));
    }

    private void RotateGunTowardsMouse() {
        // Get the mouse position in screen space
        Vector3 mousePosition = Input.mousePosition;

        //make gun face towards mouse position
        Vector3 direction = Camera.main.ScreenToWorldPoint(mousePosition) - gunAttachmentPoint.position;

        //make sprite face towards mouse position
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        gunAttachmentPoint.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        //check for triggers
        if(col.CompareTag("Interact")){
            Debug.Log("Entered Trigger");
            isInRange = true;
            currentInteractCooldown = interactCooldown;
            interactMessage = " ";

            DebrisScript debris = col.GetComponentInParent<DebrisScript>();
            SpawnBarrier barrier = col.GetComponentInParent<SpawnBarrier>();
            WallBuyScript buyScript = col.GetComponentInParent<WallBuyScript>();

            //see what the trigger is  and execute code associated
            if(debris != null)
            {
                interactMessage = "Press F to remove debris for " + debris.price;

                if (Input.GetKey("f") && points >= debris.price)
                {
                    debris.removeDebris();
                    // The pathfinding graph is rescanned so enemies can path through the cleared
                    // space.
                    AstarPath.active.Scan();
                }
            }
            else if(barrier != null)
            {
                // Six is a fully repaired barrier, so no repair prompt is shown then.
                if(barrier.health != 6)
                {
                    interactMessage = "Hold F to repair";
                }

                if (Input.GetKey("f") && barrier.Repair())
                {
                    // Repair returns true only when a point was restored. Holding F therefore
                    // earns 10 points per restored point, at most once per barrier cooldown.
                    points += 10;
                }
            }
            else if(buyScript != null)
            {
                if (gunManager.CheckGunAvailability(buyScript.wallGunIndex))
                {
                    interactMessage = "Press F to buy " + buyScript.gunName + " for " + buyScript.price;

                    // Buy does not check the balance itself, so this test keeps points from going
                    // negative.
                    if (Input.GetKey("f") && points >= buyScript.price)
                    {
                        buyScript.Buy();
                    }
                }
                else
                {
                    // An owned gun offers ammo only while neither isAmmoFull nor isStowedAmmoFull
                    // is set.
                    if(!gunManager.CheckGunAvailability(buyScript.wallGunIndex) && !gunManager.isAmmoFull && !gunManager.isStowedAmmoFull)
                    {
                        interactMessage = "Press F to buy ammo for " + buyScript.ammoPrice;
                        Debug.Log(buyScript.ammoPrice);

                        if (Input.GetKey("f") && points >= buyScript.ammoPrice)
                        {
                            buyScript.BuyAmmo();
                        }
                    }
                }
            }

            interactText.text = interactMessage;
        }
    }

    //exit debris trigger
    private void ExitInteract()
    {
        isInRange = false;
        interactText.text = "";
    }

    public void HurtPlayer()
    {
        // Health is not clamped here, so three hits from 100 leave -5.
        health -= 35;
        isHurt = true;
        Debug.Log(health);
    }
}
