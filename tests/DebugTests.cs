/*
 * Covers the debug keys, the tester panels and the test-scene buttons through the host process,
 * then single components inside the test process. Host tests read results from the printed output
 * or, through F, from the prefs file. InProcess builds objects directly, advances the shared
 * engine loop with PlayerLoop.RunFrame and delivers contacts with PlayerLoop.DeliverCollision.
 */
using System.Text.Json;
using UnityEngine;

public class DebugTests
{
    /// <summary>
    /// Counts occurrences of part, since n occurrences split the text into n + 1 pieces.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// Reads a saved value from the floats or ints section of the prefs JSON; GetSingle also
    /// accepts the int values.
    /// </summary>
    static float F(Game g, string kind, string key) =>
        JsonDocument.Parse(File.ReadAllText(g.Prefs)).RootElement.GetProperty(kind).GetProperty(key).GetSingle();

    /// <summary>
    /// Seed 2's S key opens the skill offer, G adds 5000 gold, A redraws a shop list that reaches
    /// entry 9, and P places shengji_li at (0, 1, 0) in battle. K disposes the UI, so the menu is
    /// gone and a later click on its button finds no visible object.
    /// </summary>
    [Fact]
    public void DebugKeysAddGoldOfferSkillRefreshShopPlayEffectAndDisposeTheUi()
    {
        // seed 1: the S key's 40% roll fails; seed 2: it offers the recoil skill (最小后坐力).
        string o = new Game().Run("seed 1", "key S", "ui", "seed 2", "key S", "key G", "ui",
            "click MainUI/teshu_ui/btn_not", "click MainUI/btn_select", "ui", "key A", "ui", "click SelectUI/btn_back",
            "click MainUI/btn_game", "wait 4.5", "objects", "key P", "objects", "key K", "ui", "click MainUI/btn_game");
        Assert.DoesNotContain("teshu_ui", Game.After(o, "ui"));
        Assert.Contains("MainUI/teshu_ui/decs text=最小后坐力", Game.After(o, "ui", 1));
        Assert.Contains("MainUI/txt_gold text=5000", Game.After(o, "ui", 1));
        // A's refresh redraws the same list: every shop change already refreshes it.
        string shop = Game.After(o, "ui", 2);
        Assert.Contains("SelectUI/list_shop/9/icon", shop);
        Assert.Equal(shop, Game.After(o, "ui", 3));
        Assert.DoesNotContain("shengji_li", Game.After(o, "objects"));
        Assert.Contains("shengji_li(Clone) tag=Untagged pos=(0.00, 1.00, 0.00)", Game.After(o, "objects", 1));
        Assert.DoesNotContain("MainUI", Game.After(o, "ui", 4));
        Assert.Contains("error: no visible UI object MainUI/btn_game", Game.After(o, "click MainUI/btn_game", 1));
        // The host prints exceptions as Error: followed by the type, as the FormatException check
        // below shows, so none was raised here.
        Assert.DoesNotContain("Error", o);
    }

    /// <summary>
    /// Both panels open together, and closing one leaves one. On TestApply, d steps player_enemy_li
    /// and p steps enemy_player_li by 0.01: 3.12 + 0.01 + 0.01 − 0.01 = 3.13 and 2.6 − 0.01 = 2.59.
    /// On TestApplyScenePlayer, d raises enemy_number by 1, to 2.
    /// </summary>
    [Fact]
    public void TesterPanelsOpenStepApplyResetAndClose()
    {
        const string A = "press TestApply/", S = "press TestApplyScenePlayer/";
        Game g = new Game();
        string o = g.Run(A + "btn_peizhi", S + "btn_peizhi", "objects",
            A + "peizhi_UI/btn_d_add", A + "peizhi_UI/btn_d_add", A + "peizhi_UI/btn_d_jian", A + "peizhi_UI/btn_p_jian",
            S + "peizhi_UI/btn_d_add", S + "peizhi_UI/btn_p_jian", S + "peizhi_UI/btn_p_add", S + "peizhi_UI/btn_close", "objects");
        Assert.Equal(2, Count(Game.After(o, "objects"), "peizhi_UI "));
        Assert.Equal(1, Count(Game.After(o, "objects", 1), "peizhi_UI "));
        // Boot sets the top's forces 3.12 / 2.6; scene_size 2 - 0.1 is held at 2, then + 0.1.
        Assert.Equal(new[] { 3.13f, 2.59f, 2f, 2.1f }, new[] {
            F(g, "floats", "player_enemy_li"), F(g, "floats", "enemy_player_li"), F(g, "ints", "enemy_number"), F(g, "floats", "scene_size") },
            new Tolerance());

        // btn_apply saves the typed values and closes its panel, so no peizhi_UI is listed.
        o = g.Run(A + "btn_peizhi", "input TestApply/peizhi_UI/txt_diren 4.5", "input TestApply/peizhi_UI/txt_player 1.25", A + "peizhi_UI/btn_apply",
            S + "btn_peizhi", "input TestApplyScenePlayer/peizhi_UI/txt_diren 5", "input TestApplyScenePlayer/peizhi_UI/txt_player 3.5",
            S + "peizhi_UI/btn_apply", "objects");
        Assert.DoesNotContain("peizhi_UI", Game.After(o, "objects"));
        Assert.Equal(new[] { 4.5f, 1.25f, 5f, 3.5f }, new[] {
            F(g, "floats", "player_enemy_li"), F(g, "floats", "enemy_player_li"), F(g, "ints", "enemy_number"), F(g, "floats", "scene_size") });

        // Applying abc raises a FormatException that the host prints. The resets then restore 3.12
        // and 2.1 on TestApply (not the 2.6 that boot sets) and 1 and 2 on TestApplyScenePlayer.
        o = g.Run(A + "btn_peizhi", "input TestApply/peizhi_UI/txt_diren abc", A + "peizhi_UI/btn_apply", A + "peizhi_UI/btn_reset",
            S + "btn_peizhi", S + "peizhi_UI/btn_reset");
        Assert.Contains("Error: FormatException", Game.After(o, A + "peizhi_UI/btn_apply"));
        Assert.Equal(new[] { 3.12f, 2.1f, 1f, 2f }, new[] {
            F(g, "floats", "player_enemy_li"), F(g, "floats", "enemy_player_li"), F(g, "ints", "enemy_number"), F(g, "floats", "scene_size") });
    }

    /// <summary>
    /// Compares floats within 1e-4, since sums such as 3.12 + 0.01 are not exact in binary; the
    /// single hash value keeps equal-compared floats consistent.
    /// </summary>
    sealed class Tolerance : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-4;
        public int GetHashCode(float f) => 0;
    }

    /// <summary>
    /// Test/btn_open loads the AR scene, where ui prints nothing and no Main Camera is listed;
    /// Test/btn_battle reloads Battle, whose menu is back 0.1 s later.
    /// </summary>
    [Fact]
    public void TestButtonsSwitchToArAndReloadBattle()
    {
        string o = new Game().Run("press Test/btn_open", "ui", "objects", "press Test/btn_battle", "wait 0.1", "ui");
        Assert.Contains("host: scene AR", Game.After(o, "press Test/btn_open"));
        Assert.Equal("> ui\n", Game.After(o, "ui"));
        Assert.DoesNotContain("Main Camera", Game.After(o, "objects"));
        Assert.Contains("host: scene Battle", Game.After(o, "press Test/btn_battle"));
        Assert.Contains("MainUI/btn_game ", Game.After(o, "ui", 1));
    }

    /// <summary>
    /// These tests share one engine loop and object set in this process; the xUnit collection runs
    /// them one at a time, and each destroys the objects it creates.
    /// </summary>
    [Collection("engine")]
    public class InProcess
    {
        /// <summary>
        /// The tests here expect 30 frames to make one second of game time.
        /// </summary>
        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                PlayerLoop.RunFrame();
            }
        }

        static GameObject Body(string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.position = at;
            go.AddComponent<SphereCollider>();
            return go;
        }

        /// <summary>
        /// A 90° turn about y points local z along world x, so one second ends at x 1, z 0.
        /// </summary>
        [Fact]
        public void SpeedMoveGoesOneUnitASecondAlongLocalZ()
        {
            GameObject go = new GameObject("mover");
            go.transform.rotation = Quaternion.Euler(0, 90, 0);
            go.AddComponent<SpeedMove>();
            Frames(30);
            Vector3 p = go.transform.position;
            GameObject.Destroy(go);
            Assert.Equal(1f, p.x, 3);
            Assert.Equal(0f, p.z, 3);
        }

        /// <summary>
        /// The Ball contact leaves velocity at zero. The Cube at (2, 2, 0) gives a push of 20 along
        /// −x with no y part.
        /// </summary>
        [Fact]
        public void PlayerCollisionPushesHorizontallyAwayFromACubeOnly()
        {
            GameObject top = Body("top", Vector3.zero), ball = Body("Ball", new Vector3(2, 0, 0)), cube = Body("Cube", new Vector3(2, 2, 0));
            Rigidbody body = top.AddComponent<Rigidbody>();
            top.AddComponent<PlayerCollision>();
            PlayerLoop.DeliverCollision(top, ball);
            Vector3 still = body.velocity;
            PlayerLoop.DeliverCollision(top, cube);
            Vector3 v = body.velocity;
            GameObject.Destroy(top); GameObject.Destroy(ball); GameObject.Destroy(cube);
            Assert.Equal(0f, still.magnitude);
            Assert.Equal(new[] { -20f, 0f, 0f }, new[] { v.x, v.y, v.z }, new Tolerance());
        }

        [Fact]
        public void TestlookWalksAtThePlayerAndStepsBackTwoOnAContact()
        {
            // Removes Player-tagged objects left by other tests, so the looker finds this target.
            while (GameObject.FindGameObjectWithTag("Player") is GameObject old)
            {
                GameObject.Destroy(old);
            }
            GameObject player = Body("target", new Vector3(10, 0, 0)), go = Body("looker", Vector3.zero);
            player.tag = "Player";
            Testlook look = go.AddComponent<Testlook>();
            look.moveSpeed = 3;
            look.rotateSpeed = 30;
            // At moveSpeed 3, 30 frames walk the looker 3 units toward the target at x 10.
            Frames(30);
            Vector3 walked = go.transform.position;
            // Contact point (6.5, 0, 0): a 0.3 s tween back to (1, 0, 0), chasing paused until it ends (9 frames).
            PlayerLoop.DeliverCollision(go, player);
            Frames(1);
            bool paused = look.isCollision;
            Frames(8);
            Vector3 back = go.transform.position;
            bool resumed = !look.isCollision;
            GameObject.Destroy(player); GameObject.Destroy(go);
            Assert.Equal(new[] { 3f, 0f, 0f }, new[] { walked.x, walked.y, walked.z }, new Tolerance());
            Assert.True(paused && resumed);
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { back.x, back.y, back.z }, new Tolerance());
        }

        /// <summary>
        /// The first frame disables the animator and leaves x at 0; each later frame adds 20°, so
        /// two more give 40.
        /// </summary>
        [Fact]
        public void RotateVector3StopsTheAnimatorThenSpinsTwentyDegreesAFrame()
        {
            GameObject anim = new GameObject("anim"), go = new GameObject("spinner");
            Animator animator = anim.AddComponent<Animator>();
            go.AddComponent<RotateVector3>().animator = anim;
            Frames(1);
            bool stopped = !animator.enabled;
            float first = go.transform.localEulerAngles.x;
            Frames(2);
            float x = go.transform.localEulerAngles.x;
            GameObject.Destroy(anim); GameObject.Destroy(go);
            Assert.True(stopped);
            Assert.Equal(0f, first, 3);
            Assert.Equal(40f, x, 3);
        }

        /// <summary>
        /// ContainsKey never adds. Reading the indexer with a new first key stores an empty inner
        /// dictionary, so after d["a"][1] and d["b"] the count is 2.
        /// </summary>
        [Fact]
        public void MultiKeyDictionaryIndexerAddsAnEmptyEntryButContainsKeyNeverAdds()
        {
            MultiKeyDictionary<string, int, string> d = new MultiKeyDictionary<string, int, string>();
            Assert.False(d.ContainsKey("a", 1));
            Assert.Empty(d);
            d["a"][1] = "x";
            Assert.True(d.ContainsKey("a", 1));
            Assert.False(d.ContainsKey("a", 2));
            Assert.Empty(d["b"]);
            Assert.Equal(2, d.Count);
        }
    }
}
