using UnityEngine;

public class GunManager : MonoBehaviour
{
    //guns the player can hold, by index; index 0 is the gun the player starts with
    public GameObject[] gunList;

    //the player holds two guns at most: one in hand and one stowed
    public GameObject currentGun;
    public GameObject stowedGun;

    public bool isAmmoFull = true;
    public bool isStowedAmmoFull = true;

    // Start is called before the first frame update
    void Start()
    {
        // gunList needs at least one gun, or Start throws.
        currentGun = gunList[0];
    }

    public bool CheckGunAvailability(int index)
    {
        return currentGun != gunList[index] && stowedGun != gunList[index];
    }

    //the bought gun goes in hand; the old one is stowed if there is room, else replaced
    public void NewGun(int index)
    {
        // With both slots full, the gun in hand is dropped and the stowed one kept.
        if (stowedGun == null)
        {
            stowedGun = currentGun;
            isStowedAmmoFull = isAmmoFull;
        }

        currentGun = gunList[index];
        isAmmoFull = true;
    }

    /// <summary>
    /// An index for a gun not held changes nothing.
    /// </summary>
    public void RefillAmmo(int index)
    {
        if (currentGun == gunList[index])
        {
            isAmmoFull = true;
        }
        else if (stowedGun == gunList[index])
        {
            isStowedAmmoFull = true;
        }
    }
}
