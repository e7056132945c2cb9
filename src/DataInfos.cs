/*
 * Names the PlayerPrefs keys for selections, per-item shop values, gold, rewards, player name,
 * level, fail count and skills; InitData.OnInitData seeds every one of them with a default when
 * missing.
 */
using UnityEngine;

public static class DataInfos
{
    /// <summary>
    /// Used as a prefix: InitData appends 1 to 19 to form one key per item, for example
    /// "TuoLuoShopId_3".
    /// </summary>
    public static string TuoLuoShopId_ = "TuoLuoShopId_";
    public static string TuoLuoSelect = "TuoLuoSelect";
    public static string SceneSelect = "SceneSelect";
    public static string SceneShopid_ = "SceneShopid_";

    public static string Player_total_gold = "Player_total_gold";
    public static string Player_total_reward = "Player_total_reward";

    public static string Player_Name = "Player_Name";
    public static string Player_level = "Player_level";
    public static string Player_Fail_number = "Player_Fail_number";

    public static string Skill_zhuangjili = "Skill_zhuangjili";
    public static string Skill_houzuoli = "Skill_houzuoli";
    public static string Skill_tiji = "Skill_tiji";
}
