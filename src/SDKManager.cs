/*
 * Connects the game to the Android activity through JNI calls, using one GameObject that survives
 * scene loads. On Android, Start picks ad unit ids by the hard-coded channel string and registers
 * them with the activity. Later calls map a numeric request type to an activity method, or ask the
 * activity to quit. The on* methods only log, apart from the click handler granting coins. The
 * object is renamed in Awake because Unity delivers messages from native code to a GameObject by
 * name.
 */
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Activity cached by Start and used by ShowToast and showAd; it stays null before Start runs
    /// and off Android, which is why those two call through it with "?.".
    /// </summary>
    AndroidJavaObject ao;

    private static SDKManager instance;//实现单例
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            // Finds the scene's object even before its Awake has run; makes one only if there is none.
            instance = FindObjectOfType<SDKManager>();
            if (instance == null)
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
        }

        return instance;
    }
    private void Awake()
    {
        // Renaming happens before the duplicate check, so even a copy about to be destroyed
        // carries the receiver name for that instant.
        this.name = "SDKManager";

        // Unity's bool conversion treats a destroyed instance as absent, so a stale reference
        // doesn't block a new manager; a live first copy wins and this duplicate is removed before
        // it can register ads a second time.
        if (instance && instance != this)
        {
            DestroyImmediate(gameObject);//被销毁
            return;
        }
        DontDestroyOnLoad(gameObject);//保留
        instance = this;
    }

    /// <summary>
    /// Selects the branch in Start, in request type 7 and in Quit_Unity; any value other than the
    /// three handled ones registers no ads and makes type 7 do nothing.
    /// </summary>
    string symbol = "XIAOMI";
    /// <summary>
    /// Filled only in the OPPO branch, four ids per group.
    /// </summary>
    string[] adnum_1 = new string[4];
    string[] adnum_2 = new string[4];
    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ao = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//实例化对象

                if (symbol == "OPPO")//OPPO
                {
                    adnum_1[0] = "OPPO_NATIVE_AD_ID_1";
                    adnum_1[1] = "OPPO_NATIVE_AD_ID_2";
                    adnum_1[2] = "OPPO_NATIVE_AD_ID_3";
                    adnum_1[3] = "OPPO_NATIVE_AD_ID_4";

                    adnum_2[0] = "OPPO_NATIVE_AD_ID_5";
                    adnum_2[1] = "OPPO_NATIVE_AD_ID_6";
                    adnum_2[2] = "OPPO_NATIVE_AD_ID_7";
                    adnum_2[3] = "OPPO_NATIVE_AD_ID_8";

                    // Each group of four ids reaches the Java side as one String[] in a single
                    // call.
                    InitializeAds2("UInitMultipleNativeInterstitialAd", ao, adnum_1, "2089", 1001, 2);
                    InitializeAds2("UInitMultipleNativeInterstitialAd", ao, adnum_2, "2088", 2001, 2);
                    InitializeAds("UInitReward", ao, "OPPO_REWARD_AD_ID", "2090", 3001, 2);
                }
                else if (symbol == "VIVO")//VIVO
                {
                    InitializeAds("UInitInterstitialAd", ao, "VIVO_INTERSTITIAL_AD_ID_1", "773", 1001, 2);
                    InitializeAds("UInitInterstitialAd", ao, "VIVO_INTERSTITIAL_AD_ID_2", "774", 2001, 2);
                }
                else if (symbol == "XIAOMI")//MI
                {
                    //小插屏  2144
                    InitializeAds("UInitInterstitialAd", ao, "XIAOMI_SMALL_INTERSTITIAL_AD_ID", "2144", 1001, 2);
                    //大插屏  2143
                    InitializeAds("UInitInterstitialAd", ao, "XIAOMI_LARGE_INTERSTITIAL_AD_ID", "2143", 2001, 2);
                    //视频 2145
                    InitializeAds("UInitReward", ao, "XIAOMI_REWARD_AD_ID", "2145", 3001, 2);
                }
            }
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

        }
    }
    //初始化广告，ao：实例对象，adId：广告Id，openId：渠道Id，gravity类型[ 1不限 | 2前置*功能暂时禁用* ]，limit=2
    void InitializeAds(string Method, AndroidJavaObject ao, string adId, string openId, int gravity, int limit)
    {
        // The activity is both the receiver and the first argument; Java matches the method by
        // name and argument types, so a signature change on either side fails only at runtime.
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }
    void InitializeAds2(string Method, AndroidJavaObject ao, string[] adId, string openId, int gravity, int limit)
    {
        // Same as InitializeAds except the ids are passed as a Java String[].
        ao.Call(Method, ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// Uses the activity fetched in Start; before Start has run on Android, or on other platforms,
    /// nothing is shown.
    /// </summary>
    public void ShowToast(string msg = "")
    {
        ao?.Call("showToast", msg);
    }

    public void showAd(int ID = 0)
    {
        string channel = ao?.Call<string>("getChannel");

        if (channel == "oppo" || channel == "vivo" || channel == "4399")
        {
        }
    }
    /// <summary>
    /// Type codes: 1 shows and 2 closes the banner, 3 and 4 show an interstitial, 5 a reward video,
    /// 6 a native interstitial, 7 depends on symbol; other codes do nothing.
    /// </summary>
    public void AdShowRequest_Unity(ushort Type, int ID = 0)
    {
        Debug.Log("调用广告了     " + Type + "   " + ID);
        if (Application.platform == RuntimePlatform.Android)
        {
            // This block declares a local activity reference that is disposed when the block ends
            // and hides the cached field, so each request fetches its own reference.
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject ao = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//实例化对象

                if (ao != null)
                {
                    if (Type == 1)
                    {
                        ao.Call("UShowBanner");
                    }
                    else if (Type == 2)
                    {
                        ao.Call("UCloseBanner");
                    }
                    else if (Type == 3)
                    {
                        Debug.Log("执行插屏   " + ID);
                        ao.Call("UShowInterstitialAd", ID);
                    }
                    else if (Type == 4)
                    {
                        ao.Call("UShowInterstitialAd2", ID);
                    }
                    else if (Type == 5)
                    {
                        Debug.Log("执行激励视频：" + ID);
                        ao.Call("UShowReward", ID);
                    }
                    else if (Type == 6)
                    {
                        Debug.Log("执行原生插屏：" + ID);
                        ao.Call("UShowNativeInterstitialAd", ID);
                    }
                    else if (Type == 7)//OPPO 一对多原生插屏，常显
                    {
                        // With symbol "XIAOMI", type 7 with ID 5 ends in the same
                        // UShowInterstitialAd(5) call as type 3.
                        if (symbol == "OPPO")
                        {
                            Debug.Log("执行一对多原生插屏：" + ID);
                            ao.Call("UShowMultipleNativeInterstitialAd", ID);
                        }
                        else if (symbol == "VIVO")
                        {
                            Debug.Log("执行插屏   " + ID);
                            ao.Call("UShowInterstitialAd", ID);
                        }
                        else if (symbol == "XIAOMI")
                        {
                            Debug.Log("执行插屏   " + ID);
                            ao.Call("UShowInterstitialAd", ID);
                        }

                    }
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    /// <summary>
    /// Leaves quitting to the activity; off Android nothing happens.
    /// </summary>
    public void Quit_Unity()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject ao = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");//实例化对象

                if (ao != null)
                {
                    // On VIVO the activity's back-press result decides: true returns without
                    // quitting, false falls through to UQuitGame. Other channels quit at once.
                    if (symbol == "VIVO")
                    {
                        bool isExit = ao.Call<bool>("UBackPressed", ao);
                        Debug.Log("这里是测试代码Quit_Unity中isExit的值为：" + isExit.ToString());

                        if (isExit == true)
                        {
                            return;
                        }
                    }

                    ao.Call("UQuitGame", ao);
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    /// <summary>
    /// 广告准备就绪回调
    /// </summary>
    /// <param name="obj"></param>
    public void onAdReady(object obj)
    {
        // Logging only, like the other ad callbacks except onAdClick.
        print("WD_LOG--onAdReady--obj:" + obj);
    }

    /// <summary>
    /// 广告关闭回调
    /// </summary>
    /// <param name="obj"></param>
    public void onAdClose(object obj)
    {
        print("WD_LOG--onAdClose--obj:" + obj);
    }

    /// <summary>
    /// 广告显示回调
    /// </summary>
    /// <param name="obj"></param>
    public void onAdShow(object obj)
    {
        print("WD_LOG--onAdShow--obj:" + obj);
    }

    /// <summary>
    /// 广告失败回调
    /// </summary>
    /// <param name="obj"></param>
    public void onAdFailed(object obj)
    {
        print("WD_LOG--onAdFailed--obj:" + obj);
    }

    /// <summary>
    /// 广告点击回调
    /// </summary>
    /// <param name="obj"></param>
    public void onAdClick(object obj)
    {
        print("WD_LOG--onAdClick--obj:" + obj);
        // The "Add" flag must be set to 1 before the ad; a missing key reads as 0 and grants
        // nothing. With 1200 coins and Add 1, a click leaves 6200 coins and Add 0, so repeated
        // clicks add the 5000 once.
        if (PlayerPrefs.GetInt("Add") == 1)//玩家获取激励视频奖励
        {
            PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + 5000);
            PlayerPrefs.SetInt("Add", 0);
        }
    }


    public void onShowMsg(object obj)
    {

    }
}
