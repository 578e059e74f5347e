/*
 * Exercises tavern boss quests through Host command lines. Once prestige is enough, the tavern
 * upgrade popup offers a boss quest, the hired hero fights the boss, and a win unlocks a reward
 * and then a gold-paid tavern upgrade. The other tests cover refusal for too little prestige, no
 * free quest slot or too little gold, retaking an abandoned boss quest, and the prestige cost
 * shown by the second tavern. Static fields such as TavernScript.BossLevelBeaten are read and
 * written directly to check or skip steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    /// <summary>
    /// First slot of the first tavern's quest list.
    /// </summary>
    const string Quest = "QuestList/Grid/QuestPrefab(Clone)";
    const string Popup = "TavernUpgradePopupPrefab(Clone)";

    // A new game with the first tavern hero hired, no quest taken; chance made repeatable.
    static void HireAHero()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.CloseMessages();
        // Fixed seed so quest and fight outcomes repeat.
        PlayerData.Rand = new System.Random(1);
    }

    [Fact]
    public void ABeatenBossLetsTheTavernGiveItsRewardAndUpgrade()
    {
        HireAHero();
        PlayerData.Prestige = new IdleNumber(100000);
        // The trailing 1 is passed as the handler's argument and picks the first tavern; the
        // second tavern uses 2 on tavernImage2.
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        Game.Run("click " + Popup + " TavernUpgradeScript.acceptQuestClick");
        Assert.Contains("You've undertaken a Boss Quest!", Game.Run("text MainGameCanvas/PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Contains("questName: Boss: Ursa Major", Game.Run("text QuestList"));

        Game.Run("click " + Quest + " QuestScript.emptyQuestButtonClick");
        Game.Run("click QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        // Sixty one-second frames bring the quest to its boss stage, which shows the
        // challengeBossButton.
        Game.Run("wait 60 1");
        Assert.Contains("questDescription: Battling Ursa Major!", Game.Run("text " + Quest));
        Assert.NotNull(GameObject.Find(Quest + "/challengeBossButton"));
        Assert.Equal(0, TavernScript.BossLevelBeaten);

        Game.Run("click " + Quest + " QuestScript.StartBossFight");
        // After StartBossFight, polls one second at a time for up to ten seconds until the beaten
        // level changes.
        for (int second = 0; second < 10 && TavernScript.BossLevelBeaten == 0; second++) Game.Run("wait 1 1");
        Assert.Equal(1, TavernScript.BossLevelBeaten);
        Assert.Contains("Boss Defeated!!!", Game.Run("text MainGameCanvas"));
        // A won boss quest leaves its quest slot.
        Assert.Null(GameObject.Find(Quest));

        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        // Once the boss is beaten, the upgrade button offers the reward before any upgrade.
        Assert.Contains("upgradeButton/Text: Collect Reward!", Game.Run("text MainGameCanvas/" + Popup));
        Game.Run("click " + Popup + " TavernUpgradeScript.UpgradeClick");
        Assert.Contains("textItemName: Gold Charm", Game.Run("text MainGameCanvas/TreasureChestPopupPrefab(Clone)"));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");

        PlayerData.GoldPieces = new IdleNumber(1000);
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        Game.Run("click " + Popup + " TavernUpgradeScript.UpgradeClick");
        Assert.Contains("Start Tavern construction for 200 Gold?", Game.Run("text MainGameCanvas/YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // 1000 gold less the 200 construction cost leaves 800.
        Assert.Equal(800, PlayerData.GoldPieces.toDouble());
        // Ten 60-second frames and then a final 1-second frame, a total of 601 seconds.
        Game.Run("wait 601 60");
        Assert.Equal(2, PlayerData.TavernLevel);
        Assert.Contains("Tavern Upgraded!", Game.Run("text MainGameCanvas/PopupOKDialog(Clone)"));
    }

    [Fact]
    public void ABossQuestNeedsPrestigeAndAFreeSlotAndTheUpgradeNeedsGold()
    {
        HireAHero();
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        // With no prestige the cost of 35 is shown but the accept button is absent.
        Assert.Contains("textPrestigeCost: 35", Game.Run("text MainGameCanvas/" + Popup));
        Assert.Null(GameObject.Find(Popup + "/acceptQuestButton"));
        Game.Run("click " + Popup + " TavernUpgradeScript.CloseClick");

        PlayerData.Prestige = new IdleNumber(35);
        // Filling every quest slot makes the accept fail even though 35 prestige now shows the
        // button.
        PlayerData.NumberOfQuests = PlayerData.MaxQuests;
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        Assert.NotNull(GameObject.Find(Popup + "/acceptQuestButton"));
        Game.Run("click " + Popup + " TavernUpgradeScript.acceptQuestClick");
        Assert.Contains("You have no available quests slots.", Game.Run("text MainGameCanvas"));
        Assert.Null(GameObject.Find(Quest));
        Game.Run("click " + Popup + " TavernUpgradeScript.CloseClick");

        // Setting these statics directly skips the fight and the reward to reach the gold check.
        TavernScript.BossLevelBeaten = 1;
        TavernUpgradeScript.rewardReceived = true;
        // One gold below the 200 cost, so the tavern stays at level 1.
        PlayerData.GoldPieces = new IdleNumber(199);
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        Game.Run("click " + Popup + " TavernUpgradeScript.UpgradeClick");
        Assert.Contains("You need to earn some more gold, first!", Game.Run("text MainGameCanvas"));
        Assert.Equal(1, PlayerData.TavernLevel);
    }

    [Fact]
    public void AnAbandonedBossQuestCanBeTakenAgain()
    {
        HireAHero();
        PlayerData.Prestige = new IdleNumber(35);
        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        Game.Run("click " + Popup + " TavernUpgradeScript.acceptQuestClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click " + Quest + " QuestScript.QuestClick");
        // ClickButton on the quest popup abandons the quest and frees its slot.
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.ClickButton");
        Assert.Null(GameObject.Find(Quest));

        Game.Run("click tavernImage TavernScript.tavernLevelButtonClick 1");
        // The accept button is offered again after the abandoned quest is gone.
        Assert.NotNull(GameObject.Find(Popup + "/acceptQuestButton"));
        Game.Run("click " + Popup + " TavernUpgradeScript.acceptQuestClick");
        Assert.Contains("questName: Boss: Ursa Major", Game.Run("text QuestList"));
    }

    [Fact]
    public void TheSecondTavernShowsThePrestigeItsBossQuestNeeds()
    {
        HireAHero();
        // Setting the second tavern to level 1 makes its image and popup available.
        PlayerData.tavern2Level = 1;
        PlayerData.Prestige = new IdleNumber(80);
        // The expected text is computed with the same prestigeCost and StringVersionC formatting
        // as the popup, so the test does not hard-code the cost.
        string cost = TavernUpgradeScript.prestigeCost(0, 2).StringVersionC();
        Game.Run("click tavernImage2 TavernScript.tavernLevelButtonClick 2");
        Assert.Contains("textPrestigeCost: " + cost, Game.Run("text MainGameCanvas/TavernUpgradePopupPrefab2(Clone)"));
        // Unlike the first tavern, the button here exists but is disabled when prestige is short.
        Assert.False(Game.Find<Button>("TavernUpgradePopupPrefab2(Clone)/acceptQuestButton").enabled);
        Game.Run("click TavernUpgradePopupPrefab2(Clone) TavernUpgradeScript.CloseClick");

        PlayerData.Prestige = TavernUpgradeScript.prestigeCost(0, 2);
        Game.Run("click tavernImage2 TavernScript.tavernLevelButtonClick 2");
        Assert.True(Game.Find<Button>("TavernUpgradePopupPrefab2(Clone)/acceptQuestButton").enabled);
        Game.Run("click TavernUpgradePopupPrefab2(Clone) TavernUpgradeScript.acceptQuestClick");
        // The boss quest goes to the second town's list, QuestList2.
        QuestScript boss = Game.Find<QuestScript>("QuestList2/Grid/QuestPrefab(Clone)");
        Assert.True(boss.town2Quest);
        Assert.Equal(1, boss.bossLevel);
    }
}
