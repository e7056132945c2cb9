/*
 * Defeat screen. Each time it is shown, it displays gold, passes the kill count to
 * MoneyDataChange.OnRewardChange, and bumps a failure counter kept in PlayerPrefs. The ads button
 * passes DataEvets.ads_fuhuo_evt to the rewarded-video call, and OnFuHuo listens on that same
 * Messenger event to revive the player and bring back the battle HUD. The exit button plays a
 * fullscreen video and returns home.
 */
using UnityEngine;
using FairyGUI;
using calvivik;
public class FailedUI : Window
{
    GButton btn_ads;
    GButton btn_exit;
    GTextField txt_gold;
    GTextField txt_jiangbei;
    GTextField txt_jisha;
    public FailedUI()
    {
        
    }
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        this.contentPane = UIPackage.CreateObject("TuoLuo", "FailedUI").asCom;
        GRoot.inst.AddChild(this);
        this.MakeFullScreen();
        // 设置与GRoot的相对关系为尺寸变化跟随
        this.AddRelation(GRoot.inst, RelationType.Size);
        this.sortingOrder = 1;
        btn_ads = contentPane.GetChild("btn_ads").asButton;
        btn_exit = contentPane.GetChild("btn_exit").asButton;
        txt_gold = contentPane.GetChild("txt_gold").asTextField;
        txt_jiangbei = contentPane.GetChild("txt_jiangbei-s").asTextField;
        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;
        btn_ads.onClick.Add(() =>
        {
            AdsManager.Instance.GameShowReward(DataEvets.ads_fuhuo_evt);
        });
        btn_exit.onClick.Add(() => {
            AdsManager.Instance.GameSendTestEvent("ads_fullvideo_fail", "fullvideo");
            AdsManager.Instance.UI_ShowFullscreenVideo();
            OnBackHome();
        });
        // Registered in OnInit, which FairyGUI runs the first time the window is shown, so the
        // listener is added once per FailedUI instance.
        Messenger.AddListener(DataEvets.ads_fuhuo_evt, OnFuHuo);
    }

    void OnFuHuo()
    {
        GameMainUI.GetInstance().OnPlayer();
        CameraManage.GetInstance().isFollowPlayer = true;
        InputManager.GetInstance().isBattle = true;
        GameMainUI.gcom_battleui.Show();
        this.Hide();
    }
    protected override void OnShown()
    {
        OnNumber();
        // Clearing isBattle freezes enemy movement and player coasting while this screen is up;
        // OnFuHuo sets it back to true.
        InputManager.GetInstance().isBattle = false;
    }
    void OnNumber()
    {
        txt_gold.text = "" + MoneyDataChange.OnGetTotalGold();
        MoneyDataChange.OnRewardChange(GameMainUI.GetInstance().fire_enemy_number);
        txt_jiangbei.text = (GameMainUI.GetInstance().playerDatas.player_level-1) +"s";
        // The count survives across sessions, and every showing adds one: a stored 2 is saved and
        // displayed as "3b".
        int num = PlayerPrefs.GetInt(DataInfos.Player_Fail_number) + 1;
        PlayerPrefs.SetInt(DataInfos.Player_Fail_number, num);
        contentPane.GetChild("txt_jiangbei-b").text = num+ "b";
        txt_jisha.text = "" + GameMainUI.GetInstance().fire_enemy_number;
    }
    void OnBackHome()
    {
        GameMainUI.GetInstance().OnFailBackHome();

        this.Hide();
    }
}
