using UnityEngine;

/// <summary>
/// Persistent store data and the PlayerPrefs keys for guns, skins, play time and grenades.
/// </summary>
public class GunStoreController : MonoBehaviour {

    [System.Serializable]
    public class GunStats
    {
        public string GunName = string.Empty;
        // 5 mins purchase time
        public float TotalBuyTime = 0;

        // time required 5 min 
        public int CashToBuyTime = 0;

        //gun skin price cash
        public int GunSkinPrice = 0;
    }

    public GunStats[] AllGunsStat;

    public int GrenadeCount;

    public int CashToBuyGrenade;

    /// <summary>
    /// Instance should be there to have access all the time
    /// just an instance to use accross the game touch
    /// </summary>
    public static GunStoreController _Instance = null;
    public static GunStoreController Instance
    {
        get
        {
            // The lookup is lazy and can return null when no GunStoreController is in the scene.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(GunStoreController)) as GunStoreController;
            }
            return _Instance;
        }
    }
    private static bool ObjCreated = false;


    #region unity inbuilt methods
    /// <summary>
    /// Awake this instance.
    /// will be created at start of the game
    /// and dontdestroy on load.
    /// </summary>
    void Awake()
    {
        // The static flag keeps the first copy alive across scene loads, and any later copy is
        // destroyed.
        if (ObjCreated == false)
        {
            DontDestroyOnLoad(this.gameObject);
            ObjCreated = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
        SetInitailReferneces();
    }
    // Use this for initialization
    void Start()
    {
        if (ref_GunStoreUI == null)
        {
            ref_GunStoreUI = FindObjectOfType<GunStoreUICnotroller>();
        }
    }
    #endregion

    private void SetInitailReferneces()
    {

        foreach (GunStats stat in AllGunsStat)
        {
            // Defaults are written only when a key is missing, so saved progress is never
            // overwritten. "gun_mp5" starts unlocked and every other gun starts as "NON".
            if (!PlayerPrefs.HasKey(stat.GunName))
            {

                if (stat.GunName.Equals("gun_mp5"))
                {
                    PlayerPrefs.SetString(stat.GunName, "Unlocked");
                }
                else
                {
                    PlayerPrefs.SetString(stat.GunName, "NON");
                }
            }
            if (!PlayerPrefs.HasKey(stat.GunName + "_Skin"))
            {
                PlayerPrefs.SetString(stat.GunName + "_Skin", "NON");
            }
        }

    }
    //Consume the grenade in a game
    public void ConsumeGrenade()
    {
        int Count = GetGrenadeCount();
        Count--;
        // The count is clamped at 0. For example, 1 becomes 0, and 0 would become -1 but is stored
        // as 0.
        if (Count > 0)
        {
            PlayerPrefs.SetInt("GrenadeCount", Count);
        }
        else
        {
            PlayerPrefs.SetInt("GrenadeCount", 0);
        }
    }
    public int GetGrenadeCount()
    {
        return PlayerPrefs.GetInt("GrenadeCount");
    }
    public float GetGunTime(string GunName)
    {
        return PlayerPrefs.GetFloat(GunName + "_Time");
    }
    public int GetSkinPrice(string GunName)
    {
        int Price = 0;
        foreach (GunStats stat in AllGunsStat)
        {
            // If several entries match, the last one wins. With no match the result is 0.
            if (stat.GunName.Equals(GunName))
            {
                Price = stat.GunSkinPrice;
            }
        }
        return Price;
    }
    //integration of cash
    public GunStoreUICnotroller ref_GunStoreUI;


    //called by gameoject
    public void OpenRewardVideoCallBack()
    {
        // The reference is resolved again here, because the caller can run before Start has
        // assigned it.
        if (ref_GunStoreUI == null)
        {
            ref_GunStoreUI = FindObjectOfType<GunStoreUICnotroller>();
        }
        ref_GunStoreUI.OpenEarnedCash();
    }

}
