/*
 * Drives whole battles through the host process. Each test builds a command script, runs it with
 * Game.Run, cuts the printed output into per-command slices with Game.After, and checks UI texts,
 * object listings and the saved prefs file. Start is the shared opening: a fixed seed so random
 * draws repeat, the start button, and a 4.5 s wait after which the battle HUD is up. TwoKills wins
 * a default battle. X reads an x coordinate from an `objects` listing so positions can be compared
 * across listings.
 */
using System.Globalization;
using System.Text.RegularExpressions;

public class BattleTests
{
    static readonly string[] Start = { "seed 1", "click MainUI/btn_game", "wait 4.5" };
    /// <summary>
    /// A kill is a contact with the player and then a fall onto plane. enemy#0 is reused for the
    /// second kill, so the index refers to whichever enemy comes first once the first is gone. The
    /// half-second wait lets the victory screen come up before ui.
    /// </summary>
    static readonly string[] TwoKills = { "hit enemy#0 Player", "hit enemy#0 plane", "hit enemy#0 Player", "hit enemy#0 plane", "wait 0.5", "ui" };

    /// <summary>
    /// Concatenates script fragments, in order, into one command array.
    /// </summary>
    static string[] Script(params string[][] parts) => parts.SelectMany(p => p).ToArray();

    /// <summary>
    /// x of the object number nth (from 0) with this tag in the listing-th `objects` listing.
    /// </summary>
    static float X(string output, int listing, string tag = "Player", int nth = 0) =>
        float.Parse(Regex.Matches(Game.After(output, "objects", listing), "tag=" + tag + @" pos=\(([-\d.]+),")[nth].Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// The first rename prints no rewarded video and updates both the menu name and the head bar.
    /// The second shows a rewarded video. The third confirms without typing, so the field still
    /// holds 小红; the click prints nothing and the UI dump is unchanged.
    /// </summary>
    [Fact]
    public void RenameIsFreeOnceThenAsksForAnAdAndAnUnchangedNameDoesNothing()
    {
        string[] rename(string name) => new[] { "click MainUI/btn_name", "type MainUI/name_panel/txt_name " + name, "click MainUI/name_panel/btn_sure", "ui" };
        string output = new Game().Run(Script(rename("小明"), rename("小红"), new[] { "click MainUI/btn_name", "click MainUI/name_panel/btn_sure", "ui" }));
        Assert.DoesNotContain("rewarded video", Game.After(output, "click MainUI/name_panel/btn_sure"));
        Assert.Contains("MainUI/txt_name text=小明", Game.After(output, "ui"));
        Assert.Contains("Player/HeadBar/title text=[color=#C8A165]小明[/color]", Game.After(output, "ui"));
        Assert.Contains("FancyMob: shows rewarded video", Game.After(output, "click MainUI/name_panel/btn_sure", 1));
        Assert.Contains("MainUI/txt_name text=小红", Game.After(output, "ui", 1));
        Assert.Contains("title text=[color=#C8A165]小红[/color]", Game.After(output, "ui", 1));
        Assert.Equal("> click MainUI/name_panel/btn_sure\n", Game.After(output, "click MainUI/name_panel/btn_sure", 2));
        Assert.Equal(Game.After(output, "ui", 1), Game.After(output, "ui", 2));
    }

    /// <summary>
    /// Level 3 gives 2 + 3 / 3 = 3 opponents. The dumps come at 0.6 s (one joined), at 1.6 s (all
    /// three joined) and at 4.6 s (battle HUD with three opponents and no kills, main menu gone,
    /// camera at its battle position).
    /// </summary>
    [Fact]
    public void BattleStartJoinsTwoPlusLevelOverThreeOpponentsByNameThenShowsTheHud()
    {
        // seed 1 names the three opponents 火花王, 阿飞, 小旋风.
        string output = new Game().Set("Player_level", 3).Run("seed 1", "click MainUI/btn_game", "wait 0.6", "ui", "wait 1", "ui", "wait 3", "ui", "objects");
        string one = Game.After(output, "ui");
        Assert.Contains("MainUI/battle/txt_pipei text=正在匹配1/3", one);
        Assert.Contains("MainUI/battle/txt_jiaru text=[color=#CCFF00]火花王[/color] 加入战斗", one);
        Assert.Contains("enemy#0/HeadBar/title text=火花王", one);
        string all = Game.After(output, "ui", 1);
        Assert.Contains("txt_pipei text=正在匹配3/3", all);
        Assert.Contains("enemy#2/HeadBar/title text=小旋风", all);
        string hud = Game.After(output, "ui", 2);
        Assert.Contains("BattleUI/txt_duishou text=敌人：3", hud);
        Assert.Contains("BattleUI/txt_jisha text=击杀：0", hud);
        Assert.DoesNotContain("MainUI/", hud);
        Assert.Contains("Main Camera tag=MainCamera pos=(0.07, 10.00, -2.00)", Game.After(output, "objects"));
    }

    /// <summary>
    /// A 200-pixel drag moves the player right by more than 0.2, and it keeps drifting right over
    /// the next second. Listings 3 and 4 come after a defeat and a revive through the ad button.
    /// </summary>
    [Fact]
    public void DraggingMovesThePlayerAndTheReleaseKeepsItMoving()
    {
        string output = new Game().Run(Script(Start, new[] { "objects", "drag 200 0", "objects", "wait 1", "objects",
            "hit Player plane", "click FailedUI/btn_ads", "objects", "wait 1", "objects" }));
        Assert.True(X(output, 1) > X(output, 0) + 0.2f);
        Assert.True(X(output, 2) > X(output, 1) + 0.2f);
        // The revive tap's release is over before the rebuilt top's first frame: it stays put.
        Assert.Equal(X(output, 3), X(output, 4));
    }

    /// <summary>
    /// After one kill the player's scale is 1.85, which is 1.5 + 0.35, and the opponents drop from
    /// 3 to 2. Throwing enemy#0 at weiqiang then removes one more opponent without counting a kill.
    /// Only the player contact vibrates and knocks the enemy away.
    /// </summary>
    [Fact]
    public void PlayerKnockoutsCountKillsAndGrowThePlayerButOtherOutsDoNot()
    {
        string output = new Game().Set("Player_level", 3).Run(Script(Start, new[] {
            "objects", "hit enemy#0 Player", "wait 0.5", "objects", "hit enemy#0 plane", "ui", "objects", "hit enemy#0 weiqiang", "wait 0.5", "ui" }));
        Assert.Contains("NiceVibrations: the device vibrates", Game.After(output, "hit enemy#0 Player"));
        Assert.True(X(output, 1, "enemy") > X(output, 0, "enemy") + 0.3f, "knocked away from the player at x 0");
        Assert.Contains("BattleUI/txt_jisha text=击杀：1", Game.After(output, "ui"));
        Assert.Contains("BattleUI/txt_duishou text=敌人：2", Game.After(output, "ui"));
        Assert.Matches(@"tag=Player pos=\S+ \S+ \S+ scale=\(1\.85,", Game.After(output, "objects", 2));
        Assert.Contains("BattleUI/txt_jisha text=击杀：1", Game.After(output, "ui", 1));
        Assert.Contains("BattleUI/txt_duishou text=敌人：1", Game.After(output, "ui", 1));

        // A contact stops only the touched enemy's tweens: another neither jumps to its waypoint
        // nor loses the delayed call that hides it once thrown over the wall.
        output = new Game().Set("Player_level", 3).Run("seed 1", "click MainUI/btn_game", "wait 8", "objects",
            "trigger enemy#0 weiqiang", "objects", "wait 1", "hit enemy#1 weiqiang", "hit enemy#0 Player", "wait 0.5", "objects");
        // Listing 0 is taken before the trigger and listing 1 right after it; the 0.1 margin
        // leaves no room for a jump.
        Assert.True(Math.Abs(X(output, 1, "enemy", 1) - X(output, 0, "enemy", 1)) < 0.1f, "the other enemy keeps to its path");
        Assert.Single(Regex.Matches(Game.After(output, "objects", 2), "tag=enemy"));
    }

    /// <summary>
    /// Seed 1 pays 2 × 114 = 228 for two kills; continuing banks it, saves level 2 and sets
    /// Player_total_reward to 2. In the second round on the same prefs the ad button shows x5 and,
    /// after the video, pays 5 × 198 = 990, so gold reaches 228 + 990 = 1218 while the screen shows
    /// only the base +198.
    /// </summary>
    [Fact]
    public void VictoryContinuePaysGoldPerKillAndSavesTheNextLevelAndDoublePaysTheAdMultiple()
    {
        Game game = new Game();
        string output = game.Run(Script(Start, TwoKills, new[] { "click SuccessUI/btn_jixu", "ui" }));
        // seed 1 draws 114 gold a kill.
        Assert.Contains("SuccessUI/txt_jinbi text=+228", Game.After(output, "ui"));
        string home = Game.After(output, "ui", 1);
        Assert.Contains("MainUI/txt_gold text=228", home);
        Assert.Contains("MainUI/txt_dengji text=Level：2", home);
        Assert.Contains("\"Player_level\":2", File.ReadAllText(game.Prefs));
        Assert.Contains("\"Player_total_reward\":2", File.ReadAllText(game.Prefs));
        // seed 6 at level 2 draws x5 and 99 gold a kill.
        output = game.Run(Script(new[] { "seed 6", "click MainUI/btn_game", "wait 4.5" }, TwoKills, new[] { "click SuccessUI/btn_ads", "ui" }));
        Assert.Contains("SuccessUI/btn_ads title=x5", Game.After(output, "ui"));
        Assert.Contains("SuccessUI/txt_jinbi text=+198", Game.After(output, "ui"));
        Assert.Contains("FancyMob: shows rewarded video", Game.After(output, "click SuccessUI/btn_ads"));
        Assert.Contains("MainUI/txt_gold text=1218", Game.After(output, "ui", 1));
        Assert.Contains("MainUI/txt_dengji text=Level：3", Game.After(output, "ui", 1));
    }

    /// <summary>
    /// The defeat screen shows one defeat (1b) with the HUD hidden, and exiting returns to a menu
    /// reading 0s1b. A second session reviving through the ad button gets the HUD back, with both
    /// opponents still counted.
    /// </summary>
    [Fact]
    public void DefeatExitCountsOneDefeatAndReviveResumesTheBattle()
    {
        Game game = new Game();
        string output = game.Run(Script(Start, new[] { "hit Player plane", "wait 0.5", "ui", "click FailedUI/btn_exit", "ui" }));
        Assert.Contains("FailedUI/txt_jiangbei-b text=1b", Game.After(output, "ui"));
        Assert.Contains("FailedUI/btn_exit", Game.After(output, "ui"));
        Assert.DoesNotContain("BattleUI", Game.After(output, "ui"));
        Assert.Contains("MainUI/txt_level text=0s1b", Game.After(output, "ui", 1));
        Assert.DoesNotContain("FailedUI", Game.After(output, "ui", 1));
        output = game.Run(Script(Start, new[] { "hit Player plane", "click FailedUI/btn_ads", "ui" }));
        Assert.Contains("BattleUI/txt_duishou text=敌人：2", Game.After(output, "ui"));
        Assert.DoesNotContain("FailedUI", Game.After(output, "ui"));
    }
    /// <summary>
    /// Two of the three opponents fall onto plane and one meets weiqiang, none touched by the
    /// player, so the win has no kills. It still pays one kill's 149, brings the full-screen video
    /// at level 3, and leaves Player_total_reward at 0.
    /// </summary>
    [Fact]
    public void VictoryWithoutKillsPaysAsOneKillAddsNoRewardAndShowsTheVideoOnEveryThirdLevel()
    {
        Game game = new Game().Set("Player_level", 3);
        // seed 1 draws 149 gold a kill.
        string output = game.Run(Script(Start, new[] { "hit enemy#0 plane", "hit enemy#0 plane", "hit enemy#0 weiqiang", "wait 0.5", "ui", "click SuccessUI/btn_jixu", "ui" }));
        Assert.Contains("SuccessUI/txt_jinbi text=+149", Game.After(output, "ui"));
        Assert.Contains("FancyMob: shows a full-screen video ad", Game.After(output, "click SuccessUI/btn_jixu"));
        Assert.Contains("MainUI/txt_gold text=149", Game.After(output, "ui", 1));
        Assert.Contains("\"Player_total_reward\":0", File.ReadAllText(game.Prefs));
    }

    /// <summary>
    /// No seed is set. The plane hit at 3 s removes no one. The later enemy was touched by the
    /// player and then by enemy#1 before falling, so its fall cuts the opponents from 3 to 2 but is
    /// not a kill.
    /// </summary>
    [Fact]
    public void ContactsBeforeTheCameraArrivesAndKillsLastTouchedByAnEnemyDoNotCount()
    {
        string output = new Game().Set("Player_level", 3).Run("click MainUI/btn_game", "wait 3", "hit enemy#0 plane", "wait 1.5",
            "hit enemy#0 Player", "hit enemy#0 enemy#1", "hit enemy#0 plane", "ui");
        Assert.Contains("BattleUI/txt_duishou text=敌人：2", Game.After(output, "ui"));
        Assert.Contains("BattleUI/txt_jisha text=击杀：0", Game.After(output, "ui"));
    }

    [Fact]
    public void ThePlayerStopsGrowingOnceItReachesScaleFour()
    {
        // Level 21 gives 9 opponents: 1.5 + 8 × 0.35 = 4.30, then the ninth kill adds nothing.
        string[] kills = Enumerable.Repeat(new[] { "hit enemy#0 Player", "hit enemy#0 plane" }, 9).SelectMany(k => k).ToArray();
        // The 8 s wait comes before the nine kill pairs start.
        string output = new Game().Set("Player_level", 21).Run(Script(new[] { "click MainUI/btn_game", "wait 8" }, kills, new[] { "ui", "objects" }));
        Assert.Contains("BattleUI/txt_jisha text=击杀：9", Game.After(output, "ui"));
        Assert.Matches(@"tag=Player pos=\S+ \S+ \S+ scale=\(4\.30,", Game.After(output, "objects"));
    }

    /// <summary>
    /// After ads off, the revive click shows the 广告未加载 tip instead of a video, and the defeat
    /// screen stays.
    /// </summary>
    [Fact]
    public void ReviveWithoutALoadedAdShowsATipAndStaysOnTheDefeatScreen()
    {
        string output = new Game().Run(Script(Start, new[] { "hit Player plane", "ads off", "click FailedUI/btn_ads", "ui" }));
        Assert.Contains("TipBoxUI/title text=广告未加载", Game.After(output, "ui"));
        Assert.Contains("FailedUI/btn_ads", Game.After(output, "ui"));
        Assert.DoesNotContain("BattleUI", Game.After(output, "ui"));
    }
}
