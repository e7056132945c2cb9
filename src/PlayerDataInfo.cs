/*
 * Names the PlayerPrefs keys for the vibration and audio settings, which InitData seeds to 1.
 */
using UnityEngine;

public static class PlayerDataInfo
{
    public static string data_vibration_state = "data_vibration_state";
    public static string data_audio_state = "data_audio_state";

}
