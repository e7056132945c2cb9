/*
 * Editor asset, created from the Assets menu, that holds a player level value and four effect
 * prefabs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "Assets/Data/playerdata")]
public class PlayerData : ScriptableObject
{
    public int player_level = 1;

    [Header("特效")]
    public GameObject difang_tuowei;
    public GameObject pengzhuang_huohua;
    public GameObject wofang_tuowei;
    public GameObject shengli;
}
