/*
 * Checks how popups and dialogs open and close. It covers help text in an OK popup, a short
 * message that closes by itself, and a yes/no dialog whose No changes nothing. It also checks that
 * closers reset the flags that block the next popup, and that a second yes/no dialog replaces the
 * first.
 */
using UnityEngine;
using Xunit;

public class DialogTests
{
    [Fact]
    public void HelpMessagesAndAYesNoDialogOpenAndClose()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click buildersImage BuildersScript.ClickHelp");
        Assert.Contains("Upgrade the Builders' Hut to increase the number of construction projects", Game.Run("text PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Null(GameObject.Find("PopupOKDialog(Clone)"));

        // A new game has too little gold for a statue, so a short message appears instead of a
        // dialog.
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Assert.Contains("You do not have enough gold!", Game.Run("text PopupMessage(Clone)"));
        // One second of waiting is enough for the message to close by itself.
        Game.Run("wait 1");
        Assert.Null(GameObject.Find("PopupMessage(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(60000);
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickNo");
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));
        // No leaves the 60000 gold untouched and starts no construction.
        Assert.Equal(60000d, PlayerData.GoldPieces.toDouble());
        Assert.False(Game.Find<StatueScript>("statueImage1").UnderConstruction);
    }

    [Fact]
    public void TheClosersLetTheNextPopupOpen()
    {
        Game.New();
        Game.Run("click buildersImage BuildersScript.ClickLevelButton");
        Assert.Contains("Builders, Level 1", Game.Run("text BuildersUpgradePrefab(Clone)"));
        Game.Run("click BuildersUpgradePrefab(Clone) DestroyMe.FinishBuildersPopup");
        Assert.Null(GameObject.Find("BuildersUpgradePrefab(Clone)"));
        // The closer both destroys the popup and clears BuildersScript.PopupOpen.
        Assert.False(BuildersScript.PopupOpen);

        Game.Run("click tavernImage/heroPanel1/HeroPrefab(Clone) HeroObject.Click");
        Assert.Contains(TavernScript.tavern1Hero.Name, Game.Run("text HeroPopupPrefab(Clone)/textName"));
        Game.Run("click HeroPopupPrefab(Clone) DestroyMe.FinishPopupPanel");
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));
        // The second hero's popup opening here shows that the first popup's closer left nothing
        // blocking.
        Game.Run("click tavernImage/heroPanel2/HeroPrefab(Clone) HeroObject.Click");
        Assert.Contains(TavernScript.tavern2Hero.Name, Game.Run("text HeroPopupPrefab(Clone)/textName"));
    }

    [Fact]
    public void ASecondYesNoReplacesTheFirst()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(60000);
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Game.Run("click statueImage2 StatueScript.ClickBuild 1");
        // Only one YesNoDialog exists, counting inactive objects too, which FindObjectsOfTypeAll
        // also returns.
        Assert.Single(Resources.FindObjectsOfTypeAll<GameObject>(), o => o.name == "YesNoDialog(Clone)");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // Yes acts on the statue of the latest dialog: statue 2 starts building and statue 1 does
        // not.
        Assert.True(Game.Find<StatueScript>("statueImage2").UnderConstruction);
        Assert.False(Game.Find<StatueScript>("statueImage1").UnderConstruction);
    }
}
