/*
 * Bridges the game to an Android activity's native ad and account methods through one persistent
 * component. Awake keeps the first instance and looks up the current activity. Start reads the
 * channel name from it and registers ad units for that channel, setting cps for every channel
 * except the first match. Game code then requests ads through AdShowRequest_Unity or OnADClick,
 * and the native side reports back through the on-prefixed handlers, whose "101" reward marker
 * runs the pending action. When m_SDKType is not AD, Hide makes the wrappers skip their native
 * calls and the boolean queries return false.
 */
using System;
using System.Collections;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    //声明一个静态的私有对象，在访问Singleton的实例时使用  
    private static SDKManager instance;
    AndroidJavaClass ac;
    /// <summary>
    /// The current activity, fetched once in Awake; every native call except Quit_Unity goes
    /// through it, and the init methods also pass it back as their first argument.
    /// </summary>
    AndroidJavaObject ao;

    [SerializeField]
    public SDKType m_SDKType;

    #region PARM
    [SerializeField]
    private bool UpdateToQuit;

    [SerializeField]
    private float UpdateShowBannerTime;

    [HideInInspector]
    private float m_time;

    [SerializeField]
    private bool IsUpdateShowBanner;

    /// <summary>
    /// Set in Awake when m_SDKType is not AD and never cleared here; each wrapper checks it before
    /// calling native code.
    /// </summary>
    [HideInInspector]
    private bool Hide;


    /// <summary>
    /// Channel string from the activity's UChannel method; Start branches on substring matches,
    /// while the IMAGE case compares it for exact equality.
    /// </summary>
    [HideInInspector]
    public string Chanel;
    #endregion

    /// <summary>
    /// True for every channel outside the first branch in Start; it changes how AdShowRequest_Unity
    /// treats IDs 1 and 2 and makes Escape quit directly.
    /// </summary>
    private bool cps;
    /// <summary>
    /// Single pending reward action; a new OnADClick replaces any earlier one that has not yet run.
    /// </summary>
    private Action curAction;

    //返回Singleton实例的属性
    public static SDKManager Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not yet run or the instance was
            // destroyed; it can still return null.
            if (!instance)
            {
                instance = FindObjectOfType<SDKManager>();
            }

            return instance;
        }
    }

    private SDKManager()
    {
    }

    void Awake()
    {

        // The first instance survives scene loads; later copies destroy themselves and return
        // before touching Hide or the activity.
        if (!instance || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.name = "SDKManager";
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Any type other than AD silences the wrappers, though the activity is still fetched
        // below.
        if (m_SDKType != SDKType.AD)
        {
            Hide = true;
        }


        ac = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ao = ac.GetStatic<AndroidJavaObject>("currentActivity");

    }

    private void Update()
    {
        if (IsUpdateShowBanner)
        {
            UpdateShowBanner();
        }

        // Escape, which Unity also reports for the Android back key, quits only when UpdateToQuit
        // is enabled.
        if(UpdateToQuit && Input.GetKeyDown(KeyCode.Escape))
        {
            Quit_UnityByType();
        }
    }

    void Start()
    {
        if (Hide)
        {
            return;
        }

        Chanel = GetChanel();

        // Substring test, so any channel name containing this marker takes this branch.
        bool isOppo = Chanel.Contains("oppo");
        if (isOppo)
        {
            //广告初始化
            UInitBanner("OPPO_BANNER_AD_ID", "OPPO_BANNER_OPEN_ID", 1, -1);

            // The reward unit is registered with param 101, the same id that OnADClick requests
            // and that onAdClick and onShowMsg match.
            UInitReward("OPPO_REWARD_AD_ID", "OPPO_REWARD_OPEN_ID", 101, -1);
            // Two groups of four native interstitial ids, registered under params 1 and 2.
            UInitMultipleNativeInterstitialAd(new string[] { "OPPO_NATIVE_AD_ID_1", "OPPO_NATIVE_AD_ID_2", "OPPO_NATIVE_AD_ID_3", "OPPO_NATIVE_AD_ID_4" }, "OPPO_NATIVE_OPEN_ID_1", 1, -1);
            UInitMultipleNativeInterstitialAd(new string[] {"OPPO_NATIVE_AD_ID_5", "OPPO_NATIVE_AD_ID_6", "OPPO_NATIVE_AD_ID_7", "OPPO_NATIVE_AD_ID_8" }, "OPPO_NATIVE_OPEN_ID_2", 2, -1);

            // The banner is first requested after the coroutine's default 1.5 s delay.
            StartCoroutine(ShowBanner());
        }
        else
        {
            cps = true;
            // Checked in this order, so a channel containing several markers uses the first
            // matching branch; every branch registers the same reward and full-screen ids and
            // differs only in open id.
            bool is2345 = Chanel.Contains("2345");
            bool is233 = Chanel.Contains("233");
            bool iswali = Chanel.Contains("瓦力");
            if (is2345)
            {
                UInitReward("mix_reward", "CHANNEL_2345_REWARD_OPEN_ID", 101, -1);
                UInitFullScreenVideo("mix_full", "CHANNEL_2345_FULL_OPEN_ID", 1, -1);
            }
            else if (is233)
            {
                UInitReward("mix_reward", "CHANNEL_233_REWARD_OPEN_ID", 101, -1);
                UInitFullScreenVideo("mix_full", "CHANNEL_233_FULL_OPEN_ID", 1, -1);
            }
            else if (iswali)
            {
                UInitReward("mix_reward", "CHANNEL_WALI_REWARD_OPEN_ID", 101, -1);
                UInitFullScreenVideo("mix_full", "CHANNEL_WALI_FULL_OPEN_ID", 1, -1);
            }
            else
            {
                UInitReward("mix_reward", "DEFAULT_REWARD_OPEN_ID", 101, -1);
                UInitFullScreenVideo("mix_full", "DEFAULT_FULL_OPEN_ID", 1, -1);
            }
        }
    }


    #region set


    #region is

    /// <summary>
    /// 图片插屏是否还能播放
    /// </summary>
    public bool InterstitialAdHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isInterstitialAdHide", param);
    }

    /// <summary>
    /// 图片插屏
    /// </summary>
    public bool InterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isInterstitialAdHide2", adId, param);
    }

    /// <summary>
    /// 原生插屏
    /// </summary>
    public bool isNativeInterstitialAdHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isNativeInterstitialAdHide", param);
    }

    /// <summary>
    /// 原生插屏
    /// </summary>
    public bool isNativeInterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isNativeInterstitialAdHide2", adId, param);
    }

    /// <summary>
    /// 激励视频
    /// </summary>
    public bool isRewardHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        return ao.Call<bool>("isRewardHide", param);
    }


    #endregion

    #region get
    /// <summary>
    /// 获取渠道
    /// </summary>
    public string GetChanel()
    {
        if (Hide)
        {
            return "Null";
        }
        return ao.Call<string>("UChannel");
    }

    #endregion

    #region icon init

    ///初始化图片插屏
    private void UInitInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitInterstitialAd", ao, adId, openId, param, limit);
    }


    private void UInitInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitInterstitialAd2", ao, adId, openId, param, limit);
    }


    ///初始化原生自渲染插屏
    private void UInitNativeInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeInterstitialAd", ao, adId, openId, param, limit);
    }

    private void UInitNativeInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }


        ao.Call("UInitNativeInterstitialAd2", ao, adId, openId, param, limit);
    }

    private void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }

        ao.Call("UInitMultipleNativeInterstitialAd", ao, adId, openId, param, limit);
    }



    /// <summary>
    /// 第二个插屏获取接口
    /// </summary>
    private void initInterstitialAd2_Over(string adId)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("initInterstitialAd2_Over", adId);
    }


    #endregion

    #region init

    ///初始化全屏视频
    private void UInitFullScreenVideo(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        // The param values given at registration reappear as Parm in show requests, such as 1 for
        // full-screen video and 101 for reward.
        ao.Call("UInitFullScreenVideo", ao, adId, openId, param, limit);
    }

    ///初始化激励视频广告
    private void UInitReward(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitReward", ao, adId, openId, param, limit);
    }

    /// <summary>
    /// 初始化banner
    /// </summary>
    private void UInitBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitBanner", ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// 关闭横幅
    /// </summary>
    private void UCloseBanner()
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UCloseBanner");
    }

    /// <summary>
    /// 初始化原生模板广告
    /// </summary>
    private void UInitNativeTempletBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeTempletBanner", ao, adId, openId, gravity, limit);
    }

    /// <summary>
    /// 初始化原生广告
    /// </summary>

    private void UInitNativeBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UInitNativeBanner", ao, adId, openId, gravity, limit);
    }


    #endregion

    #region other


    private void UJump2Market()
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UJump2Market");
    }

    /// <summary>
    /// 开屏广告
    /// </summary>
    public void UShowSplashAd()
    {
        if (Hide)
        {
            return;
        }

        ao.Call("UShowSplashAd");
    }

    /// <summary>
    /// 应用推广
    /// </summary>
    public void UPopularize()
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UPopularize");
    }

    /// <summary>
    /// 推出游戏执行
    /// </summary>
    public void UNativeLink()
    {
        if (Hide)
        {
            return;
        }
        ao.Call("UNativeLink", ao);

    }

    private void ShowToast(string msg)
    {
        if (Hide)
        {
            return;
        }
        ao.Call("showToast", msg);
    }


    public void ULogin(bool hasParm = false)
    {
        if (Hide)
        {
            return;
        }
        // hasParm chooses between the native call with no arguments and one that receives the
        // activity; UVerifiedInfo and ULeisure follow the same pattern.
        if (!hasParm)
        {
            ao.Call("ULogin");
        }
        else
        {
            ao.Call("ULogin", ao);
        }

    }


    public void UVerifiedInfo(bool hasParm = false)
    {
        if (Hide)
        {
            return;
        }
        if (!hasParm)
        {
            ao.Call("UVerifiedInfo");
        }
        else
        {
            ao.Call("UVerifiedInfo", ao);
        }

    }


    public void ULeisure(bool hasParm = false)
    {
        if (Hide)
        {
            return;
        }
        if (!hasParm)
        {
            ao.Call("ULeisure");
        }
        else
        {
            ao.Call("ULeisure", ao);
        }

    }
    #endregion


    #endregion

    #region show
    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="AD_TYPE">展示广告类型</param>
    /// <param name="Parm">ID参数</param>
    /// <param name="ADID">适配广告</param>
    private void ShowAd(ADType AD_TYPE, int Parm = 0, string ADID = "")
    {
        if (Hide)
        {
            return;
        }

        // Maps each ADType to one native show method; the two numbered-2 variants also pass ADID,
        // while the banner types pass nothing and ignore Parm.
        switch (AD_TYPE)
        {
            case ADType.NORMAL_1:
                ao.Call("UShowInterstitialAd", Parm);
                break;
            case ADType.NORMAL_2:
                ao.Call("UShowInterstitialAd2", ADID, Parm);
                break;
            case ADType.NATIVE_1:
                ao.Call("UShowNativeInterstitialAd", Parm);
                break;
            case ADType.NATIVE_2:
                ao.Call("UShowNativeInterstitialAd2", ADID, Parm);
                break;
            case ADType.NATIVE_MUL:
                ao.Call("UShowMultipleNativeInterstitialAd", Parm);
                break;
            case ADType.BANNER:
                ao.Call("UShowBanner");
                break;
            case ADType.BANNER_NATIVE:
                ao.Call("UShowNativeBanner");
                break;
            case ADType.BANNER_TEMPLET:
                ao.Call("UShowNativeTempletBanner");
                break;
            case ADType.REWARD:
                ao.Call("UShowReward", Parm);
                break;
            case ADType.FULLSCREENVIDEO:
                ao.Call("UShowFullScreenVideo", Parm);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 统一广告展示
    /// </summary>
    /// <param name="Sort">展示广告类型</param>
    /// <param name="ID">标识</param>
    /// <param name="AD_ID">适配接口</param>
    public void AdShowRequest_Unity(ADSort Sort, int ID = 0, string AD_ID = "")
    {
        // Logged before the Hide check, so it prints even when requests are suppressed.
        print("AdShowRequest_Unity");
        if (Hide)
        {
            return;
        }

        // In cps mode the ID overrides Sort: ID 1 always becomes a full-screen video, so an IMAGE
        // request with ID 1 shows full-screen video param 1, and ID 2 is dropped with no ad shown.
        if(cps)
        {
            if(ID == 1)
            {
                 Sort = ADSort.FULLSCREENVIDEO;
            }
            if(ID == 2)
            {
                //关卡解锁
                //不处理
                return;
            }
        }


        switch (Sort)
        {
            case ADSort.BANNER:
                ShowAd(ADType.BANNER);
                break;
            case ADSort.IMAGE:
                // Exact match against the enum name, unlike the substring test in Start; other
                // channels fall back to the normal interstitial with the same ID.
                if (Chanel.Equals(SdkAdapter.oppo.ToString()))
                {
                    ShowAd(ADType.NATIVE_MUL, ID); ;
                }
                else
                {
                    ShowAd(ADType.NORMAL_1, ID); ;
                }
                break;
            case ADSort.REWARD:
                ShowAd(ADType.REWARD, ID);
                break;
            case ADSort.FULLSCREENVIDEO:
                ShowAd(ADType.FULLSCREENVIDEO, ID);
                break;
            default:
                Debug.LogError("This Sort is Undefine :" + Sort);
                break;
        }
    }


    public void OnADClick(Action value)
    {
        curAction = value;
        // With ads enabled, the action waits for the reward's 101 completion in onAdClick;
        // otherwise it runs at once.
        if(m_SDKType == SDKType.AD)
        {
            AdShowRequest_Unity(ADSort.REWARD, 101);
        }
        else
        {
            UnityCallBack();
        }
    }
    #endregion

    #region extra

    private IEnumerator ShowBanner(float time = 1.5f)
    {
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(ADSort.BANNER);
    }

    private void UpdateShowBanner()
    {
        m_time += Time.deltaTime;
        // Requests the banner every UpdateShowBannerTime seconds of accumulated frame time; with
        // 30, a request goes out about every 30 s, and ActiveBanner or an AD_COLLOSE close
        // restarts the count.
        if(m_time >= UpdateShowBannerTime)
        {
            AdShowRequest_Unity(ADSort.BANNER);
            m_time = 0;
        }
    }

    /// <summary>
    /// Both branches restart the refresh timer; after closing, Update still re-requests the banner
    /// once the interval passes if IsUpdateShowBanner is set.
    /// </summary>
    public void ActiveBanner(bool open)
    {
        if(open)
        {
            m_time = 0;
            AdShowRequest_Unity(ADSort.BANNER);
        }
        else
        {
            m_time = 0;
            UCloseBanner();
        }

    }

    #endregion

    #region stop
    public void Quit_Unity()
    {
        print("SDKQuit");
        // Fetches the activity afresh instead of using ao and does not check Hide, so the native
        // quit runs even when other calls are suppressed; the using block disposes the class
        // handle.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo == null)
            {
                return;
            }
            jo.Call("UQuitGame", jo);
        }
    }

    public void Quit_UnityByType()
    {
        // cps channels and the Debug type quit through Unity; every other type calls the
        // activity's UQuitGame.
        if(cps)
        {
            Application.Quit();
            return;
        }

        switch (m_SDKType)
        {
            case SDKType.Debug:
                Application.Quit();
                break;
            default:
                Quit_Unity();
                break;
        }

    }

    #endregion

    #region back

    /// <summary>
    /// 视频广告准备好
    /// </summary>
    /// <param name="obj"></param>
    void onAdReady(object obj)
    {

    }

    /// <summary>
    /// 切换页面
    /// </summary>
    /// <param name="obj"></param>
    void onAdClose(object obj)
    {
        string msg = "";

        // The handlers take an object and read it as a string; a non-string leaves msg null, which
        // matches no case.
        if (obj == null)
        {
            return;
        }
        else
        {
            msg = obj as string;
        }
        // Only the AD_COLLOSE marker is handled, and it restarts the banner refresh interval.
        switch (msg)
        {
            case ADMarkMsg.AD_COLLOSE:
                m_time = 0f;
                break;
        }
    }

    void onAdShow(object obj)
    {

    }

    /// <summary>
    /// 视频\插屏点击失败
    /// </summary>
    /// <param name="obj"></param>
    void onAdFailed(object obj)
    {
    }

    /// <summary>
    /// 视频/插屏播放完成
    /// </summary>
    void onAdClick(object obj)
    {
        string msg = "";
        if (obj == null)
        {
            return;
        }
        else
        {
            msg = obj as string;
        }

        // Only the reward id 101 registered in Start runs the pending action; other ids are
        // ignored.
        if(msg == "101")
        {
            UnityCallBack();
        }
    }
    #endregion

    #region worm

    /// <summary>
    /// 显示日志回调
    /// </summary>
    void onShowMsg(object obj)
    {
        string msg = "";
        if (obj == null)
        {
            return;
        }
        else
        {
            msg = obj as string;
        }

        // Expects "type_flag": "101_0" shows the toast, "101_1" returns on the flag, and anything
        // without exactly one underscore is ignored.
        string[] msgList = msg.Split('_');
        if (msgList.Length != 2)
            return;

        if(msgList[1]== "1")
        {
            return;
        }

        string typeString = msgList[0];
        if (typeString == "101")
        {
            ShowToast("资源未准备好");
        }
    }
    #endregion

    void UnityCallBack()
    {
        if(curAction != null)
        {
            curAction();
        }
        // Cleared after running so a later completion callback cannot run the same action twice.
        curAction = null;
    }
}
