/*
 * Settings window with sound and vibration toggles, each saved to PlayerPrefs as 1 for on and 0
 * for off. A selected toggle means off. Each click handler reads the toggle's selected state and
 * stores the opposite as the flag. OnShown copies the saved flags back onto the toggles.
 */
using FairyGUI;
using UnityEngine;

public class SetUI : Window
{
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SetUI").asCom;
        GRoot.inst.AddChild(this);
        this.MakeFullScreen();

        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            Hide();
        });

        contentPane.GetChild("btn_shengying").onClick.Add(() =>
        {
            Debug.Log("====" + contentPane.GetChild("btn_shengying").asButton.selected);
            if (contentPane.GetChild("btn_shengying").asButton.selected)
            {
                Debug.Log("关闭声音：");
                // Plays or pauses every AudioSource straight away. The saved flag is only read
                // later, by VibrationManger.Start and OnChangeBackMusic.
                VibrationManger.GetInstance().OnAudioState(false);
                PlayerPrefs.SetInt(PlayerDataInfo.data_audio_state, 0);

            }
            else
            {
                Debug.Log("开启声音：");
                VibrationManger.GetInstance().OnAudioState(true);
                PlayerPrefs.SetInt(PlayerDataInfo.data_audio_state, 1);

            }

        });
        contentPane.GetChild("btn_zhengdong").onClick.Add(() =>
        {
            Debug.Log("====" + contentPane.GetChild("btn_zhengdong").asButton.selected);

            if (contentPane.GetChild("btn_zhengdong").asButton.selected)
            {
                Debug.Log("震动关闭");
                // No immediate call is needed here, because VibrationManger.TriggerVibrate reads
                // this flag on every trigger.
                PlayerPrefs.SetInt(PlayerDataInfo.data_vibration_state, 0);
            }
            else
            {
                Debug.Log("震动开启");
                PlayerPrefs.SetInt(PlayerDataInfo.data_vibration_state, 1);
            }

        });
    }

    protected override void OnShown()
    {
        // The switches show the saved state: selected means off.
        contentPane.GetChild("btn_shengying").asButton.selected = PlayerPrefs.GetInt(PlayerDataInfo.data_audio_state) == 0;
        contentPane.GetChild("btn_zhengdong").asButton.selected = PlayerPrefs.GetInt(PlayerDataInfo.data_vibration_state) == 0;
    }

    public void OnDialog(string str)
    {

    }
}
