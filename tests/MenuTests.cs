/*
 * Menu-side tests through the host process: the level banner, the skill offer, the shop, the arena
 * list, sound and vibration switches, the toast, and what a restart keeps. Won scripts a seeded
 * battle won by dropping both opponents onto the floor, then appends commands. Arenas opens the
 * arena pages at arena 2. Saved and Tops read and seed the ints of the prefs file that Game hands
 * each session, so successive Run calls on one Game continue one save.
 */
using System.Text.Json;

public class MenuTests
{
    // A won battle at levels 0..5 (two opponents, both knocked onto the floor), then the given commands.
    static string[] Won(params string[] then) => new[] { "seed 1", "click MainUI/btn_game", "wait 4.5",
        "hit enemy#0 plane", "hit enemy#0 plane", "wait 1" }.Concat(then).ToArray();

    /// <summary>
    /// page SelectUI c3 1 switches the select screen to its arena pages, and btn_right2 steps to
    /// the second arena.
    /// </summary>
    static string[] Arenas(params string[] then) => new[] { "click MainUI/btn_select", "page SelectUI c3 1",
        "click SelectUI/btn_right2", "ui" }.Concat(then).ToArray();

    /// <summary>
    /// Throws if the host never saved the key.
    /// </summary>
    static int Saved(Game game, string key) =>
        JsonDocument.Parse(File.ReadAllText(game.Prefs)).RootElement.GetProperty("ints").GetProperty(key).GetInt32();

    /// <summary>
    /// Marks tops 1 to last − 1 with 1 and top last with value; the arena test reads 1 as bought
    /// and 2 as trialled.
    /// </summary>
    static Game Tops(int last, int value)
    {
        Game game = new Game().Set("TuoLuoShopId_" + last, value);
        for (int i = 1; i < last; i++)
        {
            game.Set("TuoLuoShopId_" + i, 1);
        }
        return game;
    }

    /// <summary>
    /// Player_level 2 plus the win saves level 3. The banner is absent 0.9 s after continuing and
    /// shown at 1.1 s, names 3 opponents, comes without the skill offer, and closes on a click.
    /// </summary>
    [Fact]
    public void ReachingLevelThreeShowsTheOpponentBannerASecondLaterUntilAClick()
    {
        string o = new Game().Set("Player_level", 2).Run(Won("click SuccessUI/btn_jixu", "wait 0.9", "ui",
            "wait 0.2", "ui", "click MainUI/max_up/n2", "ui"));
        Assert.DoesNotContain("max_up", Game.After(o, "ui"));
        string banner = Game.After(o, "ui", 1);
        Assert.Contains("MainUI/max_up/n2 text=根据你的实力，我们已经为您开启[size=80][color=#FF0000] 3 [/color][/size]人联机", banner);
        Assert.DoesNotContain("teshu_ui", banner);
        Assert.DoesNotContain("max_up", Game.After(o, "ui", 2));
    }

    /// <summary>
    /// An untaken skill is offered on page c1=0 with a use button and no ad button. Using it puts
    /// dazhao at (0, 1, 0) once the next battle starts.
    /// </summary>
    [Fact]
    public void SkillOfferAfterAWinPutsTheUsedImpactSkillOnThePlayerNextBattle()
    {
        // seed 8 before the return home: the 40% roll shows the offer, type 1 (impact).
        string o = new Game().Run(Won("seed 8", "click SuccessUI/btn_jixu", "ui",
            "click MainUI/teshu_ui/btn_use", "click MainUI/btn_game", "objects"));
        string offer = Game.After(o, "ui");
        Assert.Contains("MainUI/teshu_ui page c1=0", offer);
        Assert.Contains("MainUI/teshu_ui/decs text=最大撞击力", offer);
        Assert.Contains("MainUI/teshu_ui/btn_use", offer);
        Assert.DoesNotContain("teshu_ui/btn_ads", offer);
        Assert.Contains("dazhao(Clone) tag=Untagged pos=(0.00, 1.00, 0.00)", Game.After(o, "objects"));
    }

    /// <summary>
    /// Skill_tiji 1 marks the size skill as taken, so the offer switches to page c1=1 with only an
    /// ad button. The first offer is declined. The second, paid by video, starts the battle with
    /// the player at scale 2.5.
    /// </summary>
    [Fact]
    public void SkillTakenBeforeIsOfferedByAdAndDecliningClosesTheOffer()
    {
        // seed 4: the roll shows the offer, type 3 (size).
        string o = new Game().Set("Skill_tiji", 1).Run("seed 4", "key S", "ui", "click MainUI/teshu_ui/btn_not",
            "ui", "seed 4", "key S", "click MainUI/teshu_ui/btn_ads", "click MainUI/btn_game", "objects");
        string offer = Game.After(o, "ui");
        Assert.Contains("MainUI/teshu_ui page c1=1", offer);
        Assert.Contains("MainUI/teshu_ui/decs text=最大体积", offer);
        Assert.Contains("MainUI/teshu_ui/btn_ads", offer);
        Assert.DoesNotContain("teshu_ui/btn_use", offer);
        Assert.DoesNotContain("teshu_ui", Game.After(o, "ui", 1));
        Assert.Contains("FancyMob: shows rewarded video", Game.After(o, "click MainUI/teshu_ui/btn_ads"));
        Assert.Contains("tag=Player pos=(0.00, 1.00, 0.00) scale=(2.50, 2.50, 2.50)", Game.After(o, "objects"));
    }

    /// <summary>
    /// With 700 gold, top 3 can't be bought before top 2 and costs 1000. Top 2 costs 500, leaving
    /// 200, while top 3 stays black. Buying top 3 then fails for gold, and its ad trial turns the
    /// page to c2=1 and its icon white. Top 4 refuses a trial behind a trialled top 3. Using the
    /// trialled top 3 sets the menu icon to tl3, and after a lost battle it is back at tl1.
    /// </summary>
    [Fact]
    public void ShopBuysInOrderTrialsBehindABoughtTopAndTheTrialEndsOnReturnHome()
    {
        string o = new Game().Set("Player_total_gold", 700).Run("click MainUI/btn_select", "click SelectUI/btn_right",
            "click SelectUI/btn_right", "click SelectUI/btn_buy", "ui",
            "click SelectUI/btn_left", "click SelectUI/btn_buy", "click SelectUI/btn_right", "ui",
            "click SelectUI/btn_buy", "click SelectUI/btn_ads", "ui",
            "click SelectUI/btn_right", "click SelectUI/btn_ads", "ui",
            "click SelectUI/btn_left", "click SelectUI/btn_use", "ui",
            "click MainUI/btn_game", "wait 4.5", "hit Player plane", "wait 1", "click FailedUI/btn_exit", "ui");
        Assert.Contains("TipBoxUI/title text=请先购买前一个陀螺", Game.After(o, "ui"));
        Assert.Contains("SelectUI/btn_buy title=1000", Game.After(o, "ui"));
        // Bought top 2 while the page of the locked top 3 is viewed.
        string bought = Game.After(o, "ui", 1);
        Assert.Contains("TipBoxUI/title text=购买成功", bought);
        Assert.Contains("SelectUI/txt_gold text=200", bought);
        Assert.Contains("SelectUI page c2=0", bought);
        Assert.Contains("SelectUI/list_shop/1/icon url=ui://TuoLuo/tl2 color=#FFFFFF", bought);
        Assert.Contains("SelectUI/list_shop/2/icon url=ui://TuoLuo/tl3 color=#000000", bought);
        string trial = Game.After(o, "ui", 2);
        Assert.Contains("TipBoxUI/title text=金币不足", trial);
        Assert.Contains("SelectUI page c2=1", trial);
        Assert.Contains("SelectUI/list_shop/2/icon url=ui://TuoLuo/tl3 color=#FFFFFF", trial);
        // A trialled previous top (3) does not allow a trial of top 4.
        Assert.Contains("TipBoxUI/title text=购买前一个陀螺，才能试用", Game.After(o, "ui", 3));
        Assert.Contains("MainUI/tu_icon url=ui://TuoLuo/tl3", Game.After(o, "ui", 4));
        Assert.Contains("MainUI/tu_icon url=ui://TuoLuo/tl1", Game.After(o, "ui", 5));
    }

    /// <summary>
    /// Top 7 at 2 leaves arena 2 black with a hint, no use button and no prompt at home. At 1 the
    /// arena shows its use button; the scene_lock prompt is absent at 0.4 s and shown at 0.6 s
    /// after returning, and its button loads Scene2 in place of Scene1.
    /// </summary>
    [Fact]
    public void ArenaTwoOpensWithTheBoughtTopSevenAndItsPromptSwitchesToIt()
    {
        // A trialled top 7 (2) does not unlock the arena.
        Game trialled = Tops(7, 2);
        string o = trialled.Run(Arenas("click SelectUI/btn_back", "wait 1", "ui"));
        string locked = Game.After(o, "ui");
        Assert.Contains("SelectUI/n51 text=获取白金陀螺解锁", locked);
        Assert.Contains("SelectUI/list_scene/1/icon url=ui://TuoLuo/zhanpan2 color=#000000", locked);
        Assert.DoesNotContain("btn_use2", locked);
        Assert.DoesNotContain("scene_lock", Game.After(o, "ui", 1));

        o = Tops(7, 1).Run(Arenas("click SelectUI/btn_back", "wait 0.4", "ui", "wait 0.2", "ui",
            "click MainUI/scene_lock/btn_use", "objects", "click MainUI/btn_select", "click SelectUI/btn_back", "wait 1", "ui"));
        string open = Game.After(o, "ui");
        Assert.Contains("SelectUI/btn_use2", open);
        Assert.Contains("SelectUI/list_scene/1/icon url=ui://TuoLuo/zhanpan2 color=#FFFFFF", open);
        Assert.DoesNotContain("scene_lock", Game.After(o, "ui", 1));
        Assert.Contains("MainUI/scene_lock/btn_use", Game.After(o, "ui", 2));
        Assert.Contains("Scene2(Clone)", Game.After(o, "objects"));
        Assert.DoesNotContain("Scene1(Clone)", Game.After(o, "objects"));
        // The prompt is shown once only.
        Assert.DoesNotContain("scene_lock", Game.After(o, "ui", 3));
    }

    /// <summary>
    /// Sound off pauses audio, saves data_audio_state 0 and silences the battle music; vibration
    /// off stops the vibration on contact. Next session both switches start selected, so one press
    /// restores the menu music and saves 1.
    /// </summary>
    [Fact]
    public void SoundOffPausesAndSilencesBattleMusicAndVibrationOffStopsVibrating()
    {
        string[] battle = { "click MainUI/btn_game", "wait 4.5", "hit enemy#0 Player" };
        string on = new Game().Run(battle);
        Assert.Contains("plays music_battle", Game.After(on, "click MainUI/btn_game"));
        Assert.Contains("NiceVibrations: the device vibrates", Game.After(on, "hit enemy#0 Player"));

        Game game = new Game();
        string off = game.Run(new[] { "click MainUI/btn_set", "click SetUI/btn_shengying", "click SetUI/btn_zhengdong",
            "click SetUI/btn_back" }.Concat(battle).ToArray());
        Assert.Contains("audio: VibrationManger paused", Game.After(off, "click SetUI/btn_shengying"));
        Assert.Equal(0, Saved(game, "data_audio_state"));
        Assert.DoesNotContain("music_battle", Game.After(off, "click MainUI/btn_game"));
        Assert.DoesNotContain("NiceVibrations", Game.After(off, "hit enemy#0 Player"));
        // The next session's switches show the saved state, so the first press turns sound back on.
        string next = game.Run("click MainUI/btn_set", "ui", "click SetUI/btn_shengying");
        Assert.Contains("SetUI/btn_shengying title= selected=True", Game.After(next, "ui"));
        Assert.Contains("SetUI/btn_zhengdong title= selected=True", Game.After(next, "ui"));
        Assert.Contains("VibrationManger plays music_menu", Game.After(next, "click SetUI/btn_shengying"));
        Assert.Equal(1, Saved(game, "data_audio_state"));
    }

    /// <summary>
    /// No seed. The 广告未加载 toast is gone 2 s later, while the defeat screen stays and no revive
    /// happens.
    /// </summary>
    [Fact]
    public void ToastGoesAfterItsTransitionAndAnUnloadedAdGrantsNoRevive()
    {
        string o = new Game().Run("click MainUI/btn_game", "wait 4.5", "hit Player plane", "wait 1", "ads off",
            "click FailedUI/btn_ads", "ui", "wait 2", "ui");
        Assert.Contains("TipBoxUI/title text=广告未加载", Game.After(o, "ui"));
        string later = Game.After(o, "ui", 1);
        Assert.DoesNotContain("TipBoxUI", later);
        Assert.Contains("FailedUI/btn_ads", later);
        Assert.DoesNotContain("BattleUI", later);
    }

    /// <summary>
    /// A fresh session on the same prefs still shows the level, name, gold and chosen top 2 saved
    /// before.
    /// </summary>
    [Fact]
    public void LevelGoldNameAndOwnedTopsSurviveARestart()
    {
        Game game = new Game();
        game.Run(Won("click SuccessUI/btn_jixu", "click MainUI/btn_name", "type MainUI/name_panel/txt_name 小明",
            "click MainUI/name_panel/btn_sure", "key G", "click MainUI/btn_select", "click SelectUI/btn_right",
            "click SelectUI/btn_buy", "click SelectUI/btn_use"));
        // seed 1 pays 114 for the win: 114 + 5000 - 500.
        string ui = Game.After(game.Run("click MainUI/btn_select", "ui"), "ui");
        Assert.Contains("MainUI/txt_dengji text=Level：2", ui);
        Assert.Contains("MainUI/txt_gold text=4614", ui);
        Assert.Contains("MainUI/txt_name text=小明", ui);
        Assert.Contains("MainUI/tu_icon url=ui://TuoLuo/tl2", ui);
        Assert.Contains("SelectUI/list_shop/1/icon url=ui://TuoLuo/tl2 color=#FFFFFF", ui);
    }

    /// <summary>
    /// The impact skill used before the first battle adds dazhao at its start; after the loss and
    /// exit, the next battle starts without it.
    /// </summary>
    [Fact]
    public void ASkillLastsOneBattleOnly()
    {
        // seed 8: offer type 1 (impact); seed 1: no offer on the return home after the loss.
        string o = new Game().Run("seed 8", "key S", "click MainUI/teshu_ui/btn_use", "click MainUI/btn_game",
            "wait 4.5", "hit Player plane", "wait 1", "seed 1", "click FailedUI/btn_exit", "click MainUI/btn_game", "objects");
        Assert.Contains("add_effect========dazhao", Game.After(o, "click MainUI/btn_game"));
        Assert.DoesNotContain("dazhao", Game.After(o, "objects"));
    }

    /// <summary>
    /// Three rights reach top 4; switching to the arena pages then starts at arena 1 (c1=0, with
    /// its use button) and raises no error.
    /// </summary>
    [Fact]
    public void SwitchingToArenasFromATopPageAboveTwoStartsAtArenaOne()
    {
        string o = new Game().Run("click MainUI/btn_select", "click SelectUI/btn_right", "click SelectUI/btn_right",
            "click SelectUI/btn_right", "page SelectUI c3 1", "ui");
        Assert.DoesNotContain("Error", o);
        Assert.Contains("SelectUI page c1=0", Game.After(o, "ui"));
        Assert.Contains("SelectUI/btn_use2", Game.After(o, "ui"));
    }
}
