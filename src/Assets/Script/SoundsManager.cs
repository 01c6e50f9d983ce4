/*
 * Plays the game's sound effects and background music from one object that persists across scenes.
 * The first SoundsManager to start becomes the static instance and survives scene loads, and any
 * later copy destroys itself, so Start begins the background music only once. Each static play
 * method returns silently while instance is null. Otherwise it plays its clip as a one-shot on the
 * instance's AudioSource, so clips overlap instead of cutting each other off.
 */
using UnityEngine;

/// <summary>
/// 声音管理
/// </summary>
public class SoundsManager : MonoBehaviour {
    /// <summary>
    /// Set in Start rather than Awake, so static calls made before this Start runs find null and
    /// are dropped.
    /// </summary>
    public static SoundsManager instance;
    /// <summary>
    /// Volume scale passed to PlayOneShot; at 1 a clip plays at the AudioSource's own volume.
    /// </summary>
    private float gameSound=1f;
    public AudioClip Pick;
    public AudioClip LoadPanel;//打开关闭圆底黑色盒子音乐
    public AudioClip Put;//放置物品音乐
    public AudioClip KeySound;//金钥
    public AudioClip InvokeTool;//点击使用道具音乐
    public AudioClip OpenTool;//打开炸弹汤勺剪刀界面音乐
    public AudioClip Back;//退版音乐
    public AudioClip OpenDoor;//打开门
    public AudioClip Congratulations;//胜利
    public AudioClip Bubble;//是否要玩的气泡音
    /// <summary>
    /// Background-music source, used directly rather than fetched with GetComponent as the one-shot
    /// methods do.
    /// </summary>
    public AudioSource audiosource;//BGM：scene1用

    void Start()
    {
        if(instance==null)
        {
            instance = this;
        }
        // A copy arriving with a later scene finds instance already set and removes its whole
        // GameObject. The return keeps it from marking itself persistent or restarting the music.
        if(instance!=this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        // The music starts two seconds after the first manager starts.
        audiosource.PlayDelayed(2F);
    }

    /// <summary>
    /// 暂停BGM
    /// </summary>
    public void PauseMusic()
    {
        // GetComponent returns the first AudioSource on this object, which need not be the one
        // held in audiosource.
        GetComponent<AudioSource>().Pause();
    }

    /// <summary>
    /// 开启BGM
    /// </summary>
    public void PlayMusic()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// 拾取
    /// </summary>
    public static void PlaySound_Pick()
    {
        if (instance == null)
            return;
        // This call passes no volume argument, so the clip plays at scale 1 rather than gameSound.
        instance.GetComponent<AudioSource>().PlayOneShot(instance.Pick);
    }
    /// <summary>
    /// 工具面板出现/消失
    /// </summary>
    public static void PlaySound_LoadPanel()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.LoadPanel, instance.gameSound);
    }
    /// <summary>
    /// 放置物品重画 也用于关闭工具事件
    /// </summary>
    public static void PlaySound_PutOrDoor()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.Put, instance.gameSound);
    }
    /// <summary>
    /// 放置金钥
    /// </summary>
    public static void PlaySound_Key()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.KeySound, instance.gameSound);
    }
    /// <summary>
    /// 道具使用
    /// </summary>
    public static void PlaySound_UseTool()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.InvokeTool, instance.gameSound);
    }
    /// <summary>
    /// 弹出炸弹、汤勺、剪刀界面
    /// </summary>
    public static void PlaySound_OpenTool()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.OpenTool, instance.gameSound);
    }
    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public static void PlaySound_Back()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.Back, instance.gameSound);
    }
    /// <summary>
    /// 开门
    /// </summary>
    public static void PlaySound_OpenDoor()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.OpenDoor, instance.gameSound);
    }
    /// <summary>
    /// 通关
    /// </summary>
    public static void PlaySound_Congratulation()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.Congratulations, instance.gameSound);
        Debug.Log("con");
    }

    public static void PLaySound_Bubble()
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(instance.Bubble, instance.gameSound);
    }
    /// <summary>
    /// Plays any clip the caller supplies, through the same source and volume as the fixed effects.
    /// </summary>
    public static void PlayAClicp(AudioClip au)
    {
        if (instance == null)
            return;
        instance.GetComponent<AudioSource>().PlayOneShot(au, instance.gameSound);
    }
}
