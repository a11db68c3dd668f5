// Stand-in for the first-person-shooter kit that the game is built on: the player, the weapons,
// the camera, the object pool, decals, arrows and the damage receivers, with only the members
// the game's scripts call, written from those callers.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public WeaponEffects WeaponEffectsComponent;

    public void ApplyDamage(float damage, Transform attacker, bool isMeleeDamage)
    {
        hitPoints -= damage;
        print("Player takes " + damage + " damage, " + hitPoints + " hit points left");
    }
}

public class WeaponEffects : MonoBehaviour
{
    public void ExplosionEffect(Vector3 position)
    {
        print("Explosion at " + position);
    }
}

public class CameraControl : MonoBehaviour
{
    public GameObject playerObj;
}

public class VisibleBody : MonoBehaviour { }

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public bool[] hasWeapon;
    public int currentWeapon;
}

public class MainMenu : MonoBehaviour
{
    public PlayerWeapons playerWeapons;

    /// <summary>Gives the player every weapon of the weapon order.</summary>
    public void LoadAllWeapon()
    {
        playerWeapons.hasWeapon = new bool[playerWeapons.weaponOrder.Length];
        for (int i = 0; i < playerWeapons.hasWeapon.Length; i++) playerWeapons.hasWeapon[i] = true;
    }
}

public class InputControl : MonoBehaviour
{
    public PlayerWeapons playerWeapons;

    public void SetInitailReferences()
    {
        if (playerWeapons == null) playerWeapons = FindObjectOfType<PlayerWeapons>();
    }

    /// <summary>The gun equipped in the gun store for the gun type in use.</summary>
    public string GetGunName()
    {
        return PlayerPrefs.GetString(PlayerPrefs.GetString("CurrentGunType", "Rifle") + "_CurrentGunName");
    }

    /// <summary>That weapon is the one held and shown.</summary>
    public void ChangeWeapon(int index)
    {
        playerWeapons.currentWeapon = index;
        for (int i = 0; i < playerWeapons.weaponOrder.Length; i++) playerWeapons.weaponOrder[i].SetActive(i == index);
        print("Holding " + playerWeapons.weaponOrder[index].name);
    }

    public string GetNextGunNumber()
    {
        return playerWeapons.weaponOrder[(playerWeapons.currentWeapon + 1) % playerWeapons.weaponOrder.Length].name;
    }

    /// <summary>Puts away every weapon but the held one.</summary>
    public void RemoveAllWeapons()
    {
        for (int i = 0; i < playerWeapons.hasWeapon.Length; i++) playerWeapons.hasWeapon[i] = i == playerWeapons.currentWeapon;
    }
}

public class AzuObjectPool : MonoBehaviour
{
    public static AzuObjectPool instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Deactivates the object back into the pool.</summary>
    public void RecyclePooledObj(int index, GameObject obj)
    {
        obj.transform.parent = transform;
        obj.SetActive(false);
    }
}

public class FadeOutDecals : MonoBehaviour
{
    public GameObject parentObj;
    public Transform parentObjTransform;
}

public class ArrowObject : MonoBehaviour
{
    public Rigidbody myRigidbody;
    public BoxCollider myBoxCol;
    public bool falling;
}

/// <summary>What the kit's damage receivers share: hit points that damage lowers.</summary>
public class DamageReceiver : MonoBehaviour
{
    public float hitPoints = 100;

    public void ApplyDamage(float damage)
    {
        hitPoints -= damage;
        print(name + " takes " + damage + " damage, " + hitPoints + " hit points left");
    }
}

public class CharacterDamage : DamageReceiver
{
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion, Rigidbody hitBody, float bodyForce)
    {
        ApplyDamage(damage);
    }
}

public class LocationDamage : DamageReceiver
{
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion)
    {
        ApplyDamage(damage);
    }
}

public class RFPS_DamageManager : DamageReceiver
{
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion)
    {
        ApplyDamage(damage);
    }
}

public class BreakableObject : DamageReceiver { }
public class ExplosiveObject : DamageReceiver { }
public class MineExplosion : DamageReceiver { }
public class AppleFall : DamageReceiver { }
