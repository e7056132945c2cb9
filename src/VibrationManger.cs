/*
 * Singleton that handles background music and vibration, reading the sound and vibration flags
 * from PlayerPrefs, where 1 means on. Awake stores the instance, so GetInstance returns null until
 * this component has awoken.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class VibrationManger : MonoBehaviour
{
    static VibrationManger instance;
    public static VibrationManger GetInstance() { return instance; }
    public AudioClip[] Clips;

    void Awake()
    {
        instance = this;
        MMVibrationManager.iOSInitializeHaptics();
    }
    public void TriggerVibrate()
    {
        // Vibrates only when the flag is exactly 1, so an unset key reads 0 and counts as off.
        // Each trigger also plays a one-shot clip.
        if (PlayerPrefs.GetInt(PlayerDataInfo.data_vibration_state) == 1)
        {
            MMVibrationManager.Vibrate();
            MoneyDataChange.OnPlayClip("Audio/battle");//battle
        }
    }
    void Start()
    {
        OnAudioState(PlayerPrefs.GetInt(PlayerDataInfo.data_audio_state) == 1);
    }
    #region  根据状态播放音乐
    /// <summary>
    /// 根据索引改变背景音乐
    /// </summary>
    /// <param name="index"></param>
    public void OnChangeBackMusic(int index)
    {
        // The clip is swapped even while sound is off, so a later OnAudioState(true) plays the new
        // track.
        GetComponent<AudioSource>().clip = Clips[index];
        if (PlayerPrefs.GetInt(PlayerDataInfo.data_audio_state) == 1)
        {
            GetComponent<AudioSource>().Play();
        }

    }
    #endregion
    /// <summary>
    /// 音乐完成或暂停
    /// </summary>
    /// <param name="isState"></param>
    public void OnAudioState(bool isState)
    {
        // Acts on every active AudioSource found, including the one-shot sources created by
        // MoneyDataChange.OnPlayClip.
        AudioSource[] aus = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < aus.Length; i++)
        {
            if (isState)
            {
                aus[i].Play();
            }
            else
            {
                aus[i].Pause();
            }
        }
    }
}
