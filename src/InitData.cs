/*
 * Loads three JSON tables from Resources into static dictionaries keyed by ID, and seeds default
 * PlayerPrefs values for a fresh install. OnInitData can be called more than once. Each table is
 * loaded only while its dictionary is empty, and each key is written only when absent, so existing
 * saves are not overwritten. Newtonsoft.Json maps each file onto JsonConfigs, and only the list
 * matching that file is read.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class InitData : MonoBehaviour
{
    /// <summary>
    /// Static, so once filled the tables outlive scene loads for the rest of the process.
    /// </summary>
    public static Dictionary<int, NameBase> cfg_nameBase_list = new Dictionary<int, NameBase>();
    public static Dictionary<int, TuoLuoBase> cfg_tuoluobase_list = new Dictionary<int, TuoLuoBase>();
    public static Dictionary<int, SceneBase> cfg_scenebase_list = new Dictionary<int, SceneBase>();

    public static void OnInitData()
    {
        // The empty check makes repeat calls skip the load; a file whose list is empty leaves the
        // dictionary empty, so that file is read again on the next call.
        if (cfg_nameBase_list.Count == 0)
        {
            // The path is relative to a Resources folder and has no file extension, as
            // Resources.Load expects.
            TextAsset textConfig = (TextAsset)Resources.Load("DataConfigs/NameBase", typeof(TextAsset));
            if (textConfig.text != null)
            {
                // Only the NameBase list of the result is read; any other lists in the file are
                // ignored.
                JsonConfigs tmpConfig = JsonConvert.DeserializeObject<JsonConfigs>(textConfig.text);
                foreach (NameBase item in tmpConfig.NameBase)
                {
                    // Dictionary.Add throws on a repeated key, so IDs within a file must be
                    // unique.
                    cfg_nameBase_list.Add(item.ID, item);
                }
            }
        }
        if (cfg_tuoluobase_list.Count == 0)
        {
            TextAsset textConfig = (TextAsset)Resources.Load("DataConfigs/TuoLuoBase", typeof(TextAsset));
            if (textConfig.text != null)
            {
                JsonConfigs tmpConfig = JsonConvert.DeserializeObject<JsonConfigs>(textConfig.text);
                foreach (TuoLuoBase item in tmpConfig.TuoLuoBase)
                {
                    cfg_tuoluobase_list.Add(item.ID, item);
                }
            }
        }
        if (cfg_scenebase_list.Count == 0)
        {
            TextAsset textConfig = (TextAsset)Resources.Load("DataConfigs/SceneBase", typeof(TextAsset));
            if (textConfig.text != null)
            {
                JsonConfigs tmpConfig = JsonConvert.DeserializeObject<JsonConfigs>(textConfig.text);
                foreach (SceneBase item in tmpConfig.SceneBase)
                {
                    cfg_scenebase_list.Add(item.ID, item);
                }
            }
        }

        // Covers indices 1 to 19: index 1 of each prefix starts at 1 and indices 2 to 19 start at
        // 0, for example TuoLuoShopId_1 = 1 and TuoLuoShopId_2 = 0.
        for(int i = 1; i < 20; i++)
        {
            if (!PlayerPrefs.HasKey(DataInfos.TuoLuoShopId_ + i))
            {
                if (i == 1)
                {
                    PlayerPrefs.SetInt(DataInfos.TuoLuoShopId_ + i, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(DataInfos.TuoLuoShopId_ + i, 0);
                }
            }

            if (!PlayerPrefs.HasKey(DataInfos.SceneShopid_ + i))
            {
                if (i == 1)
                {
                    PlayerPrefs.SetInt(DataInfos.SceneShopid_ + i, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(DataInfos.SceneShopid_ + i, 0);
                }

            }
        }

        // Both selections default to 1, the one index seeded with 1 above.
        if (!PlayerPrefs.HasKey(DataInfos.TuoLuoSelect))
        {
            PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, 1);
        }

        if (!PlayerPrefs.HasKey(DataInfos.SceneSelect))
        {
            PlayerPrefs.SetInt(DataInfos.SceneSelect, 1);
        }

        if (!PlayerPrefs.HasKey(DataInfos.Player_total_gold))
        {
            PlayerPrefs.SetInt(DataInfos.Player_total_gold, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_total_reward))
        {
            PlayerPrefs.SetInt(DataInfos.Player_total_reward, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_Name))
        {
            PlayerPrefs.SetString(DataInfos.Player_Name, "输入名字");
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_level))
        {
            PlayerPrefs.SetInt(DataInfos.Player_level, 1);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_Fail_number))
        {
            PlayerPrefs.SetInt(DataInfos.Player_Fail_number, 0);
        }
        // Vibration and audio default to 1; their key names come from PlayerDataInfo rather than
        // DataInfos.
        if (!PlayerPrefs.HasKey(PlayerDataInfo.data_vibration_state))
        {
            PlayerPrefs.SetInt(PlayerDataInfo.data_vibration_state, 1);
        }
        if (!PlayerPrefs.HasKey(PlayerDataInfo.data_audio_state))
        {
            PlayerPrefs.SetInt(PlayerDataInfo.data_audio_state, 1);
        }
        // All three skill values start at 0.
        if (!PlayerPrefs.HasKey(DataInfos.Skill_zhuangjili))
        {
            PlayerPrefs.SetInt(DataInfos.Skill_zhuangjili, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Skill_houzuoli))
        {
            PlayerPrefs.SetInt(DataInfos.Skill_houzuoli, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Skill_tiji))
        {
            PlayerPrefs.SetInt(DataInfos.Skill_tiji, 0);
        }

    }
}


/// <summary>
/// Row types whose property names match the JSON fields that Newtonsoft.Json fills.
/// </summary>
public class NameBase
{
    public int ID { get; set; }
    public string Name_zh { get; set; }
}

public class TuoLuoBase
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Start { get; set; }
    public string Color { get; set; }
    public int Gold { get; set; }
    public float PlayerForce { get; set; }
    public float EnemyForce { get; set; }
    public float Star1 { get; set; }
    public float Star2 { get; set; }
}

public class SceneBase
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Lock { get; set; }
}

/// <summary>
/// Root object for every config file; a list absent from a given file stays null.
/// </summary>
public class JsonConfigs
{
    public List<NameBase> NameBase { get; set; }
    public List<TuoLuoBase> TuoLuoBase { get; set; }
    public List<SceneBase> SceneBase { get; set; }
}
