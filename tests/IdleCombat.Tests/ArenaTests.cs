/*
 * Exercises arena challenges through Host command lines sent by Game.Run, whose text output is
 * searched with Contains. A hired hero is given prestige, the arena panel is opened, a challenge
 * is accepted and becomes a quest, and the hero is sent on it. One test checks that a win raises
 * ArenaScript.rank, yields a prize and then offers a new opponent. The other checks the refusals
 * for low prestige and for a second open challenge, and the gem payment asked for after a loss.
 */
using UnityEngine;
using Xunit;

public class ArenaTests
{
    /// <summary>
    /// Path of the first quest slot in the main quest list.
    /// </summary>
    const string Quest = "QuestList/Grid/QuestPrefab(Clone)";
    const string Challenge = "ArenaPrefab(Clone)/QuestList/Grid/ArenaQuestPrefab(Clone)";

    // A new game with the first tavern hero hired and the given prestige (which also multiplies the hero's stats); chance made repeatable.
    static HeroObject HireAHero(double prestige)
    {
        // Game.New starts a fresh game, so each test begins with no hero.
        Game.New();
        // Dismisses the opening popup before a hero is hired.
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.CloseMessages();
        PlayerData.Prestige = new IdleNumber(prestige);
        // Seeded after prestige is set, so fights come out the same on every run.
        PlayerData.Rand = new System.Random(1);
        return GuildHallScript.bedroom1Hero;
    }

    static void SendTheHero()
    {
        Game.Run("click " + Quest + " QuestScript.emptyQuestButtonClick");
        // Picks the first hero listed in the selector for the quest.
        Game.Run("click QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
    }

    [Fact]
    public void AWonArenaChallengeRaisesTheRankAndGivesItsPrize()
    {
        HireAHero(1e9);
        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        string panel = Game.Run("text MainGameCanvas/ArenaPrefab(Clone)");
        Assert.Contains("textName: Arena, Rank 1", panel);
        Assert.Contains("textDescription: Prestige: 1.9m", panel);
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        // Accepting the challenge closes the arena panel.
        Assert.Null(GameObject.Find("ArenaPrefab(Clone)"));
        Assert.Contains("questName: Arena: Big Chunk", Game.Run("text QuestList"));

        SendTheHero();
        // Polls one second at a time for up to ten seconds, so the test does not depend on the
        // exact length of the fight.
        for (int second = 0; second < 10 && ArenaScript.rank == 0; second++) Game.Run("wait 1");
        Assert.Equal(1, ArenaScript.rank);
        Assert.Contains("Arena Challenge Defeated!!!", Game.Run("text MainGameCanvas"));
        Assert.Contains("arenaLevelButton/Text: 2", Game.Run("text ArenaBackground"));

        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        Assert.Contains("textName: Arena, Rank 2", Game.Run("text MainGameCanvas/ArenaPrefab(Clone)"));
        // The prize chest is collected before the next challenge, which names a different
        // opponent.
        Assert.Contains("textItemName: Golden Artifact", Game.Run("text MainGameCanvas/TreasureChestPopupPrefab(Clone)"));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        Assert.Contains("questName: Arena: Merlin", Game.Run("text QuestList"));
    }

    [Fact]
    public void ArenaChallengesNeedPrestigeComeOneAtATimeAndWaitAnHourOrGemsAfterALoss()
    {
        HireAHero(0);
        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        // With zero prestige the challenge is refused and no quest appears.
        Assert.Contains("Your Guild must acquire more Prestige!", Game.Run("text MainGameCanvas"));
        Assert.Null(GameObject.Find(Quest));
        Game.Run("click ArenaPrefab(Clone) DestroyMe.FinishMeOff");

        PlayerData.Prestige = new IdleNumber(2e6);
        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        // A second accept is refused while the first challenge is still in the quest list.
        Assert.Contains("You've already undertaken an arena challenge!", Game.Run("text MainGameCanvas"));
        Game.Run("click ArenaPrefab(Clone) DestroyMe.FinishMeOff");

        SendTheHero();
        // Up to sixty one-second frames, until the quest leaves its slot.
        for (int second = 0; second < 60 && GameObject.Find(Quest) != null; second++) Game.Run("wait 1 1");
        Assert.Contains("Arena Challenge Failed!!", Game.Run("text MainGameCanvas"));
        Assert.Equal(0, ArenaScript.rank);
        Game.Run("click ArenaBackground ArenaScript._clickPanel");
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        Assert.Contains("Challenge again, instantly, for 5 gems?", Game.Run("text MainGameCanvas/GemUsePrefab(Clone)"));
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        // Paying for the instant retry leaves 5 gems.
        Assert.Equal(5, PlayerData.Gems.toDouble());
        Game.Run("click " + Challenge + " ArenaQuestScript.ClickChallenge");
        Assert.Contains("questName: Arena: Big Chunk", Game.Run("text QuestList"));

        // Its popup names it an arena battle, whatever boss level it carries.
        Game.Find<QuestScript>(Quest).bossLevel = 0;
        Game.Run("click " + Quest + " QuestScript.QuestClick");
        Assert.Contains("textQuestTypeAndLevel: ~ Arena Battle ~", Game.Run("text QuestPopupPrefab(Clone)"));
    }
}
