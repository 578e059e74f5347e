/*
 * Walks the tutorial from its first message to sending a hero on a quest, reading the open OK
 * dialog's text after each step. "no object" is what that read prints when no dialog is open. A
 * quest clicked before any hire is refused and leaves tutorialID at 6, and the last step leaves it
 * at 10.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static string Message()
    {
        return Game.Run("text MainGameCanvas/PopupOKDialog(Clone)");
    }

    [Fact]
    public void TheTutorialLeadsFromHiringToSendingAHero()
    {
        Game.Title();
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("click IntroCanvas/continueButton LoadOnClick.LoadScene 1");
        Game.Run("wait 2");
        // At two seconds no message is open yet; the welcome shows by four.
        Assert.Contains("no object", Message());
        Game.Run("wait 2");
        Assert.Contains("Welcome to Idle Combat: Pixels!", Message());

        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Contains("Pick and Hire your first hero", Message());
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Contains("no object", Message());

        // A quest before the first hero: the tutorial says so and stays where it is.
        Game.Run("click tavernImage/questPanel1/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        Assert.Contains("First, hire your first Hero!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Null(GameObject.Find("QuestPopupPrefab(Clone)"));
        Assert.Equal(6, PlayerData.tutorialID);

        Game.Hire(1);
        Assert.Contains("Nice choice!", Message());
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");

        Game.Run("click tavernImage/questPanel1/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        Assert.Contains("Now tap Accept!", Message());
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.ClickButton");
        Assert.Contains("Click on the Quest's add button", Message());
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");

        // Clicking the quest's empty slot opens the hero selector, and choosing the hero sends it,
        // ending the tutorial's steps.
        Game.Run("click QuestList/Grid/QuestPrefab(Clone) QuestScript.emptyQuestButtonClick");
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Assert.Contains("Now you have it!", Message());
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Contains("no object", Message());
        Assert.Equal(10, PlayerData.tutorialID);
    }
}
