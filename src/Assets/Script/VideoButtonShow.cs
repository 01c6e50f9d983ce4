/*
 * Periodically offers a button that plays a rewarded video for 3 gold. A one-second timer waits at
 * least showTime seconds and until a video is ready, then shows the button. It then counts
 * hideTime seconds before reset animates the button away and restarts the wait; clicking the
 * button also resets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VideoButtonShow : MonoBehaviour
{
    public Button watchVideoButton;//视频按钮
    public int showTime = 60;//出现时间
    public int hideTime = 60;//消失时间
    private int nowTime = 0;//计时
    // Use this for initialization
    void Start()
    {
        watchVideoButton.onClick.AddListener(() => { Click(); });
        InvokeRepeating("showTimer", 0, 1f);
    }

    private void showTimer()
    {
        nowTime++;//计时器
        if (nowTime >= showTime &&  ADManager.Instance.IsRewardVideoReady)//到出现时间
        {
            watchVideoButton.gameObject.SetActive(true);//显现按钮
            nowTime = 0;//归零计时器
            // CancelInvoke with no arguments stops every InvokeRepeating on this component, so
            // only one timer runs at a time.
            CancelInvoke();//取消显现
            InvokeRepeating("hideTimer", 0, 1f);//开始消失倒计时
        }
    }

    private void hideTimer()
    {
        nowTime++;
        if (nowTime == hideTime)
        {
            reset();
        }
    }

    private void reset()
    {
        nowTime = 0;
        CancelInvoke();
        // Plays the button's DOTween animation in reverse; the 0.3 s sequence below deactivates
        // the button once it has had time to finish.
        watchVideoButton.transform.GetComponent<DOTweenAnimation>().DOPlayBackwards();//所有动画倒着播
        Sequence q = DOTween.Sequence();//设置序列，间隔时间后关闭按钮
        q.AppendInterval(0.3f);
        q.AppendCallback(() =>
        {
            watchVideoButton.gameObject.SetActive(false);
        });
        InvokeRepeating("showTimer", 0, 1f);
    }

    public void Click()
    {
        if (!ADManager.Instance.IsRewardVideoReady)
        {
            PanelManager.GetInstance().ShowNoVideoPanel();
            return;
        }
        ADManager.Instance.ShowRewardVideo(()=>
        {
            ADManager.addGold(3);
        });
        
        reset();
    }
}
