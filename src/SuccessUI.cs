/*
 * Victory window that pays out gold for a won level. OnShown rolls a reward multiplier and a
 * per-kill gold amount, shows the figures and hides the battle UI. The continue button pays at x1,
 * while the rewarded-ad event pays at the rolled multiplier. Both paths add the kill count to the
 * reward total and return home through GameMainUI.
 */
using FairyGUI;
using UnityEngine;

public class SuccessUI : Window
{
    GTextField txt_total_gold, txt_level, txt_jisha, txt_jinbi;
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SuccessUI").asCom;
        GRoot.inst.AddChild(this);
        this.MakeFullScreen();

        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;
        txt_total_gold = contentPane.GetChild("txt_total_gold").asTextField;
        txt_level = contentPane.GetChild("txt_level-s").asTextField;
        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;
        txt_jinbi = contentPane.GetChild("txt_jinbi").asTextField;


        contentPane.GetChild("btn_jixu").onClick.Add(() =>
        {
            // A full-screen video plays when player_level is a multiple of 3: level 6 shows one,
            // level 7 does not.
            if (GameMainUI.GetInstance().playerDatas.player_level % 3 == 0)
            {
                AdsManager.Instance.GameSendTestEvent("ads_fullvideo_success", "fullvideo");
                AdsManager.Instance.UI_ShowFullscreenVideo();
            }
            OnGold(1);//默认一倍金币
            GameMainUI.GetInstance().OnSuccessBackHome();
            Hide();
        });
        //开启双倍奖励
        contentPane.GetChild("btn_ads").onClick.Add(() =>
        {
            AdsManager.Instance.GameShowReward(DataEvets.ads_reward_double_event);
        });
        //双倍获得奖励，游戏下一关，增加奖励
        Messenger.AddListener(DataEvets.ads_reward_double_event, () =>
        {
            OnGold(reward_beisu);
            AdsManager.Instance.GameSendTestEvent(DataEvets.reward_ + reward_beisu, "reward");
            GameMainUI.GetInstance().OnSuccessBackHome();
            Hide();
        
        });

    }
    int reward_beisu;
    int single_gold;
    protected override void OnShown()
    {
        // The integer Random.Range excludes its max, so it yields 0..100. Rolls of 71–100 (30 of
        // 101) give x5, and the rest give x3.
        reward_beisu = Random.Range(0, 101) > 70 ? 5 : 3;
        contentPane.GetChild("btn_ads").asButton.title = "x" + reward_beisu.ToString();
        // Gives 50..150 gold per kill.
        single_gold = Random.Range(50, 151);
        OnNumber();
        if (GameMainUI.gcom_battleui != null && GameMainUI.gcom_battleui.isShowing)
        {
            GameMainUI.gcom_battleui.Hide();
        }
        // Turns off the battle flag on InputManager.
        InputManager.GetInstance().isBattle = false;
    }
    /// <summary>
    /// Pays single_gold × kills × beisu, with zero kills paid as one kill: 80 gold, 0 kills, x3
    /// gives 240, and 4 kills x3 gives 960. The reward total adds the raw kill count, so zero kills
    /// add nothing.
    /// </summary>
    void OnGold(int beisu)
    {
        //获得奖励
        int number = GameMainUI.GetInstance().fire_enemy_number == 0 ? 1 : GameMainUI.GetInstance().fire_enemy_number;
        //获得总的金币数量
        MoneyDataChange.OnGoldChange(single_gold * number * beisu);
        //获得奖励次数
        MoneyDataChange.OnRewardChange(GameMainUI.GetInstance().fire_enemy_number);
    }
    /// <summary>
    /// Shows the x1 payout, computed the same way as in OnGold.
    /// </summary>
    void OnNumber()
    {
        int number = GameMainUI.GetInstance().fire_enemy_number == 0 ? 1 : GameMainUI.GetInstance().fire_enemy_number;
        //设置显示的文字
        txt_total_gold.text = MoneyDataChange.OnGetTotalGold().ToString();//总的金币数量
        txt_level.text = GameMainUI.GetInstance().playerDatas.player_level + "s";
        txt_jinbi.text = "+" + single_gold * number;
        contentPane.GetChild("txt_level-b").text = PlayerPrefs.GetInt(DataInfos.Player_Fail_number) + "b";
        txt_jisha.text = GameMainUI.GetInstance().fire_enemy_number +"";
    }
}
