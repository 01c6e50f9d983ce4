/*
 * Lets a UI Slider set the volume of one of the SoundsManager's audio sources, which one being
 * chosen by game1BG0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class VolumeSet : MonoBehaviour {
    Slider slider;
    AudioSource audiosource;//让控制音量的slider找到音频组件
    public int game1BG0;//游戏一使用背景0SoundsManager

    // Use this for initialization
    void Start () {
        slider = GetComponent<Slider>();
        slider.onValueChanged.AddListener(ChangeVolume);
        // The first lookup is delayed by 0.5 s; ChangeVolume repeats the lookup on every change
        // anyway.
        Invoke("SetsAudiosource", 0.5f);
	}

    //设置Slider所需要改变的audiosource
    private void SetsAudiosource()
    {
        // 0 uses the SoundsManager audiosource field; any other value uses the first AudioSource
        // component on its GameObject.
        if (game1BG0 == 0)//0-主场景，游戏1
        {
            audiosource = SoundsManager.instance.audiosource;
        }
        else//1-游戏2，游戏3
        {
            audiosource = SoundsManager.instance.GetComponent<AudioSource>();
        }
    }
    private void ChangeVolume(float value)
    {
        SetsAudiosource();
        audiosource.volume = value;
    }
}
