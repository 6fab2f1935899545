/*
 * A wall purchase point that charges the Player-tagged object's points and passes gun or ammo
 * changes to the GunManager on gunPosition. Start must find the player before Buy or BuyAmmo runs,
 * and PlayerMovement checks that the points cover the price before calling them.
 */
using UnityEngine;

public class WallBuyScript : MonoBehaviour
{
    public int wallGunIndex = 1;
    public int price = 500;
    public int ammoPrice = 200;
    public string gunName = "M1A1 Carbine";

    public PlayerMovement playerPoint;
    public Transform player;
    public Transform gunPosition;

    private GunManager gunManager;

    public AudioSource buySound;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerPoint = player.GetComponent<PlayerMovement>();
        gunManager = gunPosition.GetComponent<GunManager>();
    }

    public void Buy()
    {
        playerPoint.points -= price;
        gunManager.NewGun(wallGunIndex);

        if (buySound != null)
        {
            buySound.Play();
        }
    }

    public void BuyAmmo()
    {
        // The charge applies only when the ammo for this wall's gun, held or stowed, is not full;
        // RefillAmmo runs either way.
        if (!gunManager.isAmmoFull && gunManager.currentGun == gunManager.gunList[wallGunIndex])
        {
            playerPoint.points -= ammoPrice;
        }
        else if (!gunManager.isStowedAmmoFull && gunManager.currentGun != gunManager.gunList[wallGunIndex])
        {
            playerPoint.points -= ammoPrice;
        }

        gunManager.RefillAmmo(wallGunIndex);
    }
}
