/*
 * Checks the title screen: start leads through the intro into a fresh game with 200 gold, 0
 * prestige, 10 gems and both tavern heroes and quests. Escape on the title sets
 * Engine.QuitRequested.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheTitleStartsANewGameThroughTheIntro()
    {
        Game.Title();
        Assert.Contains("TitleCanvas/textVersion: " + Application.version, Game.Run("text TitleCanvas"));
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Assert.NotNull(GameObject.Find("IntroCanvas/continueButton"));
        Game.Run("click IntroCanvas/continueButton LoadOnClick.LoadScene 1");
        // Waits four seconds, as Game.New does, before the HUD and tavern slots are read.
        Game.Run("wait 4");
        string hud = Game.Run("text MainGameCanvas");
        Assert.Contains("MainGameCanvas/GoldPanel/textGold: 200", hud);
        Assert.Contains("MainGameCanvas/PrestigePanel/textPrestige: 0", hud);
        Assert.Contains("MainGameCanvas/GemsPanel/textGems: 10", hud);
        Assert.NotNull(TavernScript.tavern1Hero);
        Assert.NotNull(TavernScript.tavern2Hero);
        Assert.NotNull(TavernScript.tavern1Quest);
        Assert.NotNull(TavernScript.tavern2Quest);
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Game.Title();
        Game.Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }
}
