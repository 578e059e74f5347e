/*
 * Checks town building and travel. It covers gem-bought tavern slots three and four, and the
 * second tavern with its town and the arena. It also covers guildhall rooms bought with gold.
 * NewGame and Hire close tutorial messages after each step, and NewGame seeds PlayerData.Rand so
 * random picks repeat. Some tests set PlayerData fields, then press Escape and start again from
 * the title before using them.
 */
using UnityEngine;
using Xunit;

public class TownTests
{
    // A new game with its tutorial dialogs closed; chance made repeatable.
    static void NewGame()
    {
        Game.New();
        Game.CloseMessages();
        PlayerData.Rand = new System.Random(1);
    }

    /// <summary>
    /// Unlike Game.Hire, this takes the panel's name and closes any message the hire opens.
    /// </summary>
    static void Hire(string panel)
    {
        Game.Run("click tavernImage/" + panel + "/HeroPrefab(Clone) HeroObject.Click");
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");
        Game.CloseMessages();
    }

    [Fact]
    public void TavernSlotsThreeAndFourBringTwoMoreHeroesAndQuests()
    {
        NewGame();
        // 100 gems pay for both slots at 50 each, leaving 0.
        PlayerData.Gems = new IdleNumber(100);
        Game.Run("click tavernImage/buttonQuestUnlock TavernScript.ClickQuestSlotButton");
        Game.Run("click tavernImage/buttonHeroUnlock TavernScript.ClickHeroSlotButton");
        Assert.Equal(0, PlayerData.Gems.toDouble());
        // A bought hero slot removes its unlock button.
        Assert.Null(GameObject.Find("tavernImage/buttonHeroUnlock"));
        // Both new hero panels are filled by the end of this wait.
        Game.Run("wait 900 10");
        string tavern = Game.Run("text tavernImage");
        Assert.Contains("heroPanel3/HeroPrefab(Clone)/textHeroLevel", tavern);
        Assert.Contains("heroPanel4/HeroPrefab(Clone)/textHeroLevel", tavern);
        // A third or fourth quest that repeats an earlier one's name is taken down again.
        Assert.True(tavern.Contains("questPanel3/TavernQuestPrefab(Clone)") || tavern.Contains("questPanel4/TavernQuestPrefab(Clone)"));
        Assert.NotNull(TavernScript.tavern3Hero);
        Assert.NotNull(TavernScript.tavern4Hero);
    }

    [Fact]
    public void ASlotNeedsFiftyGems()
    {
        NewGame();
        // One gem short of 50: both buttons refuse, neither slot unlocks and no gem is taken.
        PlayerData.Gems = new IdleNumber(49);
        Game.Run("click tavernImage/buttonQuestUnlock TavernScript.ClickQuestSlotButton");
        Assert.Contains("You do not have enough gems!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Game.Run("click tavernImage/buttonHeroUnlock TavernScript.ClickHeroSlotButton");
        Assert.False(TavernScript.Quest3Unlocked);
        Assert.False(TavernScript.Hero3Unlocked);
        Assert.Equal(49, PlayerData.Gems.toDouble());
    }

    [Fact]
    public void TheSecondTavernIsBuiltAndItsTownOpens()
    {
        NewGame();
        // TavernLevel 5 and 150m gold are set, then the game is left and started again before
        // building.
        PlayerData.TavernLevel = 5;
        PlayerData.GoldPieces = new IdleNumber(150000000d);
        Game.Run("key Escape");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 4");

        Game.Run("click tavernImage2 TavernScript.ClickBuild 2");
        Assert.Contains("Start Tavern construction for 100.0m Gold?", Game.Run("text MainGameCanvas/YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // 150m less the 100.0m build leaves 50m.
        Assert.Equal(50000000d, PlayerData.GoldPieces.toDouble());
        Game.Run("click tavernImage2 TavernScript.tavernLevelButtonClick 2");
        // While the tavern is under construction its level button opens no upgrade popup.
        Assert.Null(GameObject.Find("TavernUpgradePopupPrefab2(Clone)"));

        // After a day and a second, 86401 seconds, the second tavern is at level 1.
        Game.Run("wait 86401 600");
        Assert.Equal(1, PlayerData.tavern2Level);
        Assert.Contains("tavernLevelButton2/Text: 1", Game.Run("text tavernLevelButton2"));
        Game.Run("click tavernImage2 TavernScript.tavernLevelButtonClick 2");
        Assert.Contains("textTavernLevel: Tavern, Level 1", Game.Run("text MainGameCanvas/TavernUpgradePopupPrefab2(Clone)"));
        Game.Run("click TavernUpgradePopupPrefab2(Clone) TavernUpgradeScript.CloseClick");

        // ToggleArena moves into the second town, where the quest limit reads 3, and after 16
        // seconds heroPanel21 has a hero.
        Game.Run("click MainGameCanvas PlayerData.ToggleArena");
        Assert.True(PlayerData.InTown2);
        Assert.Contains("Quests: 0 / 3", Game.Run("text questCount"));
        Game.Run("wait 16");
        Assert.Contains("Town/SkyBackground2/tavernImage2/heroPanel21/HeroPrefab(Clone)", Game.Run("text Town"));
        Game.Run("click MainGameCanvas PlayerData.ToggleArena");
        Assert.False(PlayerData.InTown2);
        // Back in the first town the limit reads 7, where a new game shows 5.
        Assert.Contains("Quests: 0 / 7", Game.Run("text questCount"));
    }

    [Fact]
    public void TheSecondTavernNeedsItsGoldAndTheTownButtonReachesTheArenaAfterTheLastBoss()
    {
        NewGame();
        // One gold short of the 100.0m price: refused with a message and no dialog.
        PlayerData.GoldPieces = new IdleNumber(99999999d);
        Game.Run("click tavernImage2 TavernScript.ClickBuild 2");
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));

        // With BossLevelBeaten at 8 and a restart, two presses reach the arena and a third returns
        // to the first town.
        TavernScript.BossLevelBeaten = 8;
        Game.Run("key Escape");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 4");
        Game.Run("click MainGameCanvas PlayerData.ToggleArena");
        Game.Run("click MainGameCanvas PlayerData.ToggleArena");
        Assert.True(PlayerData.InArena);
        Assert.Equal("Town", GameObject.Find("ArenaBackground").transform.parent.name);
        Game.Run("click MainGameCanvas PlayerData.ToggleArena");
        Assert.False(PlayerData.InArena);
        Assert.False(PlayerData.InTown2);
        Assert.Equal("Town", GameObject.Find("SkyBackground").transform.parent.name);
    }

    [Fact]
    public void AGuildHallRoomIsBuiltAndTakesAThirdHero()
    {
        NewGame();
        // Before any hero is hired, the room button refuses with a message.
        Game.Run("click guildHallImage/guildHallBedroom3/buttonAddRoom GuildHallRoomScript.AddRoom 3");
        Assert.Contains("First, you should hire a hero!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Hire("heroPanel1");
        Hire("heroPanel2");
        PlayerData.GoldPieces = new IdleNumber(1000);
        Game.Run("click guildHallImage/guildHallBedroom3/buttonAddRoom GuildHallRoomScript.AddRoom 3");
        Assert.Contains("Start Guildhall construction for 200 Gold?", Game.Run("text MainGameCanvas/YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // 1000 gold less the 200 price leaves 800; the count stays 2 / 2 until the room is built.
        Assert.Equal(800, PlayerData.GoldPieces.toDouble());
        Assert.Contains("textRoomCount: 2 / 2", Game.Run("text textRoomCount"));

        // After 61 seconds room 3 is built and the limit rises to 3.
        Game.Run("wait 61 1");
        Assert.Contains("textRoomCount: 2 / 3", Game.Run("text textRoomCount"));
        // A gem refresh restocks the tavern, so heroPanel1 has a hero to hire.
        Game.Run("click tavernImage GemScript.ClickObjectButton HeroRefresh");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Game.Run("wait 1");
        Hire("heroPanel1");
        Assert.NotNull(GuildHallScript.bedroom3Hero);
        // The third hire takes bedroom 3.
        Assert.Equal("Location: Guildhall 3", GuildHallScript.bedroom3Hero.location);
        Assert.Contains("textRoomCount: 3 / 3", Game.Run("text textRoomCount"));
    }

    [Fact]
    public void RoomsAreBuiltInOrderForTheirGoldAndTownTwoRoomsAddToTheLimit()
    {
        NewGame();
        Hire("heroPanel1");
        PlayerData.GoldPieces = new IdleNumber(100);
        // Room 4 before room 3 is ignored, and no builder is placed.
        Game.Run("click guildHallImage GuildHallScript.addRoom 4");
        Assert.Empty(PlayerData.builderLocation);
        Game.Run("click guildHallImage GuildHallScript.addRoom 3");
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        // With 100 gold the second town's room button opens no dialog either.
        Game.Run("click town2Guildhall1 GuildHallRoomScript.AddTown2Room 1");
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(1000000000d);
        // Exactly 1,000,000,000 gold pays for the room and leaves 0.
        Game.Run("click town2Guildhall1 GuildHallRoomScript.AddTown2Room 1");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Equal(0, PlayerData.GoldPieces.toDouble());
        Game.Run("wait 86401 600");
        Assert.True(GuildHallScript.T2GH1Built);
        // A day later the room is built: one hero, and a limit one above a new game's two.
        Assert.Contains("textRoomCount: 1 / 3", Game.Run("text textRoomCount"));
    }
}
