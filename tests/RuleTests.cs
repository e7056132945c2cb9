/*
 * Checks game rules by running a `Game`, either with no commands or with scripted commands whose
 * text output is searched, and by reading the prefs JSON it writes. The nested `InProcess` class
 * instead calls `InitData` and `MoneyDataChange` directly in the test process, inside the "engine"
 * collection.
 */
using System.Text.Json;

public class RuleTests
{
    /// <summary>
    /// Parses the file at `g.Prefs` and returns its "ints" object; `GetProperty` throws if that key
    /// is absent.
    /// </summary>
    static JsonElement Ints(Game g) => JsonDocument.Parse(File.ReadAllText(g.Prefs)).RootElement.GetProperty("ints");

    [Fact]
    public void FirstRunSeedsDefaultsAndKeepsExistingKeys()
    {
        Game fresh = new Game();
        fresh.Run();
        JsonElement i = Ints(fresh);
        // Ids 1 to 19 are seeded with only id 1 set to 1, and the check below confirms id 20 is
        // never written.
        for (int n = 1; n < 20; n++)
        {
            Assert.Equal(n == 1 ? 1 : 0, i.GetProperty("TuoLuoShopId_" + n).GetInt32());
            Assert.Equal(n == 1 ? 1 : 0, i.GetProperty("SceneShopid_" + n).GetInt32());
        }
        Assert.False(i.TryGetProperty("TuoLuoShopId_20", out _));
        foreach (string k in new[] { "TuoLuoSelect", "SceneSelect", "Player_level", "data_audio_state", "data_vibration_state" })
        {
            Assert.Equal(1, i.GetProperty(k).GetInt32());
        }
        Assert.Contains("\"Player_Name\":\"\\u8F93\\u5165\\u540D\\u5B57\"", File.ReadAllText(fresh.Prefs)); // 输入名字

        // Values set before `Run` must come back unchanged, so seeding fills only missing keys.
        Game old = new Game().Set("TuoLuoShopId_2", 1).Set("SceneShopid_2", 1).Set("Player_level", 7).Set("data_audio_state", 0).Set("Player_total_gold", 40);
        old.Run();
        i = Ints(old);
        Assert.Equal(new[] { 1, 1, 7, 0, 40 }, new[] { "TuoLuoShopId_2", "SceneShopid_2", "Player_level", "data_audio_state", "Player_total_gold" }
            .Select(k => i.GetProperty(k).GetInt32()));
    }

    [Fact]
    public void DoubleRewardPaysTheShownGoldTimesThreeOrFive()
    {
        // seed 1 gives x3 with +228 shown; seed 6 gives x5 with +198 (two player kills each).
        foreach ((int seed, string x, int gold) in new[] { (1, "x3", 684), (6, "x5", 990) })
        {
            // Expected gold is the shown reward times the multiplier: 228 × 3 = 684 and 198 × 5 =
            // 990.
            string o = new Game().Run("seed " + seed, "click MainUI/btn_game", "wait 4.5", "hit enemy#0 Player", "hit enemy#0 plane",
                "hit enemy#0 Player", "hit enemy#0 plane", "wait 1", "ui", "click SuccessUI/btn_ads", "ui");
            Assert.Contains("SuccessUI/btn_ads title=" + x, Game.After(o, "ui"));
            // Index 1 selects the output after the second "ui" dump, taken after the ads click.
            Assert.Contains("MainUI/txt_gold text=" + gold + "\n", Game.After(o, "ui", 1));
        }
    }

    [Fact]
    public void ArenaScaleStepsWithTheOpponentCount()
    {
        // Level 1 (2 opponents) keeps the first scale; 6 (4) gives 2.2; 12 (6) 2.4; 60 is capped at 20 opponents, 4.
        foreach ((int level, string scale) in new[] { (1, "1.00"), (6, "2.20"), (12, "2.40"), (60, "4.00") })
        {
            string o = new Game().Set("Player_level", level).Run("seed 1", "click MainUI/btn_game", "wait 1", "objects");
            Assert.Contains($"Scene1(Clone) tag=Untagged pos=(0.00, 0.00, 0.00) scale=({scale}, {scale}, {scale})", o);
        }
    }

    [Collection("engine")]
    public class InProcess
    {
        /// <summary>
        /// Sets the prefs path only when it is unset, so an outside value wins; the Guid keeps each
        /// process on its own temp file.
        /// </summary>
        static InProcess()
        {
            if (Environment.GetEnvironmentVariable("TUOLUO_PREFS") == null)
            {
                Environment.SetEnvironmentVariable("TUOLUO_PREFS", Path.Combine(Path.GetTempPath(), "tuoluo-inprocess-" + Guid.NewGuid().ToString("N") + ".json"));
            }
        }

        [Fact]
        public void InitDataLoadsTheTables()
        {
            InitData.OnInitData();
            Assert.Equal(new[] { 0, 500, 1000, 2000, 3000, 5000, 8000, 12000, 16000, 20000 },
                Enumerable.Range(1, 10).Select(id => InitData.cfg_tuoluobase_list[id].Gold));
            Assert.Equal("白金陀螺", InitData.cfg_tuoluobase_list[7].Name);
            Assert.Equal(2, InitData.cfg_scenebase_list.Count);
            Assert.NotEmpty(InitData.cfg_nameBase_list);
        }

        [Fact]
        public void MoneyChangesAddSignedDeltas()
        {
            // Baselines are read first because prefs may already hold amounts; with gold 1000,
            // +300 gives 1300 and -500 then gives 800.
            int gold = MoneyDataChange.OnGetTotalGold(), reward = MoneyDataChange.OnGetTotalReward();
            Assert.Equal(gold + 300, MoneyDataChange.OnGoldChange(300));
            Assert.Equal(gold - 200, MoneyDataChange.OnGoldChange(-500));
            Assert.Equal(gold - 200, MoneyDataChange.OnGetTotalGold());
            Assert.Equal(reward + 3, MoneyDataChange.OnRewardChange(3));
            Assert.Equal(reward + 3, MoneyDataChange.OnGetTotalReward());
        }
    }
}
