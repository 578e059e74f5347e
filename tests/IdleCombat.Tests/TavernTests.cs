/*
 * Checks the tavern's renewals. On their own, quests renew after ten minutes and heroes after
 * fifteen. Paying 5 gems renews heroes or quests at once, and short gems lead to the gem store.
 * Accepting a tavern quest moves it to the quest list, a full list refuses it with a message, and
 * only one quest popup opens at a time.
 */
using UnityEngine;
using Xunit;

public class TavernTests
{
    [Fact]
    public void TheTavernRenewsQuestsAfterTenMinutesAndHeroesAfterFifteen()
    {
        Game.New();
        HeroObject hero = TavernScript.tavern1Hero;
        QuestScript quest = TavernScript.tavern1Quest;

        // After ten minutes and one more second the quest is a new object, while the hero is still
        // the same one.
        Game.Run("wait 600 60");
        Game.Run("wait 1");
        Assert.NotNull(TavernScript.tavern1Quest);
        Assert.NotSame(quest, TavernScript.tavern1Quest);
        Assert.Same(hero, TavernScript.tavern1Hero);

        Game.Run("wait 300 60");
        Game.Run("wait 1");
        Assert.NotNull(TavernScript.tavern1Hero);
        // Assert.True(hero == null) rather than Assert.Null: Unity's overloaded == makes a
        // destroyed object compare equal to null, while the reference itself is not null.
        Assert.True(hero == null);
        // The new hero timer shows 14m, fifteen minutes less the seconds already run.
        Assert.Contains("tavernImage/heroRefresh/txtHeroRefresh: New: 14m", Game.Run("text tavernImage"));
    }

    [Fact]
    public void FiveGemsRenewTheTavernNow()
    {
        Game.New();
        HeroObject hero = TavernScript.tavern1Hero;
        QuestScript quest = TavernScript.tavern1Quest;

        // The tutorial's message is open: the button waits until it is closed.
        Game.Run("click tavernImage/heroRefresh GemScript.ClickObjectButton HeroRefresh");
        Assert.Null(GameObject.Find("GemUsePrefab(Clone)"));
        // Two OK clicks close the welcome message and the tutorial message that follows it.
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");

        Game.Run("click tavernImage/heroRefresh GemScript.ClickObjectButton HeroRefresh");
        string ask = Game.Run("text GemUsePrefab(Clone)");
        Assert.Contains("GemUsePrefab(Clone)/messageText: Refresh the Tavern Heroes now?", ask);
        Assert.Contains("GemUsePrefab(Clone)/getGemsButton/Text: 5 Gems", ask);
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Game.Run("wait 1");
        // 10 gems less 5 leaves 5; only the heroes renew, and the quest stays the same object.
        Assert.Equal(5, PlayerData.Gems.toDouble());
        Assert.True(hero == null);
        Assert.NotNull(TavernScript.tavern1Hero);
        Assert.Same(quest, TavernScript.tavern1Quest);

        Game.Run("click tavernImage/questRefresh GemScript.ClickObjectButton QuestRefresh");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Game.Run("wait 1");
        // The quest renewal costs another 5 and leaves 0.
        Assert.Equal(0, PlayerData.Gems.toDouble());
        Assert.NotNull(TavernScript.tavern1Quest);
        Assert.NotSame(quest, TavernScript.tavern1Quest);

        hero = TavernScript.tavern1Hero;
        Game.Run("click tavernImage/heroRefresh GemScript.ClickObjectButton HeroRefresh");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        // With 0 gems the use is refused with a message. A second later the gem store is open and
        // the gem dialog is gone, with the hero and gems unchanged.
        Assert.Contains("You don't have enough gems!", Game.Run("text MainGameCanvas"));
        Game.Run("wait 1");
        Assert.NotNull(GameObject.Find("GemStorePrefab(Clone)"));
        Assert.Null(GameObject.Find("GemUsePrefab(Clone)"));
        Assert.Same(hero, TavernScript.tavern1Hero);
        Assert.Equal(0, PlayerData.Gems.toDouble());
    }

    [Fact]
    public void AcceptingATavernQuestAddsItToTheQuestList()
    {
        Game.New();
        // tutorialID 10 is where the tutorial test ends, so no tutorial step is pending for these
        // clicks.
        PlayerData.tutorialID = 10;
        QuestScript quest = TavernScript.tavern1Quest, other = TavernScript.tavern2Quest;

        Game.Run("click tavernImage/questPanel1/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        Assert.Contains("QuestPopupPrefab(Clone)/textQuestName: " + quest.QuestName, Game.Run("text QuestPopupPrefab(Clone)"));
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.ClickButton");

        Assert.Null(TavernScript.tavern1Quest);
        // An accepted quest leaves its tavern slot: tavernIndex becomes -1 and the quest is
        // reparented under QuestList/Grid.
        Assert.Equal(-1, quest.tavernIndex);
        Assert.Same(quest.transform.parent, GameObject.Find("QuestList").transform.Find("Grid"));
        Assert.Contains("QuestList/Grid/QuestPrefab(Clone)/questName: " + quest.QuestName, Game.Run("text QuestList"));
        // A new game's list shows 1 of 5 quest slots used.
        Assert.Contains("questCount/textQuestCount: Quests: 1 / 5", Game.Run("text questCount"));
        Assert.Null(GameObject.Find("QuestPopupPrefab(Clone)"));
        Assert.Null(GameObject.Find("tavernImage/questPanel1/TavernQuestPrefab(Clone)"));

        Game.Run("click tavernImage/questPanel2/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        // Closing instead of accepting leaves the second quest in the tavern, clears PopupOpen and
        // keeps the count at 1.
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.CloseButtonClick");
        Assert.Null(GameObject.Find("QuestPopupPrefab(Clone)"));
        Assert.False(QuestPopupScript.PopupOpen);
        Assert.Same(other, TavernScript.tavern2Quest);
        Assert.Equal(1, PlayerData.NumberOfQuests);
    }

    [Fact]
    public void AFullQuestListTakesNoMoreAndOnlyOneQuestPopupOpens()
    {
        Game.New();
        PlayerData.tutorialID = 10;
        // Every quest slot is filled up front, so accepting must fail.
        PlayerData.NumberOfQuests = PlayerData.MaxQuests;
        QuestScript quest = TavernScript.tavern1Quest;

        Game.Run("click tavernImage/questPanel1/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        Game.Run("click tavernImage/questPanel2/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        // The second QuestClick opens no second popup while the first is open.
        Assert.Single(GameObject.Find("MainGameCanvas").transform.GetComponentsInChildren<QuestPopupScript>());
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.ClickButton");

        Assert.Contains("MainGameCanvas/PopupMessage(Clone): No quest slots are available.", Game.Run("text MainGameCanvas"));
        Assert.Same(quest, TavernScript.tavern1Quest);
        Assert.Equal(PlayerData.MaxQuests, PlayerData.NumberOfQuests);
        // After the refusal the quest stays in the tavern and its popup stays open.
        Assert.NotNull(GameObject.Find("QuestPopupPrefab(Clone)"));
    }
}
