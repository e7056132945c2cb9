/*
 * Keeps the player's gold and reward totals as integers in PlayerPrefs and plays one-shot sound
 * clips. Each change helper reads the stored value, adds the signed delta, writes it back and
 * returns the value read again, so callers see what was actually saved.
 */
using UnityEngine;

public class MoneyDataChange : MonoBehaviour
{
    /// <summary>
    /// 获得总共的钱数，包括出售商品和任务奖励
    /// </summary>
    /// <returns></returns>
    public static int OnGetTotalGold()
    {
        return PlayerPrefs.GetInt(DataInfos.Player_total_gold);
    }
    /// <summary>
    /// 获得通关奖励的数量（炸对手数量）
    /// </summary>
    /// <returns></returns>
    public static int OnGetTotalReward()
    {
        return PlayerPrefs.GetInt(DataInfos.Player_total_reward);
    }
    //金币增减
    public static int OnGoldChange(int gold)
    {
        int Player_total_gold = PlayerPrefs.GetInt(DataInfos.Player_total_gold);
        // Passing a negative value spends gold: with 300 stored, OnGoldChange(-120) saves and
        // returns 180.
        Player_total_gold += gold;
        PlayerPrefs.SetInt(DataInfos.Player_total_gold, Player_total_gold);
        return PlayerPrefs.GetInt(DataInfos.Player_total_gold);
    }
    //玩家完成任务次数
    public static int OnRewardChange(int reward)
    {
        int Player_total_reward = PlayerPrefs.GetInt(DataInfos.Player_total_reward);
        Player_total_reward += reward;
        PlayerPrefs.SetInt(DataInfos.Player_total_reward, Player_total_reward);
        return PlayerPrefs.GetInt(DataInfos.Player_total_reward);
    }

    public static void OnPlayClip(string clipPath)
    {
        // Each call creates a new unnamed GameObject with its own AudioSource, so overlapping
        // sounds play side by side instead of cutting each other off.
        AudioSource audioSource = new GameObject().AddComponent<AudioSource>();
        audioSource.clip = Resources.Load<AudioClip>(clipPath);
        audioSource.Play();
       
        // The object is destroyed after the clip's length in seconds, which lets the clip finish
        // first.
        Destroy(audioSource.gameObject, audioSource.clip.length);
    }

}
