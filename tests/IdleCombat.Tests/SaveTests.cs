/*
 * Tests saving and loading. Escape writes the save file, and the title's start button reads it
 * back. An autosave fires shortly after starting and again after a minute. A damaged save is
 * replaced from a backup. Time away, set by moving the saved timestamp back, produces an
 * idle-earnings popup that can be collected, doubled with gems or doubled by an ad. A return after
 * more than a minute away sends the player to the title. LoadSave and MoveSaveBack read and
 * rewrite the same file, using the BinaryFormatter format the game uses.
 */
#pragma warning disable SYSLIB0011 // the game saves with BinaryFormatter
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static string SaveFile
    {
        // Save location under Unity's persistent data path; the tests read it and overwrite it in
        // place.
        get { return Application.persistentDataPath + "/Saves/save.binary"; }
    }

    // Escape saves and returns to the title; the title's start button loads the save (no intro this time).
    static void EscapeAndReload()
    {
        Game.Run("key Escape");
        Assert.NotNull(GameObject.Find("TitleCanvas/startButton"));
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 1");
    }

    static IAGSaveData LoadSave()
    {
        // Deserialising throws if the file is missing or not a BinaryFormatter stream, so callers
        // must run after the game has saved.
        using (FileStream file = File.OpenRead(SaveFile)) return (IAGSaveData)new BinaryFormatter().Deserialize(file);
    }

    // Time away: the save says it was written that many hours earlier.
    static void MoveSaveBack(double hours)
    {
        IAGSaveData data = LoadSave();
        // AddHours with a negative count moves the stamp back; for 10, the save appears to have
        // been written ten hours before now.
        data.dateTimeOfLastSave = data.dateTimeOfLastSave.AddHours(-hours);
        // File.Create truncates the old save, so the rewritten data fully replaces it.
        using (FileStream file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, data);
    }

    // A new game with the first tavern hero hired and sent on the first tavern quest, saved and left for ten hours.
    static void HeroQuestingWhileAway()
    {
        Game.New();
        PlayerData.tutorialID = 10;
        Game.Hire(1);
        Game.AcceptQuest(1);
        Game.Run("click QuestList/Grid/QuestPrefab(Clone) QuestScript.emptyQuestButtonClick");
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Game.Run("key Escape");
        MoveSaveBack(10);
        // The start button's handler, called outside a frame: the scene loads at once, and the game's
        // random source is fixed before the first frame loads the save.
        Game.Find<LoadOnClick>("TitleCanvas/startButton").LoadScene(1);
        PlayerData.Rand = new System.Random(1);
        // Waiting one second gives the loaded game a frame in which to process the ten hours away.
        Game.Run("wait 1");
    }

    [Fact]
    public void EscapeSavesAndTheStartButtonRestoresTheGame()
    {
        Game.New();
        PlayerData.tutorialID = 10;
        Game.Hire(1);
        Game.AcceptQuest(1);
        string hired = GuildHallScript.bedroom1Hero.Name;
        string inTavern = TavernScript.tavern2Hero.Name;
        string tavernQuest = TavernScript.tavern2Quest.QuestName;
        PlayerData.GoldPieces = new IdleNumber(1234);
        PlayerData.Gems = new IdleNumber(7);
        GuildHallScript.heroMax = 3;
        // Each value differs from a new game, so the reload must restore it: 1234 gold is shown as
        // 1.234k.
        ChestScript.ConsumableItems.Add("Pep Potion");

        EscapeAndReload();

        string hud = Game.Run("text MainGameCanvas");
        Assert.Contains("MainGameCanvas/GoldPanel/textGold: 1.234k", hud);
        Assert.Contains("MainGameCanvas/GemsPanel/textGems: 7", hud);
        Assert.Equal(hired, GuildHallScript.bedroom1Hero.Name);
        Assert.Equal("Location: Guildhall 1", GuildHallScript.bedroom1Hero.location);
        Assert.Equal(inTavern, TavernScript.tavern2Hero.Name);
        // Hire(1) moved the first tavern hero into the guild hall, so its tavern slot is still
        // empty after loading.
        Assert.Null(TavernScript.tavern1Hero);
        Assert.Equal(tavernQuest, TavernScript.tavern2Quest.QuestName);
        Assert.Contains("QuestList/Grid/QuestPrefab(Clone)/questName: Pesky Squirrels", Game.Run("text QuestList"));
        Assert.Equal(3, GuildHallScript.heroMax);
        // A new game already holds six consumables, so adding one gives the seven that must come
        // back.
        Assert.Equal(7, ChestScript.ConsumableItems.Count);
        Assert.Contains("MainGameCanvas/quickItemButton/textQuantity: x4", hud);
    }

    [Fact]
    public void AutosaveRunsEveryMinuteAndADamagedSaveFallsBackToTheFirstBackup()
    {
        Game.New();
        Assert.False(File.Exists(SaveFile));
        Game.Run("wait 5");
        Assert.Equal(200, new IdleNumber(LoadSave().goldThreeDigs).toDouble());
        PlayerData.GoldPieces = new IdleNumber(999);
        TavernScript.tavern1Quest.qSegments = null; // a quest without a segment list does not stop the save
        Game.Run("wait 50");
        Assert.Equal(200, new IdleNumber(LoadSave().goldThreeDigs).toDouble());
        Game.Run("wait 11");
        // The first autosave comes within five seconds, and the next comes between 55 and 66
        // seconds in; only that second save holds the 999 gold.
        Assert.Equal(999, new IdleNumber(LoadSave().goldThreeDigs).toDouble());

        Game.Run("key Escape");
        File.WriteAllText(SaveFile, "damaged");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 1");

        // The damaged file cannot be read, so the game loads the 200 gold from the first autosave
        // rather than the 999 saved later, and shows the load-problem message.
        Assert.Equal(200, PlayerData.GoldPieces.toDouble());
        Assert.Contains("There was a problem loading your data!", Game.Run("text MainGameCanvas"));
    }

    [Fact]
    public void IdleEarningsAreCollectedFromThePopup()
    {
        HeroQuestingWhileAway();
        string popup = Game.Run("text MainGameCanvas/IdlePrefab(Clone)");
        double idleGold = PlayerData.idleGold.toDouble(), idlePrestige = PlayerData.idlePrestige.toDouble();
        Assert.True(idleGold >= 1);
        Assert.Contains("MainGameCanvas/IdlePrefab(Clone)/textGoldGained: +" + PlayerData.idleGold.StringVersionA(), popup);
        // The text dump shows a newline as a backslash and an n, so the expected text escapes the
        // backslash.
        Assert.Contains("\\nIdle Rate: 25%", popup);
        Assert.Contains(" a gang of squirrels ", popup);
        double gold = PlayerData.GoldPieces.toDouble(), prestige = PlayerData.Prestige.toDouble();

        Game.Run("click IdlePrefab(Clone) DestroyMe.FinishIdlePopup");

        Assert.Equal(gold + idleGold, PlayerData.GoldPieces.toDouble());
        // Closing the popup adds the idle gold and Prestige exactly once.
        Assert.Equal(prestige + idlePrestige, PlayerData.Prestige.toDouble());
        Assert.Null(GameObject.Find("IdlePrefab(Clone)"));
    }

    [Fact]
    public void FiveGemsDoubleTheIdleEarnings()
    {
        HeroQuestingWhileAway();
        double idleGold = PlayerData.idleGold.toDouble();
        double gold = PlayerData.GoldPieces.toDouble();
        PlayerData.Gems = new IdleNumber(4);
        Game.Run("click IdlePrefab(Clone) GemScript.ClickObjectButton IdleAd");
        Assert.Contains("Uh oh!  You do not have enough gems!", Game.Run("text MainGameCanvas"));
        Assert.Equal(gold, PlayerData.GoldPieces.toDouble());

        PlayerData.Gems = new IdleNumber(6);
        Game.Run("click IdlePrefab(Clone) GemScript.ClickObjectButton IdleAd");

        // Four gems are refused with gold unchanged; six pay the five-gem price, leaving one and
        // adding the idle gold twice.
        Assert.Equal(gold + 2 * idleGold, PlayerData.GoldPieces.toDouble());
        Assert.Equal(1, PlayerData.Gems.toDouble());
        Assert.Null(GameObject.Find("IdlePrefab(Clone)"));
        Assert.Contains("2x Idle Resources!", Game.Run("text MainGameCanvas"));
    }

    [Fact]
    public void AWatchedAdDoublesTheIdleEarningsOnceAndClosesThePopup()
    {
        HeroQuestingWhileAway();
        double idleGold = PlayerData.idleGold.toDouble();
        double gold = PlayerData.GoldPieces.toDouble();
        PlayerData.Gems = new IdleNumber(4);
        Game.Run("click IdlePrefab(Clone) GemScript.ClickObjectButton IdleAd");
        Game.Run("click IdlePrefab(Clone) GemScript.ClickAd");

        Assert.Equal(gold + 2 * idleGold, PlayerData.GoldPieces.toDouble());
        // The ad pays double even after the gem refusal, then clears the idle amounts and the
        // popup flag so nothing is paid again.
        Assert.Equal(0d, PlayerData.idleGold.toDouble() + PlayerData.idlePrestige.toDouble());
        Assert.False(PlayerData.IdlePopupOpen);
        Assert.Null(GameObject.Find("IdlePrefab(Clone)"));
    }

    [Fact]
    public void ComingBackAfterAMinuteAwayReloadsTheGame()
    {
        Game.New();
        Game.Hire(1);
        string hired = GuildHallScript.bedroom1Hero.Name;

        // Back within the minute: nothing happens.
        Game.Run("focus");
        Assert.NotNull(GameObject.Find("MainGameCanvas/GoldPanel"));

        // Away for two minutes, five minutes after the game was loaded (the game's own clock, a private static).
        PlayerData.localSaveData.dateTimeOfLastSave = DateTime.Now.AddMinutes(-2);
        // Reflection must name the private static field exactly; this moves the game's load time
        // back five minutes.
        typeof(PlayerData).GetField("loadedDateTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DateTime.Now.AddMinutes(-5));
        GemScript.PopupOpen = true;
        Game.Run("focus");
        // An open gem popup holds off the reload even after two minutes away.
        Assert.NotNull(GameObject.Find("MainGameCanvas/GoldPanel"));

        GemScript.PopupOpen = false;
        Game.Run("focus");
        // With no popup open, the same focus saves and returns to the title, and the reload below
        // must restore the hired hero and gold.
        Assert.NotNull(GameObject.Find("TitleCanvas/startButton"));
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 1");
        Assert.Equal(hired, GuildHallScript.bedroom1Hero.Name);
        Assert.Contains("MainGameCanvas/GoldPanel/textGold: " + PlayerData.GoldPieces.StringVersionA(), Game.Run("text MainGameCanvas"));
    }
}
