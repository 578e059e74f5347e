/*
 * Checks the hero selector, the list a quest or a building opens to pick a hero from. A shared
 * setup hires both tavern heroes, accepts the first tavern quest and seeds PlayerData.Rand. The
 * tests then pick the first row for a quest, the mines, the forest and the dojo, and check that a
 * busy hero is left off later lists.
 */
using UnityEngine;
using Xunit;

public class HeroSelectorTests
{
    /// <summary>
    /// The first row of the open selector's hero list.
    /// </summary>
    const string Row = "QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone)";

    // A new game with both tavern heroes hired and the first tavern quest accepted; chance made repeatable.
    static QuestScript HireTwoAndAcceptAQuest()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.Hire(2);
        Game.AcceptQuest(1);
        // A fixed seed makes chance during the quest repeat from run to run.
        PlayerData.Rand = new System.Random(1);
        return Game.Find<QuestScript>("QuestList/Grid/QuestPrefab(Clone)");
    }

    [Fact]
    public void TheSelectorSendsAHeroOnAQuestAndAnotherToTheMine()
    {
        QuestScript quest = HireTwoAndAcceptAQuest();
        HeroObject first = GuildHallScript.bedroom1Hero, second = GuildHallScript.bedroom2Hero;
        double gold = PlayerData.GoldPieces.toDouble();

        Game.Run("click QuestList/Grid/QuestPrefab(Clone) QuestScript.emptyQuestButtonClick");
        Assert.Contains("nameText: " + first.Name, Game.Run("text QuestHeroSelectorPrefab(Clone)"));
        Game.Run("click " + Row + " HeroSelectorScript.Click");
        Assert.Same(first, quest.heroObject);
        Assert.Null(GameObject.Find("QuestHeroSelectorPrefab(Clone)"));
        // Five minutes on the quest earn gold and give the hero experience.
        Game.Run("wait 300 1");
        Assert.True(PlayerData.GoldPieces.toDouble() > gold);
        Assert.True(first.Experience.toDouble() > 0);

        MineScript.Level = 1;
        Game.Run("click mineImage MineScript.AddHeroClick");
        string rows = Game.Run("text QuestHeroSelectorPrefab(Clone)");
        Assert.Contains("nameText: " + second.Name, rows);
        // The first hero is on the quest, so only the second is offered and the first row is
        // theirs.
        Assert.DoesNotContain(first.Name, rows);
        Game.Run("click " + Row + " HeroSelectorScript.Click");
        Assert.Same(second, MineScript.assignedHero);
        Assert.Equal("Location: Laboring at the Mines", second.location);
    }

    [Fact]
    public void SelectorOpensOnceAndItsDojoRowChargesTheTrainingGold()
    {
        HireTwoAndAcceptAQuest();
        HeroObject first = GuildHallScript.bedroom1Hero, second = GuildHallScript.bedroom2Hero;
        ForestScript.Level = 1;
        Game.Run("click forestImage ForestScript.AddHeroClick");
        Game.Run("click forestImage ForestScript.AddHeroClick");
        Game.Run("click QuestList/Grid/QuestPrefab(Clone) QuestScript.emptyQuestButtonClick");
        // Neither the forest's second click nor the quest's click opens another selector, so one
        // is found by tag, and picking a row assigns to the forest.
        Assert.Single(GameObject.FindGameObjectsWithTag("QuestHeroSelector"));
        Game.Run("click " + Row + " HeroSelectorScript.Click");
        Assert.Same(first, ForestScript.assignedHero);

        DojoScript.level = 1;
        Game.Run("click trainingGrounds DojoScript.AddHeroClick");
        Assert.Contains("Training Strength Costs 100.0k Gold.", Game.Run("text QuestHeroSelectorPrefab(Clone)"));
        // The dojo charges its 100k when the row is picked. With too little gold, nobody is
        // assigned.
        Game.Run("click " + Row + " HeroSelectorScript.Click");
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Null(DojoScript.assignedHero);
        PlayerData.GoldPieces = new IdleNumber(150000);
        // The first hero is in the forest, so the row now holds the second. 150000 less 100000
        // leaves 50000.
        Game.Run("click " + Row + " HeroSelectorScript.Click");
        Assert.Same(second, DojoScript.assignedHero);
        Assert.Equal(50000, PlayerData.GoldPieces.toDouble());
    }
}
