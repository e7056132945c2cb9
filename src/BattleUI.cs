/*
 * Full-screen battle HUD. OnInit builds the FairyGUI pane and caches two text fields, and OnShown
 * stores the pane's "t0" transition in a static field and hides child "n5". OnUpdate then rewrites
 * both fields every frame from GameMainUI's enemy and kill counters.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using calvivik;

public class BattleUI : Window
{
    GTextField txt_jisha;
    GTextField txt_duishou;
    /// <summary>
    /// This is static so other classes can reach the transition. It stays null until the window has
    /// been shown once.
    /// </summary>
    public static Transition t0;
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        this.contentPane = UIPackage.CreateObject("TuoLuo", "BattleUI").asCom;
        GRoot.inst.AddChild(this);
        this.MakeFullScreen();
        // 设置与GRoot的相对关系为尺寸变化跟随
        this.AddRelation(GRoot.inst, RelationType.Size);
        this.sortingOrder = 1;
        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;
        txt_duishou = contentPane.GetChild("txt_duishou").asTextField;
        
    }
    protected override void OnShown()
    {
        t0 = contentPane.GetTransition("t0");
        contentPane.GetChild("n5").visible = false;
    }
    protected override void OnUpdate()
    {
        txt_duishou.text = "敌人："+GameMainUI.GetInstance().enemy_total_number.ToString();
        txt_jisha.text = "击杀："+GameMainUI.GetInstance().fire_enemy_number;
    }
}
