/*
 * Holds string names for ad, shop, reward and skill events as static fields, each value equal to
 * its field's name, so callers share one spelling of every event name.
 */
using UnityEngine;

public static class DataEvets
{
    public static string ads_fuhuo_evt = "ads_fuhuo_evt";
    public static string ads_reward_double_event = "ads_reward_double_event";
    public static string ads_shop_item = "ads_shop_item";
    public static string ads_change_name = "ads_change_name";

    public static string shop_id_ = "shop_id_";
    public static string shop_buy_ = "shop_buy_";
    public static string reward_ = "reward_";
    public static string skill_zjl_get = "skill_zjl_get";
    public static string skill_hzl_get = "skill_hzl_get";
    public static string skill_tj_get = "skill_tj_get";
    
}
