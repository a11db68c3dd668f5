/*
 * Keeps the active weapon index by matching GameObject names in playerweapons.weaponOrder and
 * hands that index to the input controller. When GunSelectionScript raises GunSelectionClicked, it
 * resets input, finds the chosen gun and runs a timed load. A bazooka switch remembers the
 * previous index so the earlier gun can be restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameController : MonoBehaviour
{
    public InputControl inputcontroller;
    public MainMenu menucontroller;
    public PlayerWeapons playerweapons;
    public CameraControl cameraconroller;
    public VisibleBody visiblebody;
    public GunSelectionScript ref_GunSelectionScript;
    private int previousWeaponIndex;
    /// <summary>
    /// Starts at 1 and keeps its last value whenever a name search finds no match.
    /// </summary>
    private int WeaponIndex = 1;
    void Awake()
    {
        SetInitialRefernce();
    }
    private void SetInitialRefernce()
    {
        if (inputcontroller == null)
        {
            inputcontroller = FindObjectOfType<InputControl>();
        }
        if (menucontroller == null)
        {
            menucontroller = FindObjectOfType<MainMenu>();
        }
        if (playerweapons == null)
        {
            playerweapons = FindObjectOfType<PlayerWeapons>();
        }
        if (ref_GunSelectionScript == null)
        {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }
    }

    private void LoadAll()
    {
        inputcontroller.SetInitailReferences();
        UpdateWeaponIndex();
        StartCoroutine(GunLoadatStart());
    }
    private void OnEnable()
    {
        // Relies on Awake having filled ref_GunSelectionScript; Unity calls Awake before OnEnable
        // on the same object.
        ref_GunSelectionScript.GunSelectionClicked += LoadAll;
    }

    private void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= LoadAll;
    }

    public void changeWeaponToBazoka(int index)
    {
        // Saved so SwitchBacktoWeapon can return to the gun held before the bazooka.
        previousWeaponIndex = WeaponIndex;
        string Bazookaname = "bazooka";
        // If several entries match, the last one wins, as in the other name searches.
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(Bazookaname))
            {
                WeaponIndex = i;
                print("found");
            }
        }
        inputcontroller.ChangeWeapon(WeaponIndex);
    }

    public void SwitchBacktoWeapon()
    {
        WeaponIndex = previousWeaponIndex;
        // Restores the gun through the full timed load rather than a direct ChangeWeapon.
        StartCoroutine(GunLoadatStart());
    }
    private void UpdateWeaponIndex() //it used to intialize playerweapon array 
    {
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(inputcontroller.GetGunName()))
            {
                WeaponIndex = i;
                print("found");
            }
        }
    }

    IEnumerator GunLoadatStart()
    {
        // Loads all weapons after 0.5 s, selects WeaponIndex, then calls RemoveAllWeapons 2 s
        // after the start.
        yield return new WaitForSeconds(0.5f);
        menucontroller.LoadAllWeapon();
        inputcontroller.ChangeWeapon(WeaponIndex);
        yield return new WaitForSeconds(1.5f);
        inputcontroller.RemoveAllWeapons();
    }


    private void InputControlls()
    {

    }

    public void ChangeWeapon()
    {
        //it will get the current name and return the next gun name
        string nextGunName = inputcontroller.GetNextGunNumber();
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(nextGunName))
            {
                WeaponIndex = i;
                print("found");
            }
        }
        inputcontroller.ChangeWeapon(WeaponIndex);
    }
}
