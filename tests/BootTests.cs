/// <summary>
/// Checks a first boot: the splash ad and the Battle scene load, the menu shows the default name,
/// the 0s0b record and the saved gold, and the first-run screen closes on its button and is gone in
/// a later session.
/// </summary>
public class BootTests
{
    [Fact]
    public void BootShowsTheMainMenuAndTheFirstRunScreenOnce()
    {
        Game game = new Game().Set("Player_total_gold", 120);
        string first = game.Run("ui", "click MainUI/Startui/btn_fire", "ui");
        Assert.Contains("FancyMob: shows the splash ad", first);
        Assert.Contains("host: scene Battle", first);
        string menu = Game.After(first, "ui");
        Assert.Contains("MainUI/txt_name text=输入名字", menu);
        Assert.Contains("MainUI/txt_level text=0s0b", menu);
        Assert.Contains("MainUI/txt_gold text=120", menu);
        Assert.Contains("MainUI/Startui/btn_fire", menu);
        Assert.DoesNotContain("Startui", Game.After(first, "ui", 1));
        Assert.DoesNotContain("Startui", Game.After(game.Run("ui"), "ui"));
    }
}
