/*
 * Keeps at most one melee weapon on the player. A weapon is named by a string, such as the
 * constants below, and its prefab is loaded from Resources at "MeleeWeapons/<name>". The instance
 * is parented to weaponBone with a fixed local offset rotation, and its Weapon component is
 * returned. Any earlier weapon is destroyed first.
 */
using UnityEngine;

public class PlayerWeaponSelector : MonoBehaviour
{
    public static readonly string GOLF_CLUB = "GolfClub";
    public static readonly string GOLF_CLUB2 = "GolfClub2";
    public static readonly string HAMMER = "Hammer";
    public static readonly string BAT = "Bat";
    public static readonly string FIREAXE = "FireAxe";
    public static readonly string KATANA = "Katana";
    public static readonly string LIGHTBLADE = "LightBlade";

    public GameObject weaponBone;
    private GameObject weaponObject;

    /// <summary>
    /// Adds the weapon to the meatman.
    /// </summary>
    /// <returns>The weapon.</returns>
    public Weapon addWeapon(string _weapontype)
    {
        // Without a bone, it returns null and leaves the current weapon in place.
        if (weaponBone == null)
        {
            return null;
        }
        // The old weapon is removed before the name is checked, so a null or empty name just
        // clears the weapon.
        removeWeapon();
        if (string.IsNullOrEmpty(_weapontype))
        {
            return null;
        }
        weaponObject = (GameObject)Instantiate(Resources.Load("MeleeWeapons/" + _weapontype), Vector3.zero, Quaternion.identity);
        weaponObject.transform.parent = weaponBone.transform;
        weaponObject.transform.localPosition = Vector3.zero;
        weaponObject.transform.localRotation = Quaternion.identity;
        // After the local transform is zeroed, this applies a fixed -90 degree y and 90 degree z
        // turn relative to the bone.
        weaponObject.transform.Rotate(new Vector3(0f, -90f, 90f));
        return weaponObject.GetComponent<Weapon>();
    }



    /// <summary>
    /// Removes the weapon from the meatman.
    /// </summary>
    public void removeWeapon()
    {
        Destroy(weaponObject);
    }
}
