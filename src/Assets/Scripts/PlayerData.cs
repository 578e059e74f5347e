/*
 * Holds the player's global state in static fields and runs its lifecycle. On the first Update it
 * loads the binary save, trying up to twenty rotating backups if that fails. It then replays the
 * time spent away against buildings, resource sites, statues and quests and builds an
 * idle-earnings report. After that, every frame ticks construction, boosts, auto-tap, ads, bird
 * spawns, the rate dialog and a periodic save. SaveData flattens heroes, quests and quest segments
 * into index-aligned parallel lists on an IAGSaveData object, and LoadData reads the same indexes
 * back to rebuild prefabs, so both sides must add and read entries in the same order. Scene
 * objects are found by name with GameObject.Find, so hierarchy names such as "QuestList",
 * "MainGameCanvas" and the bedroom panels are part of what this code needs to run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//localSaveData to store data locally ie. when app wakes up from focus loss
[System.Serializable]
public class PlayerData : MonoBehaviour {

    #region constants

    /// <summary>
    /// Written into the save by SaveData and copied back by LoadData; nothing else in this class
    /// changes it.
    /// </summary>
    public static bool IAPPatched = false;
    /// <summary>
    /// Round-trips through the save file like IAPPatched.
    /// </summary>
    public static string userName = string.Empty;

    /// <summary>
    /// Counted down in Update only while TavernLevel is above 2, rateTurnedOff is false and no
    /// skill game is active. 2 * 60 gives 120 seconds of such play before the first store dialog;
    /// after each dialog Update resets it to 30 * 60 = 1800 seconds.
    /// </summary>
    public static float secondsToRateDialog = 2 * 60;
    /// <summary>
    /// Saved and restored. While true, Update never counts down secondsToRateDialog, so the store
    /// dialog never appears.
    /// </summary>
    public static bool rateTurnedOff = false;
    /// <summary>
    /// Slot of the most recent backup file, cycling 0 to 19. SaveData increments it before writing,
    /// so -1 makes the next backup backup_save_0 and 19 wraps to 0.
    /// </summary>
    public static int LastSaveIndex = -1;
    /// <summary>
    /// A year of 2000 marks "no start time yet". SaveData derives the save timestamp from this
    /// field only once its year is past 2000, which SetStartTime or a load with server time makes
    /// true.
    /// </summary>
    private static System.DateTime loadedDateTime = new DateTime(2000, 1, 1);

    //testing bools
    public static bool SKIP_LOAD = false;
    /// <summary>
    /// When true, Start and a successful LoadData replace gold and prestige with large values built
    /// by repeated MultiplyBy calls, and LoadData also adds 99 "Pep Potion" consumables.
    /// </summary>
    public static bool TESTING = false;
    /// <summary>
    /// When true, PostLoad adds a 3600-second boost of amount 10 through AddBoost.
    /// </summary>
    public static bool TEST_BOOST_CHEAT = false;
    /// <summary>
    /// When true, PostLoad adds 400 gems after each load.
    /// </summary>
    public static bool TEST_ADD_GEMS = false;
    /// <summary>
    /// When true, PostLoad sets gold to 1e18 and TavernLevel to 8, which also makes PostLoad show
    /// the arena button.
    /// </summary>
    public static bool TEST_GOLD_CHEAT = false;
    public static bool TEST_INVUL_CHEAT = false;
    public static bool TESTING_APOTHECARY = false;
    /// <summary>
    /// Saved and restored with the rest of the player flags.
    /// </summary>
    public static bool deathTextShown = false;

    //arena
    public static bool InArena = false;

    //arena town 2
    public static bool InTown2 = false;

    /// <summary>
    /// Flipped by ExpandQuestPanel to pick the Expand or Contract trigger next time. Awake and
    /// SetAllPopupsFalse reset it to false.
    /// </summary>
    public static bool QuestPanelExpanded = false;

    #endregion constants

    #region static vars
    /// <summary>
    /// Current gold. Awake replaces it with 200 every time the component wakes, and LoadData then
    /// overwrites its digit list from the save. SaveData checks it with isValid before writing.
    /// </summary>
    public static IdleNumber GoldPieces = new IdleNumber(250);
    /// <summary>
    /// Found in Start under GoldPanel/textGold and rewritten from GoldPieces every frame in Update.
    /// </summary>
    private static Text goldText;
    /// <summary>
    /// Feeds PrestigeMultiplier, the boss-quest checks in LoadData and AddPrestige, and the
    /// prestige milestones.
    /// </summary>
    public static IdleNumber Prestige = new IdleNumber(0);
    private static Text prestigeText;
    /// <summary>
    /// Gem balance. Awake resets it to 10 and LoadData restores it from the save.
    /// </summary>
    public static IdleNumber Gems = new IdleNumber(10);
    private static Text gemsText;

    /// <summary>
    /// Capacity of the first town's quest list, checked by AddQuest. LoadData recomputes it as 5 +
    /// TavernLevel / 2 with integer division, so TavernLevel 5 gives 5 + 2 = 7. Finishing a tavern
    /// construction recomputes it the same way.
    /// </summary>
    public static int MaxQuests = 5;
    /// <summary>
    /// Capacity of the second town's quest list, recomputed as 3 + tavern2Level / 2; tavern2Level 3
    /// gives 3 + 1 = 4.
    /// </summary>
    public static int MaxQuests2 = 3;
    /// <summary>
    /// Quests currently in the first town's grid. LoadData zeroes it and increments it once per
    /// restored list quest; AddQuest increments it when a quest is accepted.
    /// </summary>
    public static int NumberOfQuests = 0;
    /// <summary>
    /// Same count for the second town's grid, paired with MaxQuests2.
    /// </summary>
    public static int NumberOfQuests2 = 0;

    /// <summary>
    /// Set true when LoadData instantiates the idle-earnings popup; Awake and SetAllPopupsFalse
    /// clear it.
    /// </summary>
    public static bool IdlePopupOpen = false;
    /// <summary>
    /// Gold earned while away, summed by LoadData from each quest's idle gold and from gold
    /// statues, and shown on the idle popup. It is reset to zero at the start of every load and in
    /// Awake.
    /// </summary>
    public static IdleNumber idleGold = new IdleNumber(0);
    public static IdleNumber idlePrestige = new IdleNumber(0);
    /// <summary>
    /// Report text for the idle popup. LoadData appends one paragraph per mine, forest, temple,
    /// quest or statue result, each followed by a blank line.
    /// </summary>
    public static string idleInfo = string.Empty;

    /// <summary>
    /// Saved as TutorialID and restored on load.
    /// </summary>
    public static int tutorialID = 4;
    /// <summary>
    /// Copy of the last gold value that passed isValid. SaveData falls back to it when GoldPieces
    /// is not valid, and LoadData seeds it from the loaded gold.
    /// </summary>
    private static IdleNumber lastGoodGold = new IdleNumber(0);
    #endregion static vars

    #region instance vars
    /// <summary>
    /// Start resets it to 1 before the first load; LoadData restores it. It drives MaxQuests, the
    /// boss-quest checks, bird levels and whether the rate dialog may run.
    /// </summary>
    public static int TavernLevel = 1;
    /// <summary>
    /// Level of the second tavern; drives MaxQuests2 on load and when a "Tavern 2" construction
    /// completes.
    /// </summary>
    public static int tavern2Level = 0;

    /// <summary>
    /// Shows the auto-tap countdown; Update clears it when AutoTapTimeLeft runs out.
    /// </summary>
    private static Text effectText2;

    /// <summary>
    /// effectText, effectSubtext and effectImage show the quest boost amount and its remaining
    /// time. Update hides the image when no boost time is left; Start finds all three by child
    /// name.
    /// </summary>
    private static Text effectText;
    private static Text effectSubtext;
    private static GameObject effectImage;

    /// <summary>
    /// Looked up lazily on the first AddGold or AddPrestige call and cached; after a scene reload
    /// the cached reference may point to a destroyed object.
    /// </summary>
    private static Animator GoldAnimator;
    private static Animator PrestigeAnimator;

    /// <summary>
    /// Countdown to the next automatic save. Starting at 8 seconds makes the first save happen soon
    /// after launch; afterwards Update resets it to secondsPerSave.
    /// </summary>
    private static float secondsToSave = 8f;
    /// <summary>
    /// Interval between automatic saves: 1 * 60 = 60 seconds.
    /// </summary>
    private static float secondsPerSave = 1 * 60f;
    /// <summary>
    /// False until the first Update has run LoadData. AddGold ignores gold while it is false, and
    /// Awake sets it back to false on every scene start.
    /// </summary>
    private static bool loaded = false;
    /// <summary>
    /// Set only by FirstStart, when no save file exists.
    /// </summary>
    public static bool firstLoad = false;
    /// <summary>
    /// Set true near the end of a successful LoadData, after quests and heroes are rebuilt and
    /// before the idle popup.
    /// </summary>
    public static bool LoadedData = false;

    /// <summary>
    /// Seeded in Awake from a fresh Guid's hash; used for defeat words, bird spawns and
    /// RunIdleNumberTest. Calls made before Awake would find it null.
    /// </summary>
    public static System.Random Rand;

    /// <summary>
    /// Found by name on the first Update and rewritten by UpdateConstruction as free builders /
    /// builderLevel.
    /// </summary>
    private static Text builderCountText = null;
    /// <summary>
    /// Maximum number of simultaneous constructions; AddConstruction refuses a new one once
    /// builderTimes.Count reaches it. PostLoad raises values below 1 to 1.
    /// </summary>
    public static int builderLevel = 1;
    /// <summary>
    /// Remaining seconds for each active construction. builderTimes, builderLocation,
    /// builderTimeTexts and constructionPrefabs are kept index-aligned: entry i in each describes
    /// the same job.
    /// </summary>
    public static List<float> builderTimes = new List<float>();
    /// <summary>
    /// Building identifier for each construction, such as "tavern", "Dojo" or "Statue 0";
    /// UpdateConstruction dispatches on it when the job finishes.
    /// </summary>
    public static List<string> builderLocation = new List<string>();
    /// <summary>
    /// Countdown label inside each construction prefab, rewritten every update until the job
    /// finishes.
    /// </summary>
    private static List<Text> builderTimeTexts = new List<Text>();
    /// <summary>
    /// Construction overlay objects, destroyed when their job completes. Each one's
    /// GemScript.constructionIndex is kept equal to its position in this list.
    /// </summary>
    private static List<GameObject> constructionPrefabs = new List<GameObject>();

    /// <summary>
    /// Quest achievement progress, saved and restored by reference; PostLoad replaces a null list
    /// with an empty one.
    /// </summary>
    public static List<string> questsTaken = new List<string>();
    public static List<int> highestQuestLevels = new List<int>();
    /// <summary>
    /// One flag per achievement reward. LoadData plays the exclamation animation once for every
    /// true entry.
    /// </summary>
    public static List<bool> rewardReady = new List<bool>();
    /// <summary>
    /// Set by AddPrestige when a prestige milestone is crossed; saved as
    /// prestigeAchievementRewardReady.
    /// </summary>
    public static bool prestigeRewardReady = false;
    public static bool gemRewardReady = false;

    /// <summary>
    /// Replaced with a new object on every SaveData and with the deserialized object on every load.
    /// OnApplicationFocus reads its dateTimeOfLastSave to decide whether to reload the scene.
    /// </summary>
    public static IAGSaveData localSaveData;

    /// <summary>
    /// The big-text banner currently on screen. ShowBigText appends to it instead of creating
    /// another until Unity destroys it 3.5 seconds after creation.
    /// </summary>
    private static GameObject bigTextObject = null;

    /// <summary>
    /// While true, OnApplicationFocus uses the local clock and a buffer of 60 + 3600 seconds
    /// instead of 60. It is cleared on the next focus gain.
    /// </summary>
    public static bool gettingGems = false;

    /// <summary>
    /// Counted down in Update; while above zero the armour effect icon is fully opaque, and
    /// reaching zero refreshes the effect icons.
    /// </summary>
    public static float secondsOfShielding = 0f;

    /// <summary>
    /// FreeInGameGemsAvailable allows more while this is below 10. LoadData resets it to 0 when the
    /// save comes from a different day.
    /// </summary>
    public static int gemsCollectedToday = 0;
    public static int gemsCollectedLifetime = 0;

    /// <summary>
    /// Chance tested once per bird check. With checks every second, 0.08 means about one bird every
    /// 12.5 seconds on average.
    /// </summary>
    private float chanceForBirdPerSecond = 0.08f;
    /// <summary>
    /// Seconds until the next bird check; reset to 1 after each check.
    /// </summary>
    private float timeToBirdCheck = 1.0f;

    private bool tutorialShown = false;

    /// <summary>
    /// Seconds of normal play after loading before PopupOkScript.ShowTutorial is called once.
    /// </summary>
    private float secondsUntilTutorial = 2.5f;

    /// <summary>
    /// Found in Start from statueImage1 and statueImage2. SaveData, LoadData and ClickStats use
    /// both without null checks, so Start must have run first.
    /// </summary>
    public static StatueScript statueScript1 = null;
    public static StatueScript statueScript2 = null;

    #endregion instance vars

    #region SetAnimators

    private Vector2 questPosition;

    #endregion SetAnimators

    /// <summary>
    /// Stamps the local time. SaveData later uses this stamp plus Time.timeSinceLevelLoad as the
    /// save time, and OnApplicationFocus compares against it.
    /// </summary>
    public static void SetStartTime() {
        loadedDateTime = System.DateTime.Now;
    }

    /// <summary>
    /// Base tap value of 0.2 plus 0.01 per "Tap Charm" trophy, matched by exact string. Three
    /// charms give 0.2 + 0.03 = 0.23.
    /// </summary>
    public static float TapAmount() {
        float amount = 0.2f;
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy == "Tap Charm")
                amount += 0.01f;
        }
        return amount;
    }

    /// <summary>
    /// Prepares a freshly created localSaveData for SaveData to fill. It gives each list it names a
    /// new empty list so later Add calls have a target.
    /// </summary>
    private static void initIAGLists() {
        // A recipe array that is null or shorter than Constants.MAX_RECIPES is replaced by a new
        // all-false array of that length. Any entries in the shorter array are discarded.
        if (ApothecaryScript.knownRecipes == null || ApothecaryScript.knownRecipes.Length<Constants.MAX_RECIPES) {
            ApothecaryScript.knownRecipes = new bool[Constants.MAX_RECIPES];
        }
        if (ApothecaryScript.knownRecipes2 == null || ApothecaryScript.knownRecipes2.Length < Constants.MAX_RECIPES) {
            ApothecaryScript.knownRecipes2 = new bool[Constants.MAX_RECIPES];
        }

        // These two lists are overwritten later in SaveData by references to the live lists;
        // creating them here only matters if that later step is skipped.
        localSaveData.questsTaken = new List<string>();
        localSaveData.highestQuestLevels = new List<int>();

        // Hero lists are parallel: SaveData appends one entry to each list per saved hero, and
        // LoadData reads index i from every list to rebuild hero i.
        localSaveData.heroNames = new List<string>();
        localSaveData.heroClasses = new List<string>();
        localSaveData.heroRarities = new List<string>();
        localSaveData.heroWeaponNames = new List<string>();
        localSaveData.heroArmourNames = new List<string>();
        localSaveData.heroSpriteNames = new List<string>();
        localSaveData.heroLocations = new List<string>();
        localSaveData.heroQuotes = new List<string>();
        localSaveData.heroCurrentQuestIDs = new List<int>();
        localSaveData.heroBedroomNumbers = new List<int>();
        localSaveData.heroStrengthLevelRates = new List<int>();
        localSaveData.heroWitLevelRates = new List<int>();
        localSaveData.heroSpeedLevelRates = new List<int>();
        localSaveData.heroHealthLevelRates = new List<int>();
        localSaveData.heroIDs = new List<int>();
        // Nested lists hold one digit list per hero, taken from each IdleNumber's
        // threeDigitValues.
        localSaveData.heroLevels = new List<List<int>>();
        localSaveData.heroMaxBaseHealths = new List<List<int>>();
        localSaveData.heroBaseStrengths = new List<List<int>>();
        localSaveData.heroBaseSpeeds = new List<List<int>>();
        localSaveData.heroBaseWits = new List<List<int>>();
        localSaveData.heroCurrentBaseHealths = new List<List<int>>();
        localSaveData.heroHireGoldCosts = new List<List<int>>();
        localSaveData.heroHirePrestigeCosts = new List<List<int>>();
        localSaveData.heroExperiences = new List<List<int>>();
        localSaveData.heroSkillCooldowns = new List<float>();
        localSaveData.heroTimesTravelledHome = new List<float>();
        localSaveData.heroTimeToTravel = new List<float>();

        // Quest lists are parallel in the same way as the hero lists: index i in each belongs to
        // the i-th saved quest.
        localSaveData.bossLevels = new List<int>();
        localSaveData.questIDs = new List<int>();
        localSaveData.questLevels = new List<int>();
        localSaveData.questsSegmentIndex = new List<int>();
        localSaveData.tavernIndexes = new List<int>();
        localSaveData.questNames = new List<string>();
        localSaveData.questDescriptions = new List<string>();
        localSaveData.questLocations = new List<string>();
        localSaveData.questEndGoldRewards = new List<List<int>>();
        localSaveData.questEndPrestigeRewards = new List<List<int>>();
        localSaveData.questTreasures = new List<List<string>>();
        localSaveData.questTreasureChances = new List<float>();
        localSaveData.questGroupNames = new List<string>();
        localSaveData.questTotalTimesToComplete = new List<float>();
        localSaveData.questBaseTotalTimesToComplete = new List<float>();
        localSaveData.questTimeSinceStart = new List<float>();
        localSaveData.questTimeSinceSegmentChange = new List<float>();
        localSaveData.questTimeToRevive = new List<float>();
        localSaveData.questsRepeatable = new List<bool>();
        localSaveData.questsKoed = new List<bool>();
        localSaveData.questsTravelRemoved = new List<bool>();
        localSaveData.arenaQuest = new List<bool>();
        localSaveData.tiers = new List<int>();

        // Segment data is nested one level deeper: the outer index is the quest and the inner
        // index is the segment, and the stat lists add a third level for each IdleNumber's digits.
        localSaveData.qSegmentDescriptions = new List<List<string>>();
        localSaveData.qSegmentPrimaryStats = new List<List<string>>();
        localSaveData.qSegmentStartingTravels = new List<List<bool>>();
        localSaveData.qSegmentBaseTimesToComplete = new List<List<float>>();
        localSaveData.qSegmentModifiedTimesToComplete = new List<List<float>>();
        localSaveData.qSegmentMinDamageChances = new List<List<float>>();
        localSaveData.qSegmentMaxDamageChances = new List<List<float>>();
        localSaveData.qSegmentRecommendedStatAmounts = new List<List<List<int>>>();
        localSaveData.qSegmentXPRewards = new List<List<List<int>>>();
        localSaveData.qSegmentDPSMaxs = new List<List<List<int>>>();
        localSaveData.qSegmentDPSMins = new List<List<List<int>>>();

        // The builder and item lists are replaced further down by references to the live game
        // lists.
        localSaveData.builderLocations = new List<string>();
        localSaveData.builderTimes = new List<float>();

        localSaveData.consumableItems = new List<string>();

        localSaveData.equipment = new List<string>();

        localSaveData.trophies = new List<string>();

        localSaveData.MineGold = new List<int>();
        localSaveData.MineSilver = new List<int>();
        localSaveData.MineCopper = new List<int>();
        localSaveData.MineIron = new List<int>();

        localSaveData.ForestFood = new List<int>();

        localSaveData.TemplePiety = new List<int>();
    }

    /// <summary>
    /// Writes the full game state to save.binary and to one rotating backup file. It builds a new
    /// IAGSaveData, copies scalar settings and building state, flattens heroes and quests into
    /// parallel lists, stamps the save time and serializes it twice. It needs the statue scripts
    /// and both quest lists to be present in the scene, and it is called from Update every 60
    /// seconds and when Escape is pressed.
    /// </summary>
    public static void SaveData() {
        localSaveData = new IAGSaveData();
        string dataPath = Application.persistentDataPath;

        // Must run after the new IAGSaveData is created, because it fills in that object's lists.
        initIAGLists();

        localSaveData.lastSaveIndex = LastSaveIndex;
        localSaveData.MusicOn = OptionsScript.MusicOn;
        localSaveData.SoundEffectsOn = OptionsScript.SoundEffectsOn;

        localSaveData.rateOff = rateTurnedOff;
        localSaveData.skillGameDisabled = OptionsScript.SkillGameDisabled;

        localSaveData.IAPPatched = IAPPatched;

        localSaveData.arenaRank = ArenaScript.rank;
        localSaveData.timeSinceArenaChallenge = ArenaScript.timeSinceChallenge;
        localSaveData.arenaPrizeClaimed = ArenaScript.prizeClaimed;

        localSaveData.bossLevelBeaten = TavernScript.BossLevelBeaten;
        localSaveData.bossLevelBeaten2 = TavernScript.BossLevelBeaten2;
        localSaveData.bossRewardCollected = TavernUpgradeScript.rewardReceived;

        localSaveData.gemsCollectedToday = gemsCollectedToday;
        localSaveData.gemsCollectedLifetime = gemsCollectedLifetime;
        localSaveData.StarterPackPurchased = GemScript.StarterPackPurchased;
        localSaveData.GoldBoostPurchaesed = GemScript.GoldBoostPurchased;
        localSaveData.PrestigeBoostPurchased = GemScript.PrestigeBoostPurchased;
        localSaveData.IdleBoostPurchased = GemScript.IdleBoostPurchased;

        localSaveData.deathTextShown = deathTextShown;

        localSaveData.userName = userName;

        // Gold is saved only when it passes isValid. Otherwise the live gold is rolled back to
        // lastGoodGold, that value is saved, and the player is asked to restart.
        if (GoldPieces.isValid()) {
            localSaveData.goldThreeDigs = GoldPieces.threeDigitValues;
            // Taking a copy through the IdleNumber constructor, rather than the same reference,
            // lets later changes to GoldPieces leave this snapshot untouched.
            lastGoodGold = new IdleNumber(GoldPieces);
        }else {
            GoldPieces = new IdleNumber(lastGoodGold);
            localSaveData.goldThreeDigs = lastGoodGold.threeDigitValues;
            MessageScript.ShowOKMessage("It looks like your data is out of synch!  Please close and re-open Idle Combat at your convenience.", -1);
        }
        
        // Prestige and gems are saved without the validity check applied to gold.
        localSaveData.prestigeThreeDigs = Prestige.threeDigitValues;
        localSaveData.gemsThreeDigs = Gems.threeDigitValues;

        localSaveData.tavernLevel = TavernLevel;
        localSaveData.tavern2Level = tavern2Level;
        localSaveData.TavernQuest3Unlocked = TavernScript.Quest3Unlocked;
        localSaveData.TavernHero3Unlocked = TavernScript.Hero3Unlocked;
        // Only MaxQuests is saved; LoadData ignores it and recomputes the limit from TavernLevel.
        localSaveData.maxQuests = MaxQuests;

        localSaveData.marketLevel = MarketScript.MarketLevel;
        // Arrays are assigned by reference, so the save object shares them with ApothecaryScript
        // until serialization.
        localSaveData.knownRecipes = ApothecaryScript.knownRecipes;
        localSaveData.knownRecipes2 = ApothecaryScript.knownRecipes2;

        localSaveData.TutorialID = tutorialID;
        // Stored as roomsUnlocked; LoadData restores it with a minimum of 2.
        localSaveData.roomsUnlocked = GuildHallScript.heroMax;
        localSaveData.secondsToHeroChange = TavernScript.secondsToHeroUpdate;
        localSaveData.secondsToHeroChange2 = TavernScript.secondsToHeroUpdate2;
        localSaveData.secondsToQuestChange = TavernScript.secondsToQuestUpdate;
        localSaveData.secondsToQuestChange2 = TavernScript.secondsToQuestUpdate2;

        // Market timers and item names are saved as they stand; LoadData subtracts the elapsed
        // time from the timer.
        localSaveData.secondsToMarketChange = MarketScript.secondsToNewItems;
        localSaveData.marketItem1 = MarketScript.item1Name;
        localSaveData.marketItem2 = MarketScript.item2Name;
        localSaveData.marketItem3 = MarketScript.item3Name;

        //blacksmith
        localSaveData.blacksmithLevel = BlacksmithScript.Level;
        localSaveData.blacksmithItemName = BlacksmithScript.itemName;
        localSaveData.secondsToBlacksmithFinish = BlacksmithScript.secondsToFinishUpgrade;

        //apothecary
        localSaveData.apothecaryLevel = ApothecaryScript.Level;
        localSaveData.apothecaryItemName = ApothecaryScript.itemName;
        localSaveData.secondsToApothecaryFinish = ApothecaryScript.secondsToFinishItem;

        //apothecary 2
        localSaveData.apothecaryLevel2 = ApothecaryScript.Level2;
        localSaveData.apothecaryItemName2 = ApothecaryScript.itemName2;
        localSaveData.secondsToApothecaryFinish2 = ApothecaryScript.secondsToFinishItem2;

        //mines
        localSaveData.mineLevel = MineScript.Level;
        //temple
        localSaveData.templeLevel = 0;
        // Resource amounts are saved as their digit lists. LoadData restores each one only if the
        // saved list is not null.
        localSaveData.MineCopper = MineScript.Copper.threeDigitValues;
        localSaveData.MineIron = MineScript.Iron.threeDigitValues;
        localSaveData.MineSilver = MineScript.Silver.threeDigitValues;
        localSaveData.MineGold = MineScript.Gold.threeDigitValues;
        // Ability timers are saved as remaining seconds. LoadData subtracts the time spent away,
        // so they may go negative and count as expired.
        localSaveData.MineStatsLeft = MineScript.abilityStatsTimeLeft;
        localSaveData.MineArmourLeft = MineScript.abilityArmourTimeLeft;
        localSaveData.MineConstructionLeft = MineScript.abilityConstructionTimeLeft;

        localSaveData.ForestFood = ForestScript.Food.threeDigitValues;
        localSaveData.ForestStatsLeft = ForestScript.abilityStatsTimeLeft;
        localSaveData.ForestRegenLeft = ForestScript.abilityRegenLeft;
        localSaveData.forestLevel = ForestScript.Level;

        localSaveData.templeLevel = TempleScript.Level;
        localSaveData.TemplePiety = TempleScript.Piety.threeDigitValues;
        localSaveData.TemplePietyLeft = TempleScript.abilityPietyTimeLeft;
        localSaveData.TempleBoostLeft = TempleScript.abilityBoostTimeLeft;
        localSaveData.TempleStatsLeft = TempleScript.abilityStatsTimeLeft;

        // Dojo training time is saved here; LoadData adds the elapsed seconds to it.
        localSaveData.dojoLevel = DojoScript.level;
        localSaveData.timeDojoTrained = DojoScript.timeTrained;
        localSaveData.dojoTrainingType = DojoScript.trainingType;

        localSaveData.plant1 = ApothecaryScript.numPlant1;
        localSaveData.plant2 = ApothecaryScript.numPlant2;
        localSaveData.plant3 = ApothecaryScript.numPlant3;
        localSaveData.plant4 = ApothecaryScript.numPlant4;
        localSaveData.plant5 = ApothecaryScript.numPlant5;
        localSaveData.plant6 = ApothecaryScript.numPlant6;
        localSaveData.plant7 = ApothecaryScript.numPlant7;
        localSaveData.plant8 = ApothecaryScript.numPlant8;

        // These assignments share the live List objects with the save rather than copying them, so
        // nothing else should change them between here and serialization.
        localSaveData.questsTaken = questsTaken;
        localSaveData.highestQuestLevels = highestQuestLevels;
        localSaveData.rewardReady = rewardReady;
        localSaveData.prestigeAchievementRewardReady = prestigeRewardReady;
        localSaveData.gemRewardReady = gemRewardReady;

        // Chest inventory lists are saved by reference, like the achievement lists.
        localSaveData.consumableItems = ChestScript.ConsumableItems;
        localSaveData.equipment = ChestScript.Equipment;
        localSaveData.trophies = ChestScript.Trophies;

        // Remaining construction times are saved as they stand; LoadData re-adds each job and then
        // advances all of them by the elapsed time.
        localSaveData.builderLocations = builderLocation;
        localSaveData.builderTimes = builderTimes;
        localSaveData.builderLevel = builderLevel;

        // Dereferences the statue scripts found in Start; both must exist.
        localSaveData.statue1Level = statueScript1.level;
        localSaveData.statue1Type = statueScript1.type;
        localSaveData.statue2Level = statueScript2.level;
        localSaveData.statue2Type = statueScript2.type;

        localSaveData.town2Guildhall1Built = GuildHallScript.T2GH1Built;
        localSaveData.town2Guildhall2Built = GuildHallScript.T2GH2Built;

        //Heroes
        localSaveData.highHeroID = HeroObject.HighHeroID;

        // Builds the ordered list of heroes to save: ten bedroom slots first, including empty
        // ones, then each tavern hero whose location still contains "Tavern". Null entries are
        // skipped below, so the index of a saved hero is its position among the non-null ones.
        List<HeroObject> heroes = new List<HeroObject>();

        heroes.Add(GuildHallScript.bedroom1Hero);
        heroes.Add(GuildHallScript.bedroom2Hero);
        heroes.Add(GuildHallScript.bedroom3Hero);
        heroes.Add(GuildHallScript.bedroom4Hero);
        heroes.Add(GuildHallScript.bedroom5Hero);
        heroes.Add(GuildHallScript.bedroom6Hero);
        heroes.Add(GuildHallScript.bedroom7Hero);
        heroes.Add(GuildHallScript.bedroom8Hero);
        heroes.Add(GuildHallScript.bedroom9Hero);
        heroes.Add(GuildHallScript.bedroom10Hero);

        // A tavern hero whose location no longer contains "Tavern" is left out here; such a hero
        // is expected to be reached through one of the bedroom slots instead.
        if (TavernScript.tavern1Hero != null && TavernScript.tavern1Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern1Hero);
        }
        if (TavernScript.tavern2Hero != null && TavernScript.tavern2Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern2Hero);
        }
        if (TavernScript.tavern3Hero != null && TavernScript.tavern3Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern3Hero);
        }
        if (TavernScript.tavern4Hero != null && TavernScript.tavern4Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern4Hero);
        }
        if (TavernScript.tavern2_1Hero != null && TavernScript.tavern2_1Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern2_1Hero);
        }
        if (TavernScript.tavern2_2Hero != null && TavernScript.tavern2_2Hero.location.Contains("Tavern")) {
            heroes.Add(TavernScript.tavern2_2Hero);
        }

        // Every hero appends exactly one value to every hero list, which keeps all the lists the
        // same length and aligned for LoadData.
        foreach (HeroObject hero in heroes) {
            if (hero != null) {
                localSaveData.heroNames.Add(hero.Name);
                localSaveData.heroClasses.Add(hero.Class);
                localSaveData.heroRarities.Add(hero.Rarity);
                localSaveData.heroWeaponNames.Add(hero.weaponName);
                localSaveData.heroArmourNames.Add(hero.armourName);
                localSaveData.heroSpriteNames.Add(hero.SpriteName);
                localSaveData.heroLocations.Add(hero.location);
                localSaveData.heroQuotes.Add(hero.quote);
                localSaveData.heroCurrentQuestIDs.Add(hero.currentQuestID);
                localSaveData.heroBedroomNumbers.Add(hero.bedroomNumber);
                localSaveData.heroStrengthLevelRates.Add(hero.strengthLevelRate);
                localSaveData.heroWitLevelRates.Add(hero.witsLevelRate);
                localSaveData.heroSpeedLevelRates.Add(hero.speedLevelRate);
                localSaveData.heroHealthLevelRates.Add(hero.healthLevelRate);
                localSaveData.heroIDs.Add(hero.heroID);

                // Each IdleNumber stat is stored as its threeDigitValues list, and LoadData passes
                // that list back to the IdleNumber constructor.
                localSaveData.heroLevels.Add(hero.heroLevel.threeDigitValues);
                localSaveData.heroMaxBaseHealths.Add(hero.maxBaseHealth.threeDigitValues);
                localSaveData.heroBaseStrengths.Add(hero.baseStrength.threeDigitValues);
                localSaveData.heroBaseSpeeds.Add(hero.baseSpeed.threeDigitValues);
                localSaveData.heroBaseWits.Add(hero.baseIntelligence.threeDigitValues);
                localSaveData.heroCurrentBaseHealths.Add(hero.currentBaseHealth.threeDigitValues);
                localSaveData.heroHireGoldCosts.Add(hero.HireGoldCost.threeDigitValues);
                localSaveData.heroHirePrestigeCosts.Add(hero.HireMinimumPrestige.threeDigitValues);
                localSaveData.heroHireGemCosts.Add(hero.HireGemCost);
                localSaveData.heroExperiences.Add(hero.Experience.threeDigitValues);
                localSaveData.heroTimesTravelledHome.Add(hero.timeTravelledHome);
                localSaveData.heroTimeToTravel.Add(hero.timeToTravel);
                // A hero without a skill still gets a 0 cooldown, so heroSkillCooldowns stays
                // aligned with the other hero lists.
                if (hero.skill != null) {
                    localSaveData.heroSkillCooldowns.Add(hero.skill.timeToCooldown);
                }else {
                    localSaveData.heroSkillCooldowns.Add(0f);
                }
            }
        }

        //Quests
        localSaveData.highQuestID = QuestScript.HighQuestID;

        // The six tavern quest slots are collected first, then every child of the two quest list
        // grids whose name contains "QuestPrefab". Either grid missing from the scene makes
        // GameObject.Find return null, and the save throws.
        List<QuestScript> quests = new List<QuestScript>();
        quests.Add(TavernScript.tavern1Quest);
        quests.Add(TavernScript.tavern2Quest);
        quests.Add(TavernScript.tavern3Quest);
        quests.Add(TavernScript.tavern4Quest);
        quests.Add(TavernScript.tavern2_1Quest);
        quests.Add(TavernScript.tavern2_2Quest);

        Transform questGrid = GameObject.Find("QuestList").transform.Find("Grid").transform;
        foreach (Transform child in questGrid) {
            if (child.name.Contains("QuestPrefab")) {
                quests.Add(child.GetComponent<QuestScript>());
            }
        }
        Transform questGrid2 = GameObject.Find("QuestList2").transform.Find("Grid").transform;
        foreach (Transform child in questGrid2) {
            if (child.name.Contains("QuestPrefab")) {
                quests.Add(child.GetComponent<QuestScript>());
            }
        }

        foreach (QuestScript quest in quests) {
            // Empty tavern slots and quests without segments are skipped entirely, so they add no
            // entry to any quest list.
            if (quest != null && quest.qSegments != null) {
                localSaveData.arenaQuest.Add(quest.arenaQuest);
                localSaveData.town2Quest.Add(quest.town2Quest);
                localSaveData.questIDs.Add(quest.QuestID);
                localSaveData.bossLevels.Add(quest.bossLevel);
                localSaveData.questLevels.Add(quest.questLevel);
                localSaveData.questsSegmentIndex.Add(quest.qSegmentIndex);
                localSaveData.tavernIndexes.Add(quest.tavernIndex);
                localSaveData.questsLocked.Add(quest.questLocked);
                localSaveData.tiers.Add(quest.Tier);
                localSaveData.questNames.Add(quest.QuestName);
                localSaveData.questDescriptions.Add(quest.QuestDescription);
                localSaveData.questLocations.Add(quest.location);
                localSaveData.questGroupNames.Add(quest.GroupName);

                // Reward IdleNumbers are saved as digit lists; LoadData writes them back into the
                // new quest's existing IdleNumber objects.
                localSaveData.questEndGoldRewards.Add(quest.EndGoldReward.threeDigitValues);
                localSaveData.questEndPrestigeRewards.Add(quest.EndPrestigeReward.threeDigitValues);
                localSaveData.questTreasures.Add(quest.possibleTreasures);
                localSaveData.questTreasureChances.Add(quest.treasureChance);
                localSaveData.questTotalTimesToComplete.Add(quest.totalTimeToComplete);
                localSaveData.questBaseTotalTimesToComplete.Add(quest.baseTotalTimeToComplete);
                localSaveData.questTimeSinceStart.Add(quest.timeSinceStart);
                localSaveData.questTimeSinceSegmentChange.Add(quest.timeSinceSegmentChange);
                localSaveData.questTimeToRevive.Add(quest.timeToRevive);
                localSaveData.questsRepeatable.Add(quest.Repeatable);
                localSaveData.questsKoed.Add(quest.koed);
                localSaveData.questsTravelRemoved.Add(quest.travelRemoved);
                localSaveData.dpsMinAdd.Add(quest.dpsMinAdd);
                localSaveData.dpsMaxAdd.Add(quest.dpsMaxAdd);
                localSaveData.recStrAdd.Add(quest.recStrAdd);
                localSaveData.recSpdAdd.Add(quest.recSpdAdd);
                localSaveData.recWitAdd.Add(quest.recWitAdd);
                localSaveData.goldAdd.Add(quest.goldAdd);
                localSaveData.prestigeAdd.Add(quest.prestigeAdd);
                localSaveData.xpAdd.Add(quest.xpAdd);
                localSaveData.baseDpsMin.Add(quest.baseDpsMin);
                localSaveData.baseDpsMax.Add(quest.baseDpsMax);
                localSaveData.baseXpReward.Add(quest.baseXpReward);
                localSaveData.baseGoldReward.Add(quest.baseGoldReward);
                localSaveData.basePrestigeReward.Add(quest.basePrestigeReward);
                localSaveData.baseRecommendedStrAmount.Add(quest.baseRecommendedStrAmount);
                localSaveData.baseRecommendedSpdAmount.Add(quest.baseRecommendedSpdAmount);
                localSaveData.baseRecommendedWitAmount.Add(quest.baseRecommendedWitAmount);

                // One inner list per field is built for this quest, with one entry per segment in
                // order, and then appended to the matching outer list.
                List<bool> qSegmentStartingTravelsNest = new List<bool>();
                List<string> qSegmentDescriptionsNest = new List<string>();
                List<string> qSegmentPrimaryStatsNest = new List<string>();
                List<float> qSegmentBaseTimesToCompleteNest = new List<float>();
                List<float> qSegmentModifiedTimesToCompleteNest = new List<float>();
                List<float> qSegmentMinDamageChancesNest = new List<float>();
                List<float> qSegmentMaxDamageChancesNest = new List<float>();
                List<List<int>> qSegmentRecommendedStatAmountsNest = new List<List<int>>();
                List<List<int>> qSegmentXPRewardsNest = new List<List<int>>();
                List<List<int>> qSegmentDPSMaxsNest = new List<List<int>>();
                List<List<int>> qSegmentDPSMinsNest = new List<List<int>>();

                if (quest.qSegments == null) {
                    Debug.Log(quest.location);
                }

                // Segment order is kept, so questsSegmentIndex still points to the same segment
                // after loading.
                foreach (QuestScript.QuestSegment segment in quest.qSegments) {
                    qSegmentDescriptionsNest.Add(segment.description);
                    qSegmentPrimaryStatsNest.Add(segment.PrimaryStat);
                    qSegmentStartingTravelsNest.Add(segment.startingTravel);
                    qSegmentBaseTimesToCompleteNest.Add(segment.baseTimeToComplete);
                    qSegmentModifiedTimesToCompleteNest.Add(segment.modifiedTimeToComplete);
                    qSegmentMinDamageChancesNest.Add(segment.minDamageChance);
                    qSegmentMaxDamageChancesNest.Add(segment.maxDamageChance);

                    qSegmentRecommendedStatAmountsNest.Add(segment.recommendedStatAmount.threeDigitValues);
                    qSegmentXPRewardsNest.Add(segment.xpReward.threeDigitValues);
                    qSegmentDPSMinsNest.Add(segment.dpsMin.threeDigitValues);
                    qSegmentDPSMaxsNest.Add(segment.dpsMax.threeDigitValues);
                }
                localSaveData.qSegmentDescriptions.Add(qSegmentDescriptionsNest);
                localSaveData.qSegmentPrimaryStats.Add(qSegmentPrimaryStatsNest);
                localSaveData.qSegmentStartingTravels.Add(qSegmentStartingTravelsNest);
                localSaveData.qSegmentBaseTimesToComplete.Add(qSegmentBaseTimesToCompleteNest);
                localSaveData.qSegmentModifiedTimesToComplete.Add(qSegmentModifiedTimesToCompleteNest);
                localSaveData.qSegmentMinDamageChances.Add(qSegmentMinDamageChancesNest);
                localSaveData.qSegmentMaxDamageChances.Add(qSegmentMaxDamageChancesNest);
                localSaveData.qSegmentRecommendedStatAmounts.Add(qSegmentRecommendedStatAmountsNest);
                localSaveData.qSegmentXPRewards.Add(qSegmentXPRewardsNest);
                localSaveData.qSegmentDPSMaxs.Add(qSegmentDPSMaxsNest);
                localSaveData.qSegmentDPSMins.Add(qSegmentDPSMinsNest);
            }
        }

        // Chooses the save timestamp. Once a start time exists, it is that time plus
        // Time.timeSinceLevelLoad; for example, a start at 10:00:00 and 90 seconds of play give
        // 10:01:30. Otherwise server time through IdleTime is tried, and if that fails the local
        // clock is used.
        if (loadedDateTime.Year > 2000) {
            localSaveData.dateTimeOfLastSave = loadedDateTime.AddSeconds(Time.timeSinceLevelLoad);
        } else if (IdleTime.SetTime()) {
            localSaveData.dateTimeOfLastSave = IdleTime.GetTime();
        } else {
            Debug.Log("Unable to get server time!");
            localSaveData.dateTimeOfLastSave = System.DateTime.Now;
        }

        // Creates the Saves folder under Application.persistentDataPath on first use, so
        // File.Create has a folder to write into.
        if (!System.IO.Directory.Exists(dataPath + "/Saves"))
            System.IO.Directory.CreateDirectory(dataPath + "/Saves");

        // Writes the main save, replacing any existing save.binary.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(dataPath + "/Saves/" + "save.binary");
        bf.Serialize(file, localSaveData);
        file.Close();

        //save game backup
        if (LastSaveIndex < 19) {
            // Backups rotate through 20 slots: an index below 19 advances by one, and 19 wraps to
            // 0. LoadData tries these files in order when the main save cannot be read.
            LastSaveIndex++;
        } else {
            LastSaveIndex = 0;
        }
        // The same IAGSaveData object is serialized a second time into the backup slot chosen
        // above.
        bf = new BinaryFormatter();
        file = File.Create(dataPath + "/Saves/" + "backup_save_" + LastSaveIndex + ".binary");
        bf.Serialize(file, localSaveData);
        file.Close();
    }

    /// <summary>
    /// Returns one of ten verbs for the idle report, chosen by Rand.Next(10), which yields 0 to 9.
    /// Rand must already be seeded by Awake.
    /// </summary>
    private static string randomPastTenseDefeatWord() {
        int rand = Rand.Next(10);
        if (rand == 0)
            return "defeated";
        if (rand == 1)
            return "destroyed";
        if (rand == 2)
            return "wiped out";
        if (rand == 3)
            return "killed";
        if (rand == 4)
            return "crushed";
        if (rand == 5)
            return "mutilated";
        if (rand == 6)
            return "wrecked";
        if (rand == 7)
            return "demolished";
        if (rand == 8)
            return "ousted";
        if (rand == 9)
            return "pulverized";
        return "slew";
    }

    /// <summary>
    /// Cycles the view between the first town, the second town and the arena. From the first town
    /// it goes to the second town. From the second town it goes to the arena when BossLevelBeaten
    /// is at least 8, and otherwise back to the first town. From the arena it goes back to the
    /// first town. The chosen view's background becomes the Town ScrollRect's content and its quest
    /// list is placed on screen; the others are parked under temporary panels or moved off screen.
    /// </summary>
    public void ToggleArena() {
        // The first town is picked when leaving the arena, or when in the second town with fewer
        // than 8 bosses beaten. For example, InTown2 with BossLevelBeaten 5 resets both flags.
        if (InArena || (InTown2 && TavernScript.BossLevelBeaten < 8)) {
            InArena = false;
            InTown2 = false;
        } else if (InTown2 && TavernScript.BossLevelBeaten >= 8) {
            // Arena is only reachable from the second town after 8 boss levels have been beaten.
            InArena = true;
            InTown2 = false;
        } else if (!InTown2) {
            // Starting from the first town, which is any state with InTown2 false that the earlier
            // branches did not catch, the next view is the second town.
            InTown2 = true;
            InArena = false;
        }

        if (InArena) {

            //change background
            GameObject.Find("SkyBackground").transform.SetParent(GameObject.Find("tempSkyPanel").transform, false);
            // Moving the arena background under Town and making it the ScrollRect content is what
            // switches the visible scene; its sizeDelta is copied from the sky background so it
            // scrolls over the same area.
            GameObject.Find("ArenaBackground").transform.SetParent(GameObject.Find("Town").transform, false);
            GameObject.Find("Town").transform.GetComponent<ScrollRect>().content = GameObject.Find("ArenaBackground").transform.GetComponent<RectTransform>();
            GameObject.Find("ArenaBackground").transform.GetComponent<RectTransform>().sizeDelta = GameObject.Find("SkyBackground").transform.GetComponent<RectTransform>().sizeDelta;

            // The second town's background is parked too, so only the arena background remains
            // under Town.
            GameObject.Find("SkyBackground2").transform.SetParent(GameObject.Find("tempSkyPanel2").transform, false);

            // Lets ArenaScript set up its panel once the arena background is in place.
            ArenaScript.SetPanel();

            //switch quest tray
            GameObject.Find("QuestList").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 206f);
            // In the arena the first town's quest list stays on screen at y 206, and the second
            // list is moved to x -1000 and reparented to the main canvas, out of the quest panel.
            GameObject.Find("QuestList2").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1000, 240.5f);
            GameObject.Find("QuestList").transform.SetParent(GameObject.Find("QuestListParent").transform, false);
            GameObject.Find("QuestList2").transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            // Sets the toggle button's image for the arena state.
            GameObject.Find("arenaButton").transform.Find("Image (1)").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("TownImages/Tavern1");

        } else if (InTown2) {
            // The second town's background becomes Town's content, while the arena and first-town
            // backgrounds are parked on the two temporary panels.
            GameObject.Find("SkyBackground2").transform.SetParent(GameObject.Find("Town").transform, false);
            GameObject.Find("ArenaBackground").transform.SetParent(GameObject.Find("tempSkyPanel").transform, false);
            GameObject.Find("SkyBackground").transform.SetParent(GameObject.Find("tempSkyPanel2").transform, false);
            GameObject.Find("Town").transform.GetComponent<ScrollRect>().content = GameObject.Find("SkyBackground2").transform.GetComponent<RectTransform>();

            // Swaps the quest trays: the first list moves off screen to the canvas and the second
            // list sits at y 206 under QuestListParent.
            GameObject.Find("QuestList").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1000, 240.5f);
            GameObject.Find("QuestList2").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(1f, 206f);
            GameObject.Find("QuestList").transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            GameObject.Find("QuestList2").transform.SetParent(GameObject.Find("QuestListParent").transform, false);
            // The button image depends on whether the arena is unlocked (BossLevelBeaten of at
            // least 8).
            if (TavernScript.BossLevelBeaten < 8) {
                GameObject.Find("arenaButton").transform.Find("Image (1)").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("TownImages/Tavern1");
            } else {
                GameObject.Find("arenaButton").transform.Find("Image (1)").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("TownImages/Arena");
            }

        }  else //switches back to town
          {
            // Returns to the first town's sky background and parks the other two backgrounds.
            GameObject.Find("SkyBackground").transform.SetParent(GameObject.Find("Town").transform, false);
            GameObject.Find("ArenaBackground").transform.SetParent(GameObject.Find("tempSkyPanel").transform, false);
            GameObject.Find("SkyBackground2").transform.SetParent(GameObject.Find("tempSkyPanel2").transform, false);
            GameObject.Find("Town").transform.GetComponent<ScrollRect>().content = GameObject.Find("SkyBackground").transform.GetComponent<RectTransform>();

            // The second list is pushed to x -10000 here; the lists are not reparented in this
            // branch.
            GameObject.Find("QuestList").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 240.5f);
            GameObject.Find("QuestList2").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-10000, 240.5f);
            GameObject.Find("arenaButton").transform.Find("Image (1)").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("TownImages/Tavern1");
        }

        // Refreshes the quest count display after the active list has changed.
        TavernScript.SetQuestCount();
    }

    /// <summary>
    /// Free in-game gems are allowed while fewer than 10 have been collected today; the count
    /// resets on load when the day changes.
    /// </summary>
    public static bool FreeInGameGemsAvailable() {
        return gemsCollectedToday < 10;
    }

    /// <summary>
    /// Restores the game from save.binary on the first try, or from backup_save_(tryNumber - 2) on
    /// later tries, so try 2 reads backup 0 and try 21 reads backup 19. Any exception moves on to
    /// the next try up to 21, after which it returns false. A missing file runs FirstStart and
    /// returns false; on a retry, a missing backup also ends there rather than trying the next
    /// slot. On success it applies the elapsed time, rebuilds heroes and quests, shows the idle
    /// popup and calls PostLoad.
    /// </summary>
    public static bool LoadData(int tryNumber) {
        try {
            string dataPath = Application.persistentDataPath;

            string saveName = "/Saves/" + "save.binary";
            // Any try after the first switches to a backup path.
            if (tryNumber > 1) {
                //save game backup
                saveName = "/Saves/" + "backup_save_" + (tryNumber - 2) + ".binary";
                Debug.Log("New Path" + saveName);
            }

            // Only an existing file is deserialized; the else branch at the end treats a missing
            // file as a new game.
            if (File.Exists(dataPath + saveName)) {


                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(dataPath + saveName, FileMode.Open);
                // The finally block closes the stream even when deserialization throws; the
                // exception then reaches the outer catch and the next backup is tried.
                try {
                    localSaveData = (IAGSaveData)bf.Deserialize(file);
                } finally {
                    file.Close();
                }

                // Seconds between the saved timestamp and now, later used to advance or reduce
                // every timer. It is clamped at zero further down.
                float secondsSinceLastSave;

                // With server time, the elapsed time and loadedDateTime both come from the server,
                // so later saves are stamped relative to server time.
                if (IdleTime.SetTime()) {
                    secondsSinceLastSave = (float)(IdleTime.GetTime() - localSaveData.dateTimeOfLastSave).TotalSeconds;
                    loadedDateTime = IdleTime.GetTime();

                    // The daily gem count resets when the weekday differs, or when the weekday
                    // matches but the dates are 24 hours or more apart, such as exactly a week
                    // later. A save at 23:00 loaded at 01:00 the next day resets because the
                    // weekday changed; the same date keeps the saved count.
                    if (localSaveData.dateTimeOfLastSave.Date.DayOfWeek != loadedDateTime.DayOfWeek) {
                        gemsCollectedToday = 0;
                    } else if ((loadedDateTime.Date - localSaveData.dateTimeOfLastSave.Date).TotalHours >= 24) {
                        gemsCollectedToday = 0;
                    } else {
                        gemsCollectedToday = localSaveData.gemsCollectedToday;
                    }
                } else {

                    // Without server time, the local clock gives the elapsed seconds;
                    // loadedDateTime and gemsCollectedToday keep their in-memory values.
                    MessageScript.ShowMessage("There is some difficulty connecting to the server...", 1.5f);
                    Debug.Log("There is some difficulty connecting to the server...");
                    secondsSinceLastSave = (float)(System.DateTime.Now - localSaveData.dateTimeOfLastSave).TotalSeconds;
                }

                // Purchases and one-time flags are restored before the timers.
                gemsCollectedLifetime = localSaveData.gemsCollectedLifetime;
                GemScript.GoldBoostPurchased = localSaveData.GoldBoostPurchaesed;
                GemScript.PrestigeBoostPurchased = localSaveData.PrestigeBoostPurchased;
                GemScript.IdleBoostPurchased = localSaveData.IdleBoostPurchased;
                GemScript.StarterPackPurchased = localSaveData.StarterPackPurchased;
                deathTextShown = localSaveData.deathTextShown;
                IAPPatched = localSaveData.IAPPatched;
                rateTurnedOff = localSaveData.rateOff;
                OptionsScript.SkillGameDisabled = localSaveData.skillGameDisabled;

                // A save stamped in the future, such as after the clock was moved back, counts as
                // zero time away instead of rewinding timers.
                if (secondsSinceLastSave < 0) secondsSinceLastSave = 0;

                LastSaveIndex = localSaveData.lastSaveIndex;
                // A saved slot of 0 is turned into -1, so the next SaveData increments it back to
                // 0 and overwrites backup_save_0 rather than moving on to slot 1.
                if (LastSaveIndex == 0)
                    LastSaveIndex = -1;

                userName = localSaveData.userName;

                TavernScript.BossLevelBeaten = localSaveData.bossLevelBeaten;
                TavernScript.BossLevelBeaten2 = localSaveData.bossLevelBeaten2;
                TavernUpgradeScript.rewardReceived = localSaveData.bossRewardCollected;

                ArenaScript.rank = localSaveData.arenaRank;
                // The arena challenge timer counts up, so the time away is added to it.
                ArenaScript.timeSinceChallenge = localSaveData.timeSinceArenaChallenge + secondsSinceLastSave;
                ArenaScript.prizeClaimed = localSaveData.arenaPrizeClaimed;
                
                OptionsScript.MusicOn = localSaveData.MusicOn;
                OptionsScript.SoundEffectsOn = localSaveData.SoundEffectsOn;

                // Restores the audio settings and applies them at once by turning off whatever was
                // saved as off.
                if (!OptionsScript.MusicOn) {
                    OptionsScript.TurnOffMusic();
                }
                if (!OptionsScript.SoundEffectsOn) {
                    OptionsScript.TurnOffSoundEffects();
                }

                // Statue scripts must already be found by Start, since they are written here
                // without null checks.
                statueScript1.level = localSaveData.statue1Level;
                statueScript1.type = localSaveData.statue1Type;
                statueScript2.level = localSaveData.statue2Level;
                statueScript2.type = localSaveData.statue2Type;

                // The loaded digit list is put into the existing GoldPieces object; lastGoodGold
                // then gets a separate copy.
                GoldPieces.threeDigitValues = localSaveData.goldThreeDigs;
                lastGoodGold = new IdleNumber(GoldPieces);
                Prestige.threeDigitValues = localSaveData.prestigeThreeDigs;
                Gems.threeDigitValues = localSaveData.gemsThreeDigs;

                TavernLevel = localSaveData.tavernLevel;
                tavern2Level = localSaveData.tavern2Level;
                TavernScript.Quest3Unlocked = localSaveData.TavernQuest3Unlocked;
                TavernScript.Hero3Unlocked = localSaveData.TavernHero3Unlocked;
                // Quest limits are derived from the tavern levels, not read from the save. Both
                // counts restart at zero and grow as the saved quests are placed into the grids
                // below.
                MaxQuests = 5 + TavernLevel / 2;
                MaxQuests2 = 3 + tavern2Level / 2;
                NumberOfQuests = 0;
                NumberOfQuests2 = 0;

                tutorialID = localSaveData.TutorialID;

                // Building levels are restored before their SetBuilding calls further down.
                MarketScript.MarketLevel = localSaveData.marketLevel;

                BlacksmithScript.Level = localSaveData.blacksmithLevel;

                ApothecaryScript.Level = localSaveData.apothecaryLevel;
                // A saved recipe array that is null or empty is ignored, leaving the arrays
                // already in ApothecaryScript in place.
                if (localSaveData.knownRecipes != null && localSaveData.knownRecipes.Length > 0) {
                    ApothecaryScript.knownRecipes = localSaveData.knownRecipes;
                }

                ApothecaryScript.Level2 = localSaveData.apothecaryLevel2;
                if (localSaveData.knownRecipes2 != null && localSaveData.knownRecipes2.Length > 0) {
                    ApothecaryScript.knownRecipes2 = localSaveData.knownRecipes2;
                }

                MineScript.Level = localSaveData.mineLevel;
                // Ability timers are reduced by the time away and may go below zero;
                // SetEffectImages and the other checks here treat anything not above zero as
                // inactive.
                MineScript.abilityStatsTimeLeft = localSaveData.MineStatsLeft - secondsSinceLastSave;
                MineScript.abilityArmourTimeLeft = localSaveData.MineArmourLeft - secondsSinceLastSave;

                ForestScript.Level = localSaveData.forestLevel;
                ForestScript.abilityRegenLeft = localSaveData.ForestRegenLeft - secondsSinceLastSave;
                ForestScript.abilityStatsTimeLeft = localSaveData.ForestStatsLeft - secondsSinceLastSave;

                // Temple ability timers are reduced the same way.
                TempleScript.Level = localSaveData.templeLevel;
                TempleScript.abilityBoostTimeLeft = localSaveData.TempleBoostLeft - secondsSinceLastSave;
                TempleScript.abilityPietyTimeLeft = localSaveData.TemplePietyLeft - secondsSinceLastSave;
                TempleScript.abilityStatsTimeLeft = localSaveData.TempleStatsLeft - secondsSinceLastSave;

                DojoScript.level = localSaveData.dojoLevel;
                // Dojo training time counts up, so the time away is added; SetBuilding then
                // refreshes the dojo with the restored values.
                DojoScript.timeTrained = localSaveData.timeDojoTrained + secondsSinceLastSave;
                DojoScript.trainingType = localSaveData.dojoTrainingType;
                DojoScript.SetBuilding();

                // At least 2 bedrooms are kept even if the save holds a smaller number; setHeroMax
                // then applies the value.
                GuildHallScript.heroMax = Math.Max(2, localSaveData.roomsUnlocked);
                GuildHallScript.T2GH1Built = localSaveData.town2Guildhall1Built;
                GuildHallScript.T2GH2Built = localSaveData.town2Guildhall2Built;
                GuildHallScript.setHeroMax();

                // Clears the report before the mines, forest, temple, quests and statues append to
                // it.
                idleInfo = string.Empty;

                // Plant counts are restored before the offline plant growth below adds more.
                ApothecaryScript.numPlant1 = localSaveData.plant1;
                ApothecaryScript.numPlant2 = localSaveData.plant2;
                ApothecaryScript.numPlant3 = localSaveData.plant3;
                ApothecaryScript.numPlant4 = localSaveData.plant4;
                ApothecaryScript.numPlant5 = localSaveData.plant5;
                ApothecaryScript.numPlant6 = localSaveData.plant6;
                ApothecaryScript.numPlant7 = localSaveData.plant7;
                ApothecaryScript.numPlant8 = localSaveData.plant8;

                GuildHallScript.setBuilding();

                // First-town tavern timers are reduced by the time away and floored at 0.
                // Second-town timers are floored at 2 seconds, so a saved 30 with 100 seconds away
                // becomes 0 in the first town and 2 in the second.
                TavernScript.secondsToHeroUpdate = Math.Max(0f, localSaveData.secondsToHeroChange - secondsSinceLastSave);
                TavernScript.secondsToQuestUpdate = Math.Max(0f, localSaveData.secondsToQuestChange - secondsSinceLastSave);

                TavernScript.secondsToHeroUpdate2 = Math.Max(2f, localSaveData.secondsToHeroChange2 - secondsSinceLastSave);
                TavernScript.secondsToQuestUpdate2 = Math.Max(2f, localSaveData.secondsToQuestChange2 - secondsSinceLastSave);

                // Idle totals start at zero and are filled by the quest and statue passes below.
                idleGold = new IdleNumber(0);
                idlePrestige = new IdleNumber(0);

                // Achievement lists are taken from the save by reference; PostLoad replaces any
                // null ones with empty lists.
                questsTaken = localSaveData.questsTaken;
                highestQuestLevels = localSaveData.highestQuestLevels;
                rewardReady = localSaveData.rewardReady;
                prestigeRewardReady = localSaveData.prestigeAchievementRewardReady;
                gemRewardReady = localSaveData.gemRewardReady;

                // The animation is triggered once for each reward flagged as ready, so two ready
                // rewards trigger it twice.
                if (rewardReady != null) {
                    foreach (bool reward in rewardReady) {
                        if (reward) {
                            AchievementsScript.AnimateExlam();
                        }
                    }
                }

                // Chest lists become the deserialized lists. TapAmount and the bonus functions
                // loop over Trophies, so a null list there would throw in those functions.
                ChestScript.ConsumableItems = localSaveData.consumableItems;
                ChestScript.Equipment = localSaveData.equipment;
                ChestScript.Trophies = localSaveData.trophies;

                // builderLevel is restored before the lists are cleared, because AddConstruction
                // rejects jobs once the count reaches builderLevel.
                builderLevel = localSaveData.builderLevel;
                // All four construction lists are reset together so their indexes stay aligned as
                // AddConstruction fills them again.
                builderLocation = new List<string>();
                builderTimes = new List<float>();
                constructionPrefabs = new List<GameObject>();
                builderTimeTexts = new List<Text>();

                //buildings loading
                bool tavernBuilding = false;
                // Each saved job is re-added with its saved remaining time, and then the UI of the
                // building under construction is adjusted. tavernBuilding records whether the
                // tavern is being built, which blocks the boss-quest popup further down.
                if (localSaveData.builderTimes != null) {
                    for (int i = 0; i < localSaveData.builderTimes.Count; i++) {
                        // AddConstruction may return false, for example when the building name is
                        // unknown or no builder is free; the job is then simply dropped.
                        AddConstruction(localSaveData.builderLocations[i], localSaveData.builderTimes[i]);
                        if (localSaveData.builderLocations[i].Contains("guildHallBedroom")) {
                            //hide the +button
                            string building = localSaveData.builderLocations[i];
                            // First-town bedrooms: while the room is being built, its add button
                            // is hidden and the bedroom panel made fully transparent.
                            GameObject bedroomPanel = GameObject.Find("guildHallImage").transform.Find(building).gameObject;

                            if (bedroomPanel.transform.Find("buttonAddRoom") != null) {
                                bedroomPanel.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                bedroomPanel.transform.Find("bedroomPanel").transform.GetComponent<Image>().color =
                                    new Color(1, 1, 1, 0f);
                            }
                        } else if (localSaveData.builderLocations[i].Contains("town2GuildHallBedroom")) {
                            // Second-town bedroom jobs map to panel objects named town2Guildhall1
                            // and town2Guildhall2, and their upgrade buttons are destroyed.
                            string bedroomPanelName = string.Empty;
                            if (localSaveData.builderLocations[i] == "town2GuildHallBedroom1") {
                                bedroomPanelName = "town2Guildhall1";
                            } else if (localSaveData.builderLocations[i] == "town2GuildHallBedroom2") {
                                bedroomPanelName = "town2Guildhall2";
                            }

                            GameObject bedroomPanel = GameObject.Find(bedroomPanelName).gameObject;

                            if (bedroomPanel.transform.Find("buttonUpgrade") != null) {
                                GameObject.Destroy(bedroomPanel.transform.Find("buttonUpgrade").gameObject);
                            }
                        } else if (localSaveData.builderLocations[i].Contains("tavern")) {
                            // Matches the exact lowercase "tavern" job only; "Tavern 2" starts
                            // with a capital and does not contain "tavern".
                            tavernBuilding = true;
                        } else if (localSaveData.builderLocations[i] == "Statue 0") {
                            // Statue jobs are identified by their full string, "Statue 0" or
                            // "Statue 1".
                            statueScript1.UnderConstruction = true;
                        } else if (localSaveData.builderLocations[i] == "Statue 1") {
                            statueScript2.UnderConstruction = true;
                        }
                    }

                    // Time away is scaled up when the mines' construction ability was running: 1 +
                    // 0.2 × mine level × the share of the time away it covered, capped at 1. Mine
                    // level 3, 300 seconds of ability left and 600 seconds away give 1 + 0.6 × 0.5
                    // = 1.3, so the jobs advance by 780 seconds.
                    float multiplier = 1f;
                    if (localSaveData.MineConstructionLeft > 0) {
                        multiplier = 1f + .20f * MineScript.Level * Math.Min(1, localSaveData.MineConstructionLeft / secondsSinceLastSave);
                    }
                    // Advancing all jobs at once may finish some of them right here, with their
                    // completion effects and messages.
                    UpdateConstruction(secondsSinceLastSave * multiplier);
                    // The ability timer is reduced by the real time away, not the scaled time, and
                    // may go negative.
                    MineScript.abilityConstructionTimeLeft = localSaveData.MineConstructionLeft - secondsSinceLastSave;
                }

                TavernScript.SetSign();

                // Marketplace inventory and restock timer are restored only when the market has
                // been built (level above 0).
                MarketScript.setBuilding();
                if (MarketScript.MarketLevel > 0) {
                    MarketScript.SetInventory(localSaveData.marketItem1, localSaveData.marketItem2, localSaveData.marketItem3);
                    MarketScript.secondsToNewItems = Math.Max(0f, localSaveData.secondsToMarketChange - secondsSinceLastSave);
                }

                BlacksmithScript.setBuilding();
                // A blacksmith item in progress is resumed with its remaining time reduced by the
                // time away; with no item, the timer is cleared.
                if (localSaveData.blacksmithItemName != null && localSaveData.blacksmithItemName != string.Empty) {
                    BlacksmithScript.SetItem(localSaveData.blacksmithItemName, localSaveData.secondsToBlacksmithFinish - secondsSinceLastSave);
                } else {
                    BlacksmithScript.secondsToFinishUpgrade = 0f;
                }

                // The first apothecary slot resumes its item the same way, passing slot number 1.
                ApothecaryScript.SetBuilding();
                if (localSaveData.apothecaryItemName != null && localSaveData.apothecaryItemName != string.Empty) {
                    ApothecaryScript.SetItem(localSaveData.apothecaryItemName, localSaveData.secondsToApothecaryFinish - secondsSinceLastSave, 1);
                } else {
                    ApothecaryScript.secondsToFinishItem = 0f;
                }
                if (ApothecaryScript.Level > 0) {
                    // Plants grown while away equal the time away × IdleMultiplier / seconds per
                    // plant, truncated. At most 3 are added to the first apothecary, so 3600
                    // seconds at 0.25 with 300 seconds per plant gives 3.
                    int numPlantToAdd = (int)(secondsSinceLastSave * IdleMultiplier() / ApothecaryScript.timePerPlant);
                    if (numPlantToAdd > 0) {
                        for (int i = 0; i < 3 && i < numPlantToAdd; i++) {
                            ApothecaryScript.AddPlant();
                        }
                    }
                }

                // The second apothecary slot is restored the same way, passing slot number 2.
                if (localSaveData.apothecaryItemName2 != null && localSaveData.apothecaryItemName2 != string.Empty) {
                    ApothecaryScript.SetItem(localSaveData.apothecaryItemName2, localSaveData.secondsToApothecaryFinish2 - secondsSinceLastSave, 2);
                } else {
                    ApothecaryScript.secondsToFinishItem2 = 0f;
                }
                if (ApothecaryScript.Level2 > 0) {
                    // The second apothecary adds at most 2 plants for the time away.
                    int numPlantToAdd = (int)(secondsSinceLastSave * IdleMultiplier() / ApothecaryScript.timePerPlant2);
                    if (numPlantToAdd > 0) {
                        for (int i = 0; i < 2 && i < numPlantToAdd; i++) {
                            ApothecaryScript.AddPlant2();
                        }
                    }
                }

                // Signs and statues are refreshed once the construction state is known.
                BuildersScript.SetSign();

                statueScript1.SetBuilding();
                statueScript2.SetBuilding();

                // Each mine resource is restored only if its saved digit list exists, so an older
                // save without these lists keeps the current values.
                if (localSaveData.MineCopper != null) {
                    MineScript.Copper.threeDigitValues = localSaveData.MineCopper;
                }
                if (localSaveData.MineIron != null) {
                    MineScript.Iron.threeDigitValues = localSaveData.MineIron;
                }
                if (localSaveData.MineSilver != null) {
                    MineScript.Silver.threeDigitValues = localSaveData.MineSilver;
                }
                if (localSaveData.MineGold != null) {
                    MineScript.Gold.threeDigitValues = localSaveData.MineGold;
                }

                // The mine, forest and temple buildings are refreshed; the forest food and temple
                // piety digits are restored after their SetBuilding calls.
                MineScript.SetBuilding();

                ForestScript.SetBuilding();
                if (localSaveData.ForestFood != null) {
                    ForestScript.Food.threeDigitValues = localSaveData.ForestFood;
                }

                TempleScript.SetBuilding();
                if (localSaveData.TemplePiety != null) {
                    TempleScript.Piety.threeDigitValues = localSaveData.TemplePiety;
                }

                // Collects the sprite names of heroes whose quests report idle progress.
                List<string> usedSprites = new List<string>();
                HeroObject.HighHeroID = localSaveData.highHeroID;
                //guildhall heroes
                for (int i = 0; i < localSaveData.heroNames.Count; i++) {
                    // One HeroPrefab is instantiated per saved hero, and every field is copied
                    // from index i of the parallel hero lists.
                    GameObject heroPrefab = (GameObject)Instantiate(Resources.Load("HeroPrefab"));
                    HeroObject hero = heroPrefab.transform.GetComponent<HeroObject>();

                    heroPrefab.transform.position = new Vector2(0, 0);

                    hero.Name = localSaveData.heroNames[i];
                    hero.Class = localSaveData.heroClasses[i];
                    hero.Rarity = localSaveData.heroRarities[i];
                    hero.weaponName = localSaveData.heroWeaponNames[i];
                    hero.armourName = localSaveData.heroArmourNames[i];
                    // Equipment objects are recreated from the saved weapon and armour names
                    // rather than stored.
                    hero.weapon = new EquipmentObject(hero.weaponName);
                    hero.armour = new EquipmentObject(hero.armourName);
                    hero.SpriteName = localSaveData.heroSpriteNames[i];
                    hero.location = localSaveData.heroLocations[i];
                    hero.quote = localSaveData.heroQuotes[i];
                    hero.currentQuestID = localSaveData.heroCurrentQuestIDs[i];
                    hero.bedroomNumber = localSaveData.heroBedroomNumbers[i];
                    hero.strengthLevelRate = localSaveData.heroStrengthLevelRates[i];
                    hero.witsLevelRate = localSaveData.heroWitLevelRates[i];
                    hero.speedLevelRate = localSaveData.heroSpeedLevelRates[i];
                    hero.healthLevelRate = localSaveData.heroHealthLevelRates[i];
                    hero.heroID = localSaveData.heroIDs[i];

                    // Each stat IdleNumber is rebuilt from its saved digit list.
                    hero.heroLevel = new IdleNumber(localSaveData.heroLevels[i]);
                    hero.maxBaseHealth = new IdleNumber(localSaveData.heroMaxBaseHealths[i]);
                    hero.baseStrength = new IdleNumber(localSaveData.heroBaseStrengths[i]);
                    hero.baseSpeed = new IdleNumber(localSaveData.heroBaseSpeeds[i]);
                    hero.baseIntelligence = new IdleNumber(localSaveData.heroBaseWits[i]);
                    hero.currentBaseHealth = new IdleNumber(localSaveData.heroCurrentBaseHealths[i]);
                    hero.HireGoldCost = new IdleNumber(localSaveData.heroHireGoldCosts[i]);
                    hero.HireMinimumPrestige = new IdleNumber(localSaveData.heroHirePrestigeCosts[i]);
                    // Gem costs are read only when the save has that list.
                    if (localSaveData.heroHireGemCosts != null) {
                        hero.HireGemCost = localSaveData.heroHireGemCosts[i];
                    }
                    hero.Experience = new IdleNumber(localSaveData.heroExperiences[i]);
                    // Travel-home time counts up, so the time away is added and the result floored
                    // at 0.
                    hero.timeTravelledHome = Math.Max(0f, localSaveData.heroTimesTravelledHome[i] + secondsSinceLastSave);
                    hero.timeToTravel = localSaveData.heroTimeToTravel[i];

                    // Sprites are looked up by name under Resources/HeroImages; an unknown name
                    // leaves the image null.
                    hero.heroImage = Resources.Load<Sprite>("HeroImages/" + hero.SpriteName);

                    heroPrefab.gameObject.transform.GetComponent<Image>().sprite = hero.heroImage;
                    // The level label on the prefab shows the restored level through
                    // StringVersionA.
                    heroPrefab.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = hero.heroLevel.StringVersionA();

                    // Tavern heroes are placed by the substring in their location. "Tavern 1" does
                    // not match "Tavern2 1" because of the digit between the word and the space,
                    // so the first-town and second-town checks do not overlap.
                    if (hero.location.Contains("Tavern 1")) {
                        TavernScript.tavern1Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel1").transform, false);
                    } else if (hero.location.Contains("Tavern 2")) {
                        TavernScript.tavern2Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel2").transform, false);
                    } else if (hero.location.Contains("Tavern 3")) {
                        TavernScript.tavern3Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel3").transform, false);
                    } else if (hero.location.Contains("Tavern 4")) {
                        TavernScript.tavern4Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel4").transform, false);
                    } else if (hero.location.Contains("Tavern2 1")) {
                        TavernScript.tavern2_1Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel21").transform, false);
                    } else if (hero.location.Contains("Tavern2 2")) {
                        TavernScript.tavern2_2Hero = hero;
                        heroPrefab.transform.SetParent(GameObject.Find("heroPanel22").transform, false);
                    } else if (hero.bedroomNumber == 1) {
                        GuildHallScript.AddHero(hero, 1, hero.location);
                        // Skill cooldowns are reduced by the time away. A cooldown still above
                        // zero marks the skill as not ready; otherwise skillReady is left
                        // unchanged.
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }

                        // Bedrooms 1 and 2 look up their panel by name here; the later branches
                        // use hero.bedroomPanel as it stands after AddHero.
                        hero.bedroomPanel = GameObject.Find("bedroomPanel1");

                        // A hero who is travelling is parked at (10000, 10000), far off screen,
                        // and the bedroom panel shows the hero's image faded to 0.45 alpha.
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            // Heroes working at the mines, forest, temple ("Gods") or dojo are
                            // handed to that building's script, which the idle collection below
                            // checks through assignedHero.
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 2) {
                        // Same restoration as bedroom 1: add the hero, resume the skill cooldown,
                        // find bedroomPanel2, then place the hero by location.
                        GuildHallScript.AddHero(hero, 2, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        hero.bedroomPanel = GameObject.Find("bedroomPanel2");
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 3) {
                        // Bedrooms 3 to 10 repeat the same steps with their own room number.
                        GuildHallScript.AddHero(hero, 3, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 4) {
                        GuildHallScript.AddHero(hero, 4, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 5) {
                        GuildHallScript.AddHero(hero, 5, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 6) {
                        GuildHallScript.AddHero(hero, 6, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 7) {
                        GuildHallScript.AddHero(hero, 7, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 8) {
                        GuildHallScript.AddHero(hero, 8, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 9) {
                        GuildHallScript.AddHero(hero, 9, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    } else if (hero.bedroomNumber == 10) {
                        GuildHallScript.AddHero(hero, 10, hero.location);
                        if (hero.skill != null && localSaveData.heroSkillCooldowns != null && localSaveData.heroSkillCooldowns.Count > 0) {
                            hero.skill.timeToCooldown = localSaveData.heroSkillCooldowns[i] - secondsSinceLastSave;
                            if (hero.skill.timeToCooldown > 0) {
                                hero.skill.skillReady = false;
                            }
                        }
                        if (hero.location.Contains("Travel")) {
                            heroPrefab.transform.SetParent(hero.bedroomPanel.transform.parent.transform);
                            heroPrefab.gameObject.transform.position = new Vector2(10000, 10000);
                            hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
                            hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        } else if (hero.location.Contains("Mines")) {
                            MineScript.SetHero(hero);
                        } else if (hero.location.Contains("Forest")) {
                            ForestScript.SetHero(hero);
                        } else if (hero.location.Contains("Gods")) {
                            TempleScript.SetHero(hero);
                        } else if (hero.location.Contains("Dojo")) {
                            DojoScript.SetHero(hero);
                        }
                    }

                    // The hero prefab takes the bedroom panel's scale whenever a panel is known.
                    if (hero.bedroomPanel != null) {
                        heroPrefab.transform.localScale = hero.bedroomPanel.transform.localScale;
                    }
                }

                // Mine output while away is awarded in 10-second ticks of idle-scaled time: 3600
                // seconds at a 0.25 multiplier is 900 seconds, or 90 ticks. Each metal gets
                // CollectAmount × ticks × its chance, truncated to an int. Copper uses a fixed 0.4
                // share and is never less than 1.
                if (MineScript.assignedHero != null) {
                    IdleNumber copperToAdd = new IdleNumber();
                    IdleNumber ironToAdd = new IdleNumber();
                    IdleNumber silverToAdd = new IdleNumber();
                    IdleNumber goldToAdd = new IdleNumber();

                    // No reward is given for 10 idle-scaled seconds or fewer.
                    if ((secondsSinceLastSave * IdleMultiplier()) > 10) {
                        int timesLooped = (int)((secondsSinceLastSave * IdleMultiplier()) / 10f);
                        if (timesLooped > 0) {
                            goldToAdd.AddNumber((int)((MineScript.CollectAmount(false) * timesLooped * MineScript.GoldChance())));
                            silverToAdd.AddNumber((int)((MineScript.CollectAmount(false) * timesLooped * MineScript.SilverChance())));
                            ironToAdd.AddNumber((int)((MineScript.CollectAmount(false) * timesLooped * MineScript.IronChance())));
                            copperToAdd.AddNumber((int)Math.Max(MineScript.CollectAmount(false) * timesLooped * 0.4f, 1f));

                            // The report names the assigned hero and lists only resources of at
                            // least 1.
                            string information = MineScript.assignedHero.Name + " labored in the mines and collected ";
                            if (copperToAdd.IsGreaterThanOrEqualTo(1)) {
                                information += copperToAdd.StringVersionC() + " Copper";
                            }
                            if (ironToAdd.IsGreaterThanOrEqualTo(1)) {
                                information += ", " + ironToAdd.StringVersionC() + " Iron";
                            }
                            if (silverToAdd.IsGreaterThanOrEqualTo(1)) {
                                information += ", " + silverToAdd.StringVersionC() + " Silver";
                            }
                            if (goldToAdd.IsGreaterThanOrEqualTo(1)) {
                                information += ", " + goldToAdd.StringVersionC() + " Gold";
                            }
                            information += ".";

                            // The totals are added to the mine's stores after the report text is
                            // built from them.
                            MineScript.Gold.AddNumber(goldToAdd);
                            MineScript.Silver.AddNumber(silverToAdd);
                            MineScript.Iron.AddNumber(ironToAdd);
                            MineScript.Copper.AddNumber(copperToAdd);
                            idleInfo += information + "\n\n";
                        }
                    }
                }

                // Forest food follows the same tick rule: CollectAmount × ticks, truncated.
                if (ForestScript.assignedHero != null) {
                    IdleNumber foodToAdd = new IdleNumber();
                    if ((secondsSinceLastSave * IdleMultiplier()) > 10) {
                        int timesLooped = (int)((secondsSinceLastSave * IdleMultiplier()) / 10f);
                        if (timesLooped > 0) {
                            foodToAdd.AddNumber((int)(ForestScript.CollectAmount(false) * timesLooped));

                            string information = ForestScript.assignedHero.Name + " hunted in the forest, and gathered " + foodToAdd.StringVersionC() + " food.";

                            ForestScript.Food.AddNumber(foodToAdd);
                            idleInfo += information + "\n\n";
                        }
                    }
                }

                // Temple piety follows the same tick rule.
                if (TempleScript.assignedHero != null) {
                    IdleNumber pietyToAdd = new IdleNumber();
                    if ((secondsSinceLastSave * IdleMultiplier()) > 10) {
                        int timesLooped = (int)((secondsSinceLastSave * IdleMultiplier()) / 10f);
                        if (timesLooped > 0) {
                            pietyToAdd.AddNumber((int)(TempleScript.CollectAmount(false) * timesLooped));

                            string information = TempleScript.assignedHero.Name + " prayed to the gods, and received " + pietyToAdd.StringVersionC() + " piety.";

                            TempleScript.Piety.AddNumber(pietyToAdd);
                            idleInfo += information + "\n\n";
                        }
                    }
                }

                // Rebuilds each saved quest. Quests with a tavernIndex above 0 use
                // TavernQuestPrefab, whose inner questPrefab carries the QuestScript; others use a
                // plain QuestPrefab. Fields are then copied from index i of the parallel quest
                // lists.
                QuestScript.HighQuestID = localSaveData.highQuestID;
                for (int i = 0; i < localSaveData.questNames.Count; i++) {

                    GameObject newQuestPrefab;
                    QuestScript newQuest;
                    if (localSaveData.tavernIndexes[i] > 0) {
                        newQuestPrefab = (GameObject)Instantiate(Resources.Load("TavernQuestPrefab"));
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetQuestBasic();
                        // For tavern quests, the QuestScript lives on the inner quest object, not
                        // on the instantiated root.
                        newQuest = newQuestPrefab.transform.GetComponent<TavernQuestScript>().questPrefab.gameObject.transform.GetComponent<QuestScript>();

                        // The level label belongs to the tavern prefab's own layout.
                        newQuestPrefab.transform.Find("textQuestLevel").transform.GetComponent<Text>().text = localSaveData.questLevels[i].ToString();
                    } else {
                        newQuestPrefab = (GameObject)Instantiate(Resources.Load("QuestPrefab"));
                        newQuest = newQuestPrefab.transform.GetComponent<QuestScript>();
                    }


                    //normal quest
                    if (localSaveData.arenaQuest != null) {
                        // Optional lists are read only when present, so saves that lack them still
                        // load.
                        newQuest.arenaQuest = localSaveData.arenaQuest[i];
                    }
                    if (localSaveData.town2Quest != null) {
                        newQuest.town2Quest = localSaveData.town2Quest[i];
                    }
                    // These lists are indexed without null checks, so the save must contain them.
                    newQuest.Tier = localSaveData.tiers[i];
                    newQuest.questLocked = localSaveData.questsLocked[i];
                    newQuest.QuestID = localSaveData.questIDs[i];
                    if (localSaveData.bossLevels != null)
                        newQuest.bossLevel = localSaveData.bossLevels[i];
                    newQuest.questLevel = localSaveData.questLevels[i];
                    newQuest.qSegmentIndex = localSaveData.questsSegmentIndex[i];
                    newQuest.tavernIndex = localSaveData.tavernIndexes[i];
                    newQuest.QuestName = localSaveData.questNames[i];
                    newQuest.QuestDescription = localSaveData.questDescriptions[i];
                    newQuest.location = localSaveData.questLocations[i];

                    // Reward digits are written into the quest's existing IdleNumber objects
                    // rather than replacing them.
                    newQuest.EndGoldReward.threeDigitValues = localSaveData.questEndGoldRewards[i];
                    newQuest.EndPrestigeReward.threeDigitValues = localSaveData.questEndPrestigeRewards[i];

                    newQuest.possibleTreasures = localSaveData.questTreasures[i];
                    newQuest.treasureChance = localSaveData.questTreasureChances[i];
                    newQuest.totalTimeToComplete = localSaveData.questTotalTimesToComplete[i];
                    newQuest.baseTotalTimeToComplete = localSaveData.questBaseTotalTimesToComplete[i];
                    newQuest.timeSinceStart = localSaveData.questTimeSinceStart[i];
                    newQuest.timeSinceSegmentChange = localSaveData.questTimeSinceSegmentChange[i];
                    // Revive time counts down, so the time away is subtracted and the result
                    // floored at 0.
                    newQuest.timeToRevive = Math.Max(0f, localSaveData.questTimeToRevive[i] - secondsSinceLastSave);

                    newQuest.Repeatable = localSaveData.questsRepeatable[i];
                    newQuest.koed = localSaveData.questsKoed[i];
                    newQuest.travelRemoved = localSaveData.questsTravelRemoved[i];

                    // Group names are read only when the list is long enough to hold entry i.
                    if (localSaveData.questGroupNames != null && localSaveData.questGroupNames.Count > i) {
                        newQuest.GroupName = localSaveData.questGroupNames[i];
                    }
                    newQuest.dpsMinAdd = localSaveData.dpsMinAdd[i];
                    newQuest.dpsMaxAdd = localSaveData.dpsMaxAdd[i];
                    newQuest.recStrAdd = localSaveData.recStrAdd[i];
                    newQuest.recSpdAdd = localSaveData.recSpdAdd[i];
                    newQuest.recWitAdd = localSaveData.recWitAdd[i];
                    newQuest.goldAdd = localSaveData.goldAdd[i];
                    newQuest.prestigeAdd = localSaveData.prestigeAdd[i];
                    newQuest.xpAdd = localSaveData.xpAdd[i];
                    newQuest.baseDpsMin = localSaveData.baseDpsMin[i];
                    newQuest.baseDpsMax = localSaveData.baseDpsMax[i];
                    newQuest.baseXpReward = localSaveData.baseXpReward[i];
                    newQuest.baseGoldReward = localSaveData.baseGoldReward[i];
                    newQuest.basePrestigeReward = localSaveData.basePrestigeReward[i];
                    newQuest.baseRecommendedStrAmount = localSaveData.baseRecommendedStrAmount[i];
                    newQuest.baseRecommendedSpdAmount = localSaveData.baseRecommendedSpdAmount[i];
                    newQuest.baseRecommendedWitAmount = localSaveData.baseRecommendedWitAmount[i];

                    //quest segments heavy lifting
                    newQuest.qSegments = new List<QuestScript.QuestSegment>();
                    // Segments are rebuilt from the nested lists in saved order, so the saved
                    // segment index still refers to the same segment.
                    for (int j = 0; j < localSaveData.qSegmentDescriptions[i].Count; j++) {
                        QuestScript.QuestSegment tempSegment = new QuestScript.QuestSegment();
                        tempSegment.description = localSaveData.qSegmentDescriptions[i][j];
                        tempSegment.PrimaryStat = localSaveData.qSegmentPrimaryStats[i][j];
                        tempSegment.startingTravel = localSaveData.qSegmentStartingTravels[i][j];
                        tempSegment.baseTimeToComplete = localSaveData.qSegmentBaseTimesToComplete[i][j];
                        tempSegment.modifiedTimeToComplete = localSaveData.qSegmentModifiedTimesToComplete[i][j];
                        tempSegment.minDamageChance = localSaveData.qSegmentMinDamageChances[i][j];
                        tempSegment.maxDamageChance = localSaveData.qSegmentMaxDamageChances[i][j];

                        tempSegment.recommendedStatAmount.threeDigitValues = localSaveData.qSegmentRecommendedStatAmounts[i][j];
                        tempSegment.xpReward.threeDigitValues = localSaveData.qSegmentXPRewards[i][j];
                        tempSegment.dpsMin.threeDigitValues = localSaveData.qSegmentDPSMins[i][j];
                        tempSegment.dpsMax.threeDigitValues = localSaveData.qSegmentDPSMaxs[i][j];

                        newQuest.qSegments.Add(tempSegment);
                    }

                    // SetLevel is called only for quests above level 1; level-1 quests keep the
                    // values just loaded.
                    if (newQuest.questLevel > 1) {
                        newQuest.SetLevel(newQuest.questLevel);
                    }


                    // Selects the saved current segment. An out-of-range index is caught and the
                    // first segment used instead. If the quest has no segments at all, that
                    // fallback also throws, the exception reaches the outer catch and the next
                    // backup is tried.
                    try {
                        newQuest.currentSegment = newQuest.qSegments[localSaveData.questsSegmentIndex[i]];
                        // List quests, with a negative tavernIndex, get their background image; it
                        // is skipped if selecting the segment failed.
                        if (localSaveData.tavernIndexes[i] < 0) {
                            TavernQuestScript.SetQuestBackgroundImage(newQuestPrefab, newQuest);
                        }
                    }
                    catch (Exception e) {
                        newQuest.currentSegment = newQuest.qSegments[0];
                        Debug.Log(e.ToString());
                    }

                    // Quests with tavernIndex of 0 or less go into a quest list grid and raise its
                    // count. Indexes 1 to 4 fill the first town's tavern panels, and 5 and 6 fill
                    // the second town's panels 21 and 22.
                    if (newQuest.tavernIndex <= 0) {
                        if (newQuest.town2Quest) {
                            newQuestPrefab.transform.SetParent(GameObject.Find("QuestList2").transform.Find("Grid").transform, false);
                            NumberOfQuests2++;
                        } else {
                            newQuestPrefab.transform.SetParent(GameObject.Find("QuestList").transform.Find("Grid").transform, false);
                            NumberOfQuests++;
                        }
                    } else if (newQuest.tavernIndex == 1) {
                        // Tavern quests refresh their symbols before being parented to their
                        // panel.
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel1").transform, false);
                        TavernScript.tavern1Quest = newQuest;
                    } else if (newQuest.tavernIndex == 2) {
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel2").transform, false);
                        TavernScript.tavern2Quest = newQuest;
                    } else if (newQuest.tavernIndex == 3) {
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel3").transform, false);
                        TavernScript.tavern3Quest = newQuest;
                    } else if (newQuest.tavernIndex == 4) {
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel4").transform, false);
                        TavernScript.tavern4Quest = newQuest;
                    } else if (newQuest.tavernIndex == 5) {
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel21").transform, false);
                        TavernScript.tavern2_1Quest = newQuest;
                    } else if (newQuest.tavernIndex == 6) {
                        newQuestPrefab.transform.GetComponent<TavernQuestScript>().SetSymbols();
                        newQuestPrefab.transform.SetParent(GameObject.Find("questPanel22").transform, false);
                        TavernScript.tavern2_2Quest = newQuest;
                    }

                    // Links the first bedroom hero whose currentQuestID matches this quest, whose
                    // location contains "Quest", and whose quest sits in a list (tavernIndex of 0
                    // or less). The else-if chain means only one bedroom can claim a quest. The
                    // quest's placeholder image is hidden and the hero becomes a child of the
                    // quest prefab. Then the time away is run through ProcesIdleTime, and its
                    // gold, prestige and report line are collected.
                    if (GuildHallScript.bedroom1Hero != null && GuildHallScript.bedroom1Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom1Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        // Both sides are linked: the hero records the quest object, and the quest
                        // records the hero below.
                        GuildHallScript.bedroom1Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom1Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        // The bedroom panel shows the absent hero's image at 0.45 alpha, the same
                        // faded look used for travelling heroes.
                        GuildHallScript.bedroom1Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom1Hero.heroImage;
                        GuildHallScript.bedroom1Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom1Hero;
                        // SetHero runs before HeroCheck and ProcesIdleTime, so the quest has its
                        // hero attached before idle time is processed.
                        newQuest.SetHero(false, false);

                        // A quest saved as knocked out is checked before idle processing.
                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        // ProcesIdleTime receives the raw time away; afterwards this code reads
                        // the quest's idleGold, idlePrestige and idleTimesProcessed.
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        // Each linked quest's idle earnings are added to the totals shown on the
                        // idle popup.
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        // An empty group name is replaced so the report sentence still reads
                        // properly.
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        // The report uses "time" for exactly one completion and "times" for more;
                        // nothing is reported for zero.
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom2Hero != null && GuildHallScript.bedroom2Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom2Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 2 follows the bedroom 1 steps and also scales and positions the
                        // hero on the quest.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom2Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom2Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom2Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom2Hero.heroImage;
                        GuildHallScript.bedroom2Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom2Hero;
                        newQuest.SetHero(false, false);
                        // Bedrooms 2 to 10 scale the hero by the quest's scale times
                        // QuestScript.questHeroObjectSizeScalar.
                        GuildHallScript.bedroom2Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        // The hero is moved onto the quest's adventurer image position before idle
                        // time is processed.
                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom3Hero != null && GuildHallScript.bedroom3Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom3Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 3 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom3Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom3Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom3Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom3Hero.heroImage;
                        GuildHallScript.bedroom3Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom3Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom3Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom4Hero != null && GuildHallScript.bedroom4Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom4Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 4 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom4Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom4Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom4Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom4Hero.heroImage;
                        GuildHallScript.bedroom4Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom4Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom4Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom5Hero != null && GuildHallScript.bedroom5Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom5Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 5 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom5Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom5Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom5Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom5Hero.heroImage;
                        GuildHallScript.bedroom5Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom5Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom5Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom6Hero != null && GuildHallScript.bedroom6Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom6Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 6 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom6Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom6Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom6Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom6Hero.heroImage;
                        GuildHallScript.bedroom6Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom6Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom6Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
					   newQuest.HeroCheck(true);
				   }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom7Hero != null && GuildHallScript.bedroom7Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom7Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 7 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom7Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom7Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom7Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom7Hero.heroImage;
                        GuildHallScript.bedroom7Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom7Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom7Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom8Hero != null && GuildHallScript.bedroom8Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom8Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 8 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom8Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom8Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom8Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom8Hero.heroImage;
                        GuildHallScript.bedroom8Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom8Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom8Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom9Hero != null && GuildHallScript.bedroom9Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom9Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 9 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom9Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom9Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom9Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom9Hero.heroImage;
                        GuildHallScript.bedroom9Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom9Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom9Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    } else if (GuildHallScript.bedroom10Hero != null && GuildHallScript.bedroom10Hero.currentQuestID == newQuest.QuestID && GuildHallScript.bedroom10Hero.location.Contains("Quest") && newQuest.tavernIndex <= 0) {
                        // Bedroom 10 repeats the bedroom 2 steps.
                        Color color = newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color;
                        newQuestPrefab.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                        GuildHallScript.bedroom10Hero.currentQuest = newQuestPrefab;
                        GuildHallScript.bedroom10Hero.gameObject.transform.SetParent(newQuestPrefab.transform, false);
                        GuildHallScript.bedroom10Hero.bedroomPanel.GetComponent<Image>().sprite = GuildHallScript.bedroom10Hero.heroImage;
                        GuildHallScript.bedroom10Hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
                        newQuest.heroObject = GuildHallScript.bedroom10Hero;
                        newQuest.SetHero(false, false);
                        GuildHallScript.bedroom10Hero.transform.localScale = newQuest.transform.localScale * QuestScript.questHeroObjectSizeScalar;

                        if (newQuest.koed) {
                            newQuest.HeroCheck(true);
                        }

                        newQuest.heroObject.gameObject.transform.position = newQuestPrefab.transform.Find("adventurerImage").gameObject.transform.position;
                        if (newQuest.ProcesIdleTime(secondsSinceLastSave)) {
                            usedSprites.Add(newQuest.heroObject.SpriteName);
                        }
                        idleGold.AddNumber(newQuest.idleGold);
                        idlePrestige.AddNumber(newQuest.idlePrestige);
                        if (newQuest.GroupName == string.Empty) {
                            newQuest.GroupName = "a group of nameless mobs";
                        }
                        if (newQuest.idleTimesProcessed == 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " time, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        } else if (newQuest.idleTimesProcessed > 1) {
                            idleInfo += newQuest.heroObject.Name + " " + randomPastTenseDefeatWord() + " " + newQuest.GroupName + " " + newQuest.idleTimesProcessed + " times, and earned " + newQuest.idleGold.StringVersionA() + " Gold and " + newQuest.idlePrestige.StringVersionA() + " Prestige.\n\n";
                        }

                    }


                    // Every restored quest refreshes its text and segment image whether or not a
                    // hero was linked.
                    newQuest.UpdateDescription();
                    newQuest.UpdateRewardText();
                    newQuest.UpdateSegmentImage();
                    // A quest with no hero linked gets its start-fight button disabled.
                    if (newQuest.heroObject == null) {
                        newQuest.DisableStartFightButton();
                    }
                }

                IdleNumber goldMade = new IdleNumber(0);
                IdleNumber prestigeMade = new IdleNumber(0);

                // Statues pay in 5-second ticks of idle-scaled time: 3600 seconds at a 0.25
                // multiplier gives 180 ticks. A built gold or prestige statue contributes
                // boostPerTick × 180 to the idle totals. The count stays fractional here, unlike
                // the mine and forest ticks.
                float timesToAward = (secondsSinceLastSave * IdleMultiplier() / 5.0f);
                if (timesToAward > 0) {
                    //statues
                    if (statueScript1.level > 0 && statueScript1.type == StatueScript.TYPE_GOLD) {
                        // Only statues with a level above 0 count, and each counts for gold or for
                        // prestige according to its type.
                        goldMade.AddNumber(statueScript1.boostPerTick.GetMultipliedBy(new IdleNumber(timesToAward)));
                    }
                    if (statueScript2.level > 0 && statueScript2.type == StatueScript.TYPE_GOLD) {
                        goldMade.AddNumber(statueScript2.boostPerTick.GetMultipliedBy(new IdleNumber(timesToAward)));
                    }
                    if (statueScript1.level > 0 && statueScript1.type == StatueScript.TYPE_PRESTIGE) {
                        prestigeMade.AddNumber(statueScript1.boostPerTick.GetMultipliedBy(new IdleNumber(timesToAward)));
                    }
                    if (statueScript2.level > 0 && statueScript2.type == StatueScript.TYPE_PRESTIGE) {
                        prestigeMade.AddNumber(statueScript2.boostPerTick.GetMultipliedBy(new IdleNumber(timesToAward)));
                    }

                    // Statue earnings join the quest earnings in the idle totals and get their own
                    // report lines when at least 1.
                    idleGold.AddNumber(goldMade);
                    idlePrestige.AddNumber(prestigeMade);

                    if (goldMade.IsGreaterThanOrEqualTo(1)) {
                        idleInfo += "Statue Gold earned: " + goldMade.StringVersionA() + "\n\n";
                    }

                    if (prestigeMade.IsGreaterThanOrEqualTo(1)) {
                        idleInfo += "Statue Prestige earned: " + prestigeMade.StringVersionA() + "\n\n";
                    }
                }


                // Quest counts are final only after every saved quest has been placed, so the
                // display is refreshed here.
                TavernScript.SetQuestCount();

                LoadedData = true;

                // The idle popup appears only when at least 1 gold or 1 prestige was earned while
                // away. It shows both totals, the time away, the idle rate as a percentage (0.25
                // shows as 25%) and the report.
                if (idleGold.IsGreaterThanOrEqualTo(new IdleNumber(1)) || idlePrestige.IsGreaterThanOrEqualTo(new IdleNumber(1))) {
                    GameObject idlePopup = (GameObject)Instantiate(Resources.Load("IdlePrefab"));
                    idlePopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    idlePopup.transform.localPosition = new Vector2(0, 0);
                    idlePopup.transform.Find("textGoldGained").transform.GetComponent<Text>().text = "+" + idleGold.StringVersionA();
                    idlePopup.transform.Find("textPrestigeGained").transform.GetComponent<Text>().text = "+" + idlePrestige.StringVersionA();
                    idlePopup.transform.Find("textIdleTime").transform.GetComponent<Text>().text = "Idle Time: " + QuestScript.FormatTime(secondsSinceLastSave) + "\nIdle Rate: " + (IdleMultiplier() * 100) + "%";
                    idlePopup.transform.Find("ReportPanel").transform.Find("Text").transform.GetComponent<Text>().text = idleInfo;
                    IdlePopupOpen = true;
                }

                //Show new boss quest popup
                bool questAlreadyOpen = false;
                // The boss-quest popup is suppressed while any quest in
                // QuestScript.QuestScriptList has a bossLevel above 0.
                foreach (QuestScript quest in QuestScript.QuestScriptList) {
                    if (quest.bossLevel > 0) {
                        questAlreadyOpen = true;
                        break;
                    }
                }
                // A new boss quest is announced only if prestige covers the next boss cost, the
                // last tavern reward was received, fewer bosses are beaten than the tavern level,
                // the tavern is not being built and it is below its maximum level.
                if (!questAlreadyOpen &&
                    Prestige.IsGreaterThanOrEqualTo(TavernUpgradeScript.prestigeCost(TavernScript.BossLevelBeaten, 1)) &&
                    TavernUpgradeScript.rewardReceived &&
                    TavernScript.BossLevelBeaten < TavernLevel &&
                    !tavernBuilding &&
                    TavernLevel < TavernUpgradeScript.maxLevel
                ) {
                    TavernScript.ShowAnimation();
                    ShowBigText("Boss Quest Available!");
                }

                //Show existing boss quest popup
                if (!TavernUpgradeScript.rewardReceived && TavernScript.BossLevelBeaten > TavernLevel) {
                    // If a boss was beaten beyond the current tavern level and its reward has not
                    // been collected, the reward announcement is shown instead.
                    TavernScript.ShowAnimation();
                    ShowBigText("Tavern Reward Available!");
                }

                // Test-only values; they replace the loaded gold and prestige and add 99 potions.
                if (TESTING) {
                    GoldPieces = new IdleNumber(999);
                    GoldPieces.MultiplyBy(GoldPieces);
                    GoldPieces.MultiplyBy(GoldPieces);
                    Prestige = new IdleNumber(500);
                    Prestige.AddNumber(900);
                    Prestige.MultiplyBy(Prestige);
                    Prestige.MultiplyBy(Prestige);
                    Prestige.MultiplyBy(Prestige);
                    for (int i = 0; i < 99; i++) {
                        ChestScript.ConsumableItems.Add("Pep Potion");
                    }
                }

                // PostLoad runs only after a file was read, before the backup warning.
                PostLoad();
                // A load that needed a backup file warns the player that the data may be
                // incomplete.
                if (tryNumber > 1) {
                    MessageScript.ShowOKMessage("There was a problem loading your data!  If it does not look correct, please exit and contact support.", -1);
                }
                return true;
            } else {
                // With no save file the game starts fresh; the method then reaches the final
                // return false.
                FirstStart();
            }

        } catch (Exception e) {
            Debug.Log(e.ToString());
            // Each failure moves on to the next backup until try 21 (backup 19) has failed.
            if (tryNumber < 21) {
                Debug.Log("Loaded backup save " + tryNumber);
                return LoadData(tryNumber + 1);
            }
            return false;

        }

        return false;
    }

    /// <summary>
    /// Hero stat multiplier from prestige: 1 + prestige / 1000, so 5000 prestige gives 6.
    /// </summary>
    public static double PrestigeMultiplier() {
        return 1 + Prestige.toDouble() / 1000f;
    }

    public void TapPrestige() {
        // Above 1000 the multiplier is shown through IdleNumber formatting; below that the raw
        // double is printed.
        if (PrestigeMultiplier() > 1000) {
            MessageScript.ShowOKMessage("Prestige: " + Prestige.StringVersionC() + "\n\nHero Stat Multiplier: x" + new IdleNumber(PrestigeMultiplier()).StringVersionC(), -1);
        } else {
            MessageScript.ShowOKMessage("Prestige: " + Prestige.StringVersionC() + "\n\nHero Stat Multiplier: x" + PrestigeMultiplier(), -1);
        }

    }

    /// <summary>
    /// Shows each buff icon at half opacity while its timer is above zero and hides it otherwise.
    /// The armour icon is fully opaque while shielding lasts, and falls back to half opacity for
    /// the mines' armour ability. Each icon is found by name, so all of them must exist in the
    /// scene.
    /// </summary>
    public static void SetEffectImages() {
        //mines
        Image effectImage = GameObject.Find("StrengthEffectImage").transform.GetComponent<Image>();
        if (MineScript.abilityStatsTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.5f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        //temple
        effectImage = GameObject.Find("WitsEffectImage").transform.GetComponent<Image>();
        if (TempleScript.abilityStatsTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.5f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        //forest
        effectImage = GameObject.Find("SpeedEffectImage").transform.GetComponent<Image>();
        if (ForestScript.abilityStatsTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.5f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        effectImage = GameObject.Find("QuestBoostEffectImage").transform.GetComponent<Image>();
        if (TempleScript.abilityBoostTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.50f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        effectImage = GameObject.Find("ArmourEffectImage").transform.GetComponent<Image>();

        // Shielding takes precedence over the mines' armour ability when choosing the armour
        // icon's opacity.
        if (secondsOfShielding > 0) {
            effectImage.color = new Color(1, 1, 1, 1);
        } else
         if (MineScript.abilityArmourTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.50f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        effectImage = GameObject.Find("ConstructionEffectImage").transform.GetComponent<Image>();
        if (MineScript.abilityConstructionTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.50f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        effectImage = GameObject.Find("PrestigeEffectImage").transform.GetComponent<Image>();
        if (TempleScript.abilityPietyTimeLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.50f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }

        effectImage = GameObject.Find("RegenEffectImage").transform.GetComponent<Image>();
        if (ForestScript.abilityRegenLeft > 0) {
            effectImage.color = new Color(1, 1, 1, 0.50f);
        } else {
            effectImage.color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// Sets up a new game when no save file exists: builds the quest list, makes the tavern offer
    /// new heroes and quests after 3 seconds, hides the arena button and hides all buff icons.
    /// </summary>
    private static void FirstStart() {
        QuestScript.SetQuestList();
        firstLoad = true;
        TavernScript.secondsToHeroUpdate = 3f;
        TavernScript.secondsToQuestUpdate = 3f;
        GameObject.Find("MainGameCanvas").transform.Find("arenaButton").gameObject.SetActive(false);
        SetEffectImages();
    }

    /// <summary>
    /// Finishes any load. It applies test cheats, replaces null lists with empty ones, raises
    /// builderLevel to at least 1, decides whether the arena button is shown, and refreshes the
    /// buff icons.
    /// </summary>
    private static void PostLoad() {
        if (TEST_ADD_GEMS) {
            Gems.AddNumber(400);
        }

        // Null lists from an older save are replaced so later Add and Count calls do not throw.
        if (builderTimes == null) {
            builderTimes = new List<float>();
        }
        if (builderLocation == null) {
            builderLocation = new List<string>();
        }
        if (builderLevel < 1) {
            builderLevel = 1;
        }
        if (questsTaken == null) {
            questsTaken = new List<string>();
        }
        if (highestQuestLevels == null) {
            highestQuestLevels = new List<int>();
        }
        if (rewardReady == null) {
            rewardReady = new List<bool>();
        }

        if (TEST_GOLD_CHEAT) {
            GoldPieces = new IdleNumber(1e18);
            TavernLevel = 8;
        }
        if (TEST_BOOST_CHEAT) {
            AddBoost(3600f, 10f);
        }

        // The arena button stays hidden until 8 bosses are beaten or the tavern reaches level 5;
        // otherwise its image is set to the Tavern3 sprite.
        if (TavernScript.BossLevelBeaten < 8 && TavernLevel < 5) {
            Transform arenaButton = GameObject.Find("MainGameCanvas").transform.Find("arenaButton");
            if (arenaButton != null) {
                arenaButton.gameObject.SetActive(false);
            }
        } else {
            GameObject.Find("arenaButton").transform.Find("Image (1)").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("TownImages/Tavern3");
        }

        SetEffectImages();
    }

    /// <summary>
    /// On regaining focus, reloads scene 0 if enough time has passed since the last save, so the
    /// time away is replayed by a fresh load. Nothing happens on losing focus or when SKIP_LOAD is
    /// set. Server time is preferred; the local-clock path is used when server time fails or while
    /// gettingGems is set, and that path also needs more than 3 minutes since loadedDateTime. The
    /// gem popup blocks the reload in both paths.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {

        if (!hasFocus) {
        } else if (hasFocus && !SKIP_LOAD) {
            // Without a save object there is no timestamp to compare, so no reload is attempted.
            if (localSaveData != null) {
                TimeSpan timespan;

                float buffer = 60f; //only reload the page if its been longer than 60 seconds
                // While buying gems the buffer grows to 60 + 3600 seconds.
                if (gettingGems) {
                    buffer += 60 * 60f;
                }

                if (!gettingGems && IdleTime.SetTime()) {
                    gettingGems = false;
                    // Time since the last save by server time; for example, 90 seconds away
                    // against the 60-second buffer triggers a reload.
                    timespan = IdleTime.GetTime().Subtract(localSaveData.dateTimeOfLastSave);

                    if (timespan.TotalSeconds > buffer) {
                        if (!GemScript.PopupOpen) {
                            SceneManager.LoadScene(0);
                            // SceneManager.LoadScene takes effect on a later frame, so the popup
                            // flags reset here are already false when the new scene starts.
                            SetAllPopupsFalse();
                        }
                    }
                }
                else {
                    timespan = System.DateTime.Now.Subtract(localSaveData.dateTimeOfLastSave);

                    if (timespan.TotalSeconds > buffer) {
                        // On the local-clock path a reload also requires more than 3 minutes since
                        // loadedDateTime. SetStartTime then restamps that time after requesting
                        // the reload.
                        if ((System.DateTime.Now - loadedDateTime).TotalSeconds > 3 * 60 && !GemScript.PopupOpen) {
                            SceneManager.LoadScene(0);
                            SetStartTime();
                            SetAllPopupsFalse();
                        }
                    }
                }
            }

            // gettingGems is cleared on every focus gain, whether or not a reload happened.
            gettingGems = false;


        }
    }

    /// <summary>
    /// Share of real time credited while away: a base of 0.25 plus IdleTimeBonus. Five Time Charms
    /// and the idle boost purchase give 0.25 + 0.05 + 0.25 = 0.55.
    /// </summary>
    public static float IdleMultiplier() {
        return 0.25f + IdleTimeBonus();
    }

    /// <summary>
    /// Moves an accepted quest prefab into the matching town's quest list if that list is below its
    /// limit, returning false when it is full. The quest is given tavernIndex -1 and its background
    /// image, and the count and display are updated.
    /// </summary>
    public static bool AddQuest(GameObject questPrefab) {
        bool town2Quest = false;
        int max = MaxQuests;
        int num = NumberOfQuests;
        // The quest's town2Quest flag chooses which limit, count and grid are used.
        if (questPrefab.transform.GetComponent<QuestScript>().town2Quest) {
            town2Quest = true;
            max = MaxQuests2;
            num = NumberOfQuests2;
        }
        if (num < max) {
            GameObject grid = GameObject.Find("QuestList").transform.Find("Grid").gameObject;
            if (town2Quest)
                grid = GameObject.Find("QuestList2").transform.Find("Grid").gameObject;

            questPrefab.transform.SetParent(grid.transform, false);
            // A tavernIndex of -1 marks the quest as being in a list; SaveData and LoadData place
            // quests by this value.
            questPrefab.transform.GetComponent<QuestScript>().tavernIndex = -1;
            TavernQuestScript.SetQuestBackgroundImage(questPrefab, questPrefab.transform.GetComponent<QuestScript>());

            if (town2Quest)
                NumberOfQuests2++;
            else
                NumberOfQuests++;

            TavernScript.SetQuestCount();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds gold only after the first load has finished and only for positive amounts. The gold
    /// counter animation is skipped during the skill game.
    /// </summary>
    public static void AddGold(IdleNumber gold) {
        if (loaded && gold.toDouble() > 0) {
            GoldPieces.AddNumber(gold);
            if (!SkillScript.skillGameActive) {
                if (GoldAnimator == null) {
                    GoldAnimator = GameObject.Find("GoldPanel").transform.Find("textGold").transform.GetComponent<Animator>();
                }
                // The animation restarts from time 0 on each call, so rapid gains retrigger it.
                GoldAnimator.Play("AddGoldAnimation", -1, 0f);
            }
        }
    }

    /// <summary>
    /// Adds prestige and plays its counter animation. Unless the tavern is animating, it announces
    /// a boss quest when one becomes affordable. It also raises at most one prestige achievement
    /// per call.
    /// </summary>
    public static void AddPrestige(IdleNumber prestige) {
        if (PrestigeAnimator == null) {
            PrestigeAnimator = GameObject.Find("PrestigePanel").transform.Find("textPrestige").transform.GetComponent<Animator>();
        }

        // The value before the addition is copied so milestone crossings can be detected by
        // comparing before and after.
        IdleNumber previousPrestige = new IdleNumber(Prestige);
        Prestige.AddNumber(prestige);
        PrestigeAnimator.Play("PrestigeAnimation", -1, 0f);

        if (!TavernScript.animating) {
            bool bossQuestOpen = false;
            foreach (QuestScript quest in QuestScript.QuestScriptList) {
                if (quest.bossLevel > 0) {
                    bossQuestOpen = true;
                    break;
                }
            }

            // Same eligibility as the load-time check, except that it tests the tavern's
            // UnderConstruction flag rather than the saved job list.
            bool bossQuestReady = !bossQuestOpen &&
                !TavernUpgradeScript.UnderConstruction &&
                TavernLevel < TavernUpgradeScript.maxLevel &&
                TavernScript.BossLevelBeaten < TavernLevel &&
                Prestige.IsGreaterThanOrEqualTo(TavernUpgradeScript.prestigeCost(TavernScript.BossLevelBeaten, 1));
            if (bossQuestReady) {
                // The tavern animation is skipped while a "tavern" job is in the builder list, but
                // the banner text is still shown.
                if (!builderLocation.Contains("tavern")) {
                    TavernScript.ShowAnimation();
                }
                ShowBigText("Boss Quest Available!");
            }
        }

        //prestige achievements, only one per call
        double[] milestones = { 5000, 100000, 1e7, 1e9, 1e12 };
        // Milestones are checked in ascending order and the loop stops at the first one crossed.
        // Going from 4000 to 200000 in one call flags only 5000; 100000 is not reported later,
        // because the previous value is then already above it.
        foreach (double milestone in milestones) {
            IdleNumber target = new IdleNumber(milestone);
            if (!previousPrestige.IsGreaterThanOrEqualTo(target) && Prestige.IsGreaterThanOrEqualTo(target)) {
                ShowBigText("Achievement Unlocked!!!");
                AchievementsScript.AnimateExlam();
                prestigeRewardReady = true;
                break;
            }
        }
    }

    #region instance methods

    /// <summary>
    /// Resets static state at the start of each scene load, since statics survive the scene reloads
    /// triggered by OnApplicationFocus and Escape. It reseeds Rand, clears idle results and popups,
    /// and resets currencies to their starting amounts before any load.
    /// </summary>
    private void Awake() {
        loaded = false;

        // Seeding from a new Guid's hash gives each run a different random sequence.
        Rand = new System.Random(Guid.NewGuid().GetHashCode());

        QuestPanelExpanded = false;
        IdlePopupOpen = false;
        idleGold = new IdleNumber(0);
        idlePrestige = new IdleNumber(0);
        idleInfo = string.Empty;

        GoldPieces = new IdleNumber(200);
        Prestige = new IdleNumber(0);
        Gems = new IdleNumber(10);

        // Clears other scripts' static references that would otherwise still point into the
        // previous scene.
        SkillScript.skillGamePrefab = null;
        SkillScript.activeSkills = null;
        ApothecaryScript.numPlants = 0;
        TavernScript.animating = false;

        SetAllPopupsFalse();
    }

    /// <summary>
    /// Caches the HUD text and effect references by child name, resets tavern defaults and finds
    /// the two statues. It also caps the frame rate at 60 and keeps the screen from sleeping.
    /// Loading itself waits for the first Update, after every Start has run.
    /// </summary>
    private void Start() {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // A blank save object exists from the start, so code that reads localSaveData before the
        // first load does not find null.
        localSaveData = new IAGSaveData();

        goldText = base.gameObject.transform.Find("GoldPanel").transform.Find("textGold").gameObject.transform.GetComponent<Text>();
        prestigeText = base.gameObject.transform.Find("PrestigePanel").transform.Find("textPrestige").gameObject.transform.GetComponent<Text>();
        effectImage = base.gameObject.transform.Find("effectImage").gameObject;
        effectText2 = base.gameObject.transform.Find("effectText2").transform.GetComponent<Text>();
        gemsText = base.gameObject.transform.Find("GemsPanel").transform.Find("textGems").gameObject.transform.GetComponent<Text>();
        effectText = effectImage.transform.Find("effectText").gameObject.transform.GetComponent<Text>();
        effectSubtext = effectImage.transform.Find("effectSubtext").gameObject.transform.GetComponent<Text>();

        TavernLevel = 1;
        MaxQuests = 5;

        if (TESTING) {
            GoldPieces = new IdleNumber(999);
            GoldPieces.MultiplyBy(GoldPieces);
            GoldPieces.MultiplyBy(GoldPieces);
            Prestige = new IdleNumber(500);
            Prestige.AddNumber(900);
            Prestige.MultiplyBy(Prestige);
            Prestige.MultiplyBy(Prestige);
            Prestige.MultiplyBy(Prestige);
        }

        // The statues must be found here, before the first Update calls LoadData, which writes to
        // them directly.
        statueScript1 = GameObject.Find("statueImage1").transform.GetComponent<StatueScript>();
        statueScript2 = GameObject.Find("statueImage2").transform.GetComponent<StatueScript>();
    }

    /// <summary>
    /// After the given delay, sets both quest grids' anchored position to x 400 and the requested
    /// y, correcting the layout after the expand or contract animation starts.
    /// </summary>
    IEnumerator FixQuestList(float time, int yPos) {
        yield return new WaitForSeconds(time);
        GameObject.Find("QuestList").transform.Find("Grid").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(400, yPos);
        GameObject.Find("QuestList2").transform.Find("Grid").transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(400, yPos);
    }

    /// <summary>
    /// Toggles the quest panel between expanded and contracted by firing the same trigger on five
    /// animators. A short coroutine then sets the grid y to -502 when expanding or -240 when
    /// contracting.
    /// </summary>
    public void ExpandQuestPanel() {
        if (!QuestPanelExpanded) {
            GameObject.Find("QuestList").transform.GetComponent<Animator>().SetTrigger("Expand");
            GameObject.Find("QuestList2").transform.GetComponent<Animator>().SetTrigger("Expand");
            GameObject.Find("QuestExpandButton").transform.GetComponent<Animator>().SetTrigger("Expand");
            GameObject.Find("SkillPanel").transform.GetComponent<Animator>().SetTrigger("Expand");
            GameObject.Find("QuestListParent").transform.GetComponent<Animator>().SetTrigger("Expand");
            StartCoroutine(FixQuestList(.01f, -502));
        } else {
            GameObject.Find("QuestList").transform.GetComponent<Animator>().SetTrigger("Contract");
            GameObject.Find("QuestList2").transform.GetComponent<Animator>().SetTrigger("Contract");
            GameObject.Find("QuestExpandButton").transform.GetComponent<Animator>().SetTrigger("Contract");
            GameObject.Find("SkillPanel").transform.GetComponent<Animator>().SetTrigger("Contract");
            GameObject.Find("QuestListParent").transform.GetComponent<Animator>().SetTrigger("Contract");
            StartCoroutine(FixQuestList(.01f, -240));

        }
        // The flag flips after the triggers, so the next call fires the opposite trigger.
        QuestPanelExpanded = !QuestPanelExpanded;
    }

    //Building Construction Logic
    public static bool AddConstruction(string building, float time) {

        // Starts a construction job when a builder is free. It fails with a message when
        // builderTimes.Count has reached builderLevel, and returns false for an unknown building
        // name. Known buildings get a ConstructionPrefab overlay on their panel and a new entry in
        // all four parallel lists, and the overlay's GemScript learns its index. Most buildings
        // also set their UnderConstruction flag and destroy their upgrade buttons.
        if (builderTimes.Count >= builderLevel) {
            MessageScript.ShowMessage("No builders are available!", 1f);
            return false;
        }

        GameObject buildingPanel = null;

        // Bedroom names are matched exactly; first-town rooms 3 to 8 are found under
        // guildHallImage.
        if (building == "guildHallBedroom3") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom3")).gameObject;
        } else if (building == "guildHallBedroom4") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom4")).gameObject;
        } else if (building == "guildHallBedroom5") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom5")).gameObject;
        } else if (building == "guildHallBedroom6") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom6")).gameObject;
        } else if (building == "guildHallBedroom7") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom7")).gameObject;
        } else if (building == "guildHallBedroom8") {
            buildingPanel = (GameObject.Find("guildHallImage").transform.Find("guildHallBedroom8")).gameObject;
        } else if (building == "town2GuildHallBedroom1") {
            buildingPanel = (GameObject.Find("town2Guildhall1")).gameObject;
        } else if (building == "town2GuildHallBedroom2") {
            buildingPanel = (GameObject.Find("town2Guildhall2")).gameObject;
        } else if (building == "tavern") {
            // The tavern job sets TavernUpgradeScript.UnderConstruction, which AddPrestige checks
            // before announcing boss quests.
            buildingPanel = GameObject.Find("tavernLevelPanel").gameObject;
            TavernUpgradeScript.UnderConstruction = true;
        } else if (building == "Tavern 2") {
            buildingPanel = GameObject.Find("tavernLevelPanel2").gameObject;
            TavernScript.Tavern2UnderConstruction = true;
        } else if (building == "marketplace") {
            // Every child named buttonUpgrade under the building image is destroyed, including
            // nested ones, since GetComponentsInChildren searches the whole subtree.
            buildingPanel = (GameObject.Find("marketplaceImage").transform.Find("levelPanel")).gameObject;
            MarketScript.UnderConstruction = true;
            GameObject info = GameObject.Find("marketplaceImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "blacksmith") {
            buildingPanel = (GameObject.Find("blacksmithImage").transform.Find("levelPanel")).gameObject;
            BlacksmithScript.UnderConstruction = true;
            GameObject info = GameObject.Find("blacksmithImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "apothecary") {
            buildingPanel = (GameObject.Find("apothecaryImage").transform.Find("levelPanel")).gameObject;
            ApothecaryScript.UnderConstruction = true;
            GameObject info = GameObject.Find("apothecaryImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "apothecary2") {
            buildingPanel = (GameObject.Find("apothecaryImage2").transform.Find("levelPanel")).gameObject;
            ApothecaryScript.UnderConstruction2 = true;
            GameObject info = GameObject.Find("apothecaryImage2").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "mines") {
            buildingPanel = (GameObject.Find("mineImage").transform.Find("levelPanel")).gameObject;
            MineScript.UnderConstruction = true;
            GameObject info = GameObject.Find("mineImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "forest") {
            buildingPanel = (GameObject.Find("forestImage").transform.Find("levelPanel")).gameObject;
            ForestScript.UnderConstruction = true;
            GameObject info = GameObject.Find("forestImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "temple") {
            buildingPanel = (GameObject.Find("templeImage").transform.Find("levelPanel")).gameObject;
            TempleScript.UnderConstruction = true;
            GameObject info = GameObject.Find("templeImage").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
        } else if (building == "Dojo") {
            // The dojo uses its whole trainingGrounds object as the panel, and SetBuilding
            // refreshes it right away.
            buildingPanel = GameObject.Find("trainingGrounds").gameObject;
            DojoScript.UnderConstruction = true;
            GameObject info = GameObject.Find("trainingGrounds").gameObject;
            foreach (Transform child in info.transform.GetComponentsInChildren<Transform>()) {
                if (child.name == "buttonUpgrade") {
                    GameObject.Destroy(child.gameObject);
                }
            }
            DojoScript.SetBuilding();
        } else if (building == "builders") {
            // The builders building only sets its flag; its upgrade button is left in place.
            buildingPanel = (GameObject.Find("buildersImage").transform.Find("levelPanel")).gameObject;
            BuildersScript.UnderConstruction = true;
            GameObject info = GameObject.Find("buildersImage").gameObject;
        } else if (building.Contains("Statue")) {
            // "Statue 0" maps to the first statue; any other name containing "Statue" maps to the
            // second.
            if (building == "Statue 0")
                buildingPanel = GameObject.Find("statueImage1").gameObject;
            else
                buildingPanel = GameObject.Find("statueImage2").gameObject;

            buildingPanel.transform.GetComponent<StatueScript>().UnderConstruction = true;
        }

        // buildingPanel stays null only for unknown names, which add nothing to the lists.
        if (buildingPanel != null) {
            GameObject newConstructionPrefab = (GameObject)GameObject.Instantiate(Resources.Load("ConstructionPrefab"));
            newConstructionPrefab.transform.SetParent(buildingPanel.transform, false);
            builderLocation.Add(building);
            builderTimes.Add(time);
            builderTimeTexts.Add(newConstructionPrefab.transform.Find("textTimeLeft").transform.GetComponent<Text>());
            constructionPrefabs.Add(newConstructionPrefab);

            // The overlay's index equals its position in every parallel list; UpdateConstruction
            // renumbers the indexes when earlier jobs finish.
            newConstructionPrefab.transform.GetComponent<GemScript>().constructionIndex = builderTimes.Count - 1;
            SoundEffects.PlaySaw();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Advances every construction by the given seconds. Finished jobs run their building's
    /// completion step and are removed from all parallel lists, and the remaining overlays are
    /// renumbered. Unfinished jobs update their countdown label, and the free-builder label is
    /// refreshed at the end. Update calls it each frame, and LoadData calls it once with the time
    /// away.
    /// </summary>
    public static void UpdateConstruction(float time) {
        for (int i = 0; i < builderTimes.Count; i++) {
            builderTimes[i] -= time;
            // A job finishes when its time reaches zero or below; jobs with time left fall to the
            // else branch and update their label.
            if (builderTimes[i] <= 0) {
                ShowBigText("Building Construction Completed!!");
                if (builderLocation[i] == "guildHallBedroom3") {
                    GuildHallScript.finishAddRoom(3);
                } else if (builderLocation[i] == "guildHallBedroom4") {
                    GuildHallScript.finishAddRoom(4);
                } else if (builderLocation[i] == "guildHallBedroom5") {
                    GuildHallScript.finishAddRoom(5);
                } else if (builderLocation[i] == "guildHallBedroom6") {
                    GuildHallScript.finishAddRoom(6);
                } else if (builderLocation[i] == "guildHallBedroom7") {
                    GuildHallScript.finishAddRoom(7);
                } else if (builderLocation[i] == "guildHallBedroom8") {
                    GuildHallScript.finishAddRoom(8);
                } else if (builderLocation[i] == "town2GuildHallBedroom1") {
                    GuildHallScript.finishAddTown2Room(1);
                } else if (builderLocation[i] == "town2GuildHallBedroom2") {
                    GuildHallScript.finishAddTown2Room(2);
                } else if (builderLocation[i] == "tavern") {
                    // Completing the tavern upgrades it, recomputes MaxQuests and shows a summary.
                    // The visiting hero level shown is L + L/2 + L/3 + L/4 + L/5 with integer
                    // division, so level 6 gives 6 + 3 + 2 + 1 + 1 = 13.
                    TavernUpgradeScript.UpgradeTavern(1);

                    MaxQuests = 5 + TavernLevel / 2;
                    string information = "Tavern Upgraded! Now Available:\n";
                    information += "Max. Quest Tier: " + TavernLevel + "\n";
                    information += "Max. Visiting Hero Level: " + (TavernLevel + (TavernLevel / 2) + (TavernLevel / 3) + (TavernLevel / 4) + (TavernLevel / 5)) + "\n";
                    information += "Quest Limit: " + MaxQuests + "\n";

                    MessageScript.ShowOKMessage(information, -1);
                } else if (builderLocation[i] == "Tavern 2") {
                    // Completing the second tavern recomputes MaxQuests2 from tavern2Level.
                    TavernUpgradeScript.UpgradeTavern(2);

                    MaxQuests2 = 3 + tavern2Level / 2;
                } else if (builderLocation[i] == "marketplace") {
                    MarketScript.FinishBuilding();
                } else if (builderLocation[i] == "blacksmith") {
                    BlacksmithScript.FinishBuilding();
                } else if (builderLocation[i] == "apothecary") {
                    ApothecaryScript.FinishBuilding(1);
                } else if (builderLocation[i] == "apothecary2") {
                    ApothecaryScript.FinishBuilding(2);
                } else if (builderLocation[i] == "mines") {
                    MineScript.FinishBuilding();
                } else if (builderLocation[i] == "forest") {
                    ForestScript.FinishBuilding();
                } else if (builderLocation[i] == "temple") {
                    TempleScript.FinishBuilding();
                } else if (builderLocation[i] == "Dojo") {
                    // The dojo is finished here directly instead of through a FinishBuilding call.
                    DojoScript.level++;
                    DojoScript.UnderConstruction = false;
                    DojoScript.SetBuilding();
                } else if (builderLocation[i] == "builders") {
                    BuildersScript.FinishBuilding();
                } else if (builderLocation[i].Contains("Statue")) {
                    // Statues are finished through the StatueScript found by name; a job name
                    // containing "Statue" other than these two finishes nothing.
                    if (builderLocation[i] == "Statue 0")
                        GameObject.Find("statueImage1").transform.GetComponent<StatueScript>().FinishConstruction();
                    else if (builderLocation[i] == "Statue 1")
                        GameObject.Find("statueImage2").transform.GetComponent<StatueScript>().FinishConstruction();
                }


                // The entry is removed from every list at the same index to keep them aligned.
                builderTimes.RemoveAt(i);
                builderLocation.RemoveAt(i);
                builderTimeTexts.RemoveAt(i);

                // The overlay list is checked for length before removal; the overlays after it are
                // renumbered to their new positions before it is destroyed.
                if (constructionPrefabs.Count > i) {
                    GameObject temp = constructionPrefabs[i];
                    constructionPrefabs.RemoveAt(i);
                    for (int j = i; j < constructionPrefabs.Count; j++) {
                        constructionPrefabs[j].transform.GetComponent<GemScript>().constructionIndex = j;
                    }
                    GameObject.Destroy(temp);
                }

                // Stepping i back makes the loop revisit the slot that the next job has shifted
                // into. With times [5, 30] and 10 seconds elapsed, job 0 finishes and is removed,
                // then 30 at index 0 becomes 20.
                i--;
            } else {
                builderTimeTexts[i].text = QuestScript.FormatTime(builderTimes[i]);
            }
        }



        // Shows free builders over the total; builderLevel 3 with 1 job running shows "2 / 3".
        if (builderCountText != null) {
            builderCountText.text = (builderLevel - builderTimes.Count) + " / " + builderLevel;
        }
    }

    /// <summary>
    /// Clears every popup-open flag listed here. It is called from Awake, and before a
    /// focus-triggered reload, so no popup blocks input in the next scene.
    /// </summary>
    public static void SetAllPopupsFalse() {
        QuestPopupScript.PopupOpen = false;
        QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = false;
        HeroObject.popupOpen = false;
        ChestScript.IsOpen = false;
        TreasureChestScript.POPUP_OPEN = false;
        MarketScript.PopupOpen = false;
        TavernUpgradeScript.PopupOpen = false;
        IdlePopupOpen = false;
        BuildersScript.PopupOpen = false;
        QuestPanelExpanded = false;
        BlacksmithScript.PopupOpen = false;
        PopupOkScript.PopupOpen = false;
        GemScript.PopupOpen = false;
        ForestScript.PopupOpen = false;
        MineScript.PopupOpen = false;
        TempleScript.PopupOpen = false;
        ApothecaryScript.PopupOpen = false;
    }

    /// <summary>
    /// Adds 10000 random amounts from 0 to 9999 to an IdleNumber that starts at 200000, logging the
    /// formatted value after each addition.
    /// </summary>
    public static void RunIdleNumberTest() {
        IdleNumber number = new IdleNumber(200000);
        for (int i = 0; i < 10000; i++) {
            number.AddNumber(Rand.Next(10000));
            Debug.Log(number.StringVersionC());
        }
    }

    /// <summary>
    /// 0.1 extra maximum boost for each trophy whose name contains "Boost Charm".
    /// </summary>
    public static float MaxBoostBonus() {
        float num = 0;
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Boost Charm")) {
                num += .1f;
            }
        }
        return num;
    }

    /// <summary>
    /// Maximum quest boost: _MaxBoost plus 2 for each mage in GuildHallScript.HeroList(), 2 more
    /// for each mage at level 20 or above, plus the charm bonus. With the default 5 and two mages,
    /// one of them level 25, the result is 5 + 2 + 4 = 11.
    /// </summary>
    public static float MaxBoost() {
        float toAdd = 0;

        foreach (HeroObject hero in GuildHallScript.HeroList()) {
            if (hero.Class.Contains("Mage")) {
                toAdd += 2;
                if (hero.heroLevel.IsGreaterThanOrEqualTo(20)) {
                    toAdd += 2;
                }
            }
        }

        return _MaxBoost + toAdd + MaxBoostBonus();
    }

    /// <summary>
    /// Gold multiplier: starts at 1 and adds per trophy, 0.01 for a Gold Charm, 0.05 for a Gold
    /// Trophy, 0.2 for a Golden Artifact and 1 for a Crown, counting only the first matching name
    /// per trophy. The purchased gold boost then doubles the total: two charms and a crown give
    /// 2.02, doubled to 4.04.
    /// </summary>
    public static double GoldBonusMultiplier() {
        double amount = 1;
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Gold Charm")) {
                amount += .01;
            } else if (trophy.Contains("Gold Trophy")) {
                amount += .05;
            } else if (trophy.Contains("Golden Artifact")) {
                amount += .2;
            } else if (trophy.Contains("Crown")) {
                amount += 1;
            }
        }

        if (GemScript.GoldBoostPurchased) {
            amount *= 2;
        }

        return amount;
    }

    /// <summary>
    /// Prestige multiplier: 1 plus 0.01 per Prestige Charm and 0.1 per Crown. It is doubled by the
    /// purchased boost, and then the temple's piety boost is added while that ability is active, so
    /// the piety part is not doubled.
    /// </summary>
    public static double PrestigeBonusMultiplier() {
        double amount = 1;
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Prestige Charm")) {
                amount += .01;
            } else if (trophy.Contains("Crown")) {
                amount += .1;
            }
        }

        if (GemScript.PrestigeBoostPurchased) {
            amount *= 2;
        }

        if (TempleScript.abilityPietyTimeLeft > 0) {
            amount += TempleScript.pietyBoost();
        }

        return amount;
    }

    /// <summary>
    /// Flat speed bonus of 1 per trophy containing "Quicksilver Charm"; the strength and wit
    /// versions below count "Brute Charm" and "Wisdom Charm" the same way.
    /// </summary>
    public static IdleNumber GlobalSpeedBonus() {
        IdleNumber amount = new IdleNumber(0);
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Quicksilver Charm")) {
                amount.AddNumber(1);
            }
        }
        return amount;
    }

    public static IdleNumber GlobalStrengthBonus() {
        IdleNumber amount = new IdleNumber(0);
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Brute Charm")) {
                amount.AddNumber(1);
            }
        }
        return amount;
    }

    public static IdleNumber GlobalWitBonus() {
        IdleNumber amount = new IdleNumber(0);
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Wisdom Charm")) {
                amount.AddNumber(1);
            }
        }

        return amount;
    }

    /// <summary>
    /// Extra idle share: 0.01 per Time Charm plus 0.25 when the idle boost was purchased.
    /// IdleMultiplier adds this to its base of 0.25.
    /// </summary>
    public static float IdleTimeBonus() {
        float amount = 0;
        foreach (string trophy in ChestScript.Trophies) {
            if (trophy.Contains("Time Charm")) {
                amount += .01f;
            }
        }

        if (GemScript.IdleBoostPurchased) {
            amount += .25f;
        }

        return amount;
    }

    /// <summary>
    /// Returns true when any of the listed popup flags is set. Only these flags are consulted,
    /// which is a shorter set than SetAllPopupsFalse clears.
    /// </summary>
    public static bool PopupIsOpen() {
        if (QuestPopupScript.PopupOpen == true) {
            return true;
        }
        if (QuestHeroSelectorScript.QuestHeroSelectorPopupOpen == true) {
            return true;
        }
        if (HeroObject.popupOpen == true) {
            return true;
        }
        if (ChestScript.IsOpen == true) {
            return true;
        }
        if (TreasureChestScript.POPUP_OPEN == true) {
            return true;
        }
        if (MarketScript.PopupOpen == true) {
            return true;
        }
        if (BuildersScript.PopupOpen == true) {
            return true;
        }
        if (BlacksmithScript.PopupOpen == true) {
            return true;
        }
        if (PopupOkScript.PopupOpen == true) {
            return true;
        }
        if (GemScript.PopupOpen == true) {
            return true;
        }
        if (AchievementsScript.isOpen == true) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Banner prefab, loaded from Resources on first use and cached for the rest of the run.
    /// </summary>
    private static GameObject BigTextPrefab = null;

    /// <summary>
    /// Shows a banner that Unity destroys after 3.5 seconds. While it still exists, further calls
    /// append their text on a new line instead of creating another banner. Every call plays the
    /// notification sound.
    /// </summary>
    public static void ShowBigText(string text) {
        // After Destroy runs, Unity's overloaded equality makes bigTextObject compare equal to
        // null, so the next call creates a new banner.
        if (bigTextObject != null) {
            Text txt = bigTextObject.transform.GetComponent<Text>();
            txt.text = txt.text + "\n" + text;
        } else {

            if (PlayerData.BigTextPrefab == null) {
                PlayerData.BigTextPrefab = Resources.Load<GameObject>("BigTextPrefab");
            }

            bigTextObject = Instantiate(PlayerData.BigTextPrefab);

            bigTextObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            bigTextObject.transform.GetComponent<Text>().text = text;
            Destroy(bigTextObject, 3.5f);
        }
        SoundEffects.PlayNotification();
    }

    #region boosts
    /// <summary>
    /// boostAmounts and boostTimes are parallel: entry i is one active boost's amount and its
    /// remaining seconds, and Update removes both together when the time runs out.
    /// </summary>
    public static List<float> boostAmounts = new List<float>();
    public static List<float> boostTimes = new List<float>();

    public static float _MaxBoost = 5; //5x Max

    /// <summary>
    /// SetBoost recomputes this as 1 plus the sum of active boost amounts; boosts of 2 and 3 give
    /// 6.
    /// </summary>
    public static float QuestBoostAmount = 1.0f; //boost the XP and Gold/Prestige rewards and decreases completion time

    /// <summary>
    /// Zeroed by Update when AutoTapTimeLeft reaches zero.
    /// </summary>
    public static float AutoTapPerSecond = 0f;

    public static float AutoTapTimeLeft = 0;

    #endregion

    /// <summary>
    /// Registers a boost and immediately recomputes QuestBoostAmount.
    /// </summary>
    public static void AddBoost(float time, float amount) {
        boostTimes.Add(time);
        boostAmounts.Add(amount);
        SetBoost();
    }

    /// <summary>
    /// Rebuilds the multiplier from scratch, so removing a boost is reflected on the next call.
    /// </summary>
    public static void SetBoost() {
        QuestBoostAmount = 1;
        foreach (float x in boostAmounts) {
            QuestBoostAmount += x;
        }
    }

    /// <summary>
    /// Remaining boost time shown to the player: the longest remaining time among active boosts, or
    /// 0 when none are active.
    /// </summary>
    private float QuestBoostTimeRemaining() {
        if (boostTimes.Count < 1) {
            return 0;
        }

        float max = 0;
        foreach (float x in boostTimes) {
            if (x > max) {
                max = x;
            }
        }
        return max;
    }

    /// <summary>
    /// After loading, each hero on a quest is resized to 150 × 150, anchored at (75, 0) and given
    /// its quest's scale.
    /// </summary>
    private void SetQuestsPostLoad() {
        foreach (HeroObject hero in GuildHallScript.HeroList()) {
            if (hero.currentQuest != null) {
                hero.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
                hero.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(75, 0);
                hero.transform.localScale = hero.currentQuest.transform.localScale;
            }
        }
    }

    /// <summary>
    /// Builds and shows the stats popup: gold and prestige multipliers, the prestige stat
    /// multiplier, statue stat bonuses, the mines' stat ability, trophy bonuses, the idle rate and
    /// the maximum boost.
    /// </summary>
    public void ClickStats() {
        Debug.Log(AutoTapTimeLeft);
        string statInformation = "Gold Gained Multiplier: x" + GoldBonusMultiplier();
        statInformation += "\nPrestige Gained Multiplier: x" + PrestigeBonusMultiplier();
        statInformation += "\n\nHero Stat Modifiers\n---";
        statInformation += "\nPrestige: x" + PrestigeMultiplier();
        double statueBoost = 0;
        // Stat statues count only when they are not under construction; their boostPerTick values
        // are summed.
        if (statueScript1.type == StatueScript.TYPE_STATS && !statueScript1.UnderConstruction) {
            statueBoost += statueScript1.boostPerTick.toDouble();
        }
        if (statueScript2.type == StatueScript.TYPE_STATS && !statueScript2.UnderConstruction) {
            statueBoost += statueScript2.boostPerTick.toDouble();
        }
        if (statueBoost > 0) {
            statInformation += "\nStatues: +" + statueBoost;
        }
        if (MineScript.abilityStatsTimeLeft > 0)
            statInformation += "\nMines: +" + MineScript.statBonus();
        statInformation += "\nStrength Trophies: +" + GlobalStrengthBonus().StringVersionC();
        statInformation += "\nSpeed Trophies: +" + GlobalSpeedBonus().StringVersionC();
        statInformation += "\nWit Trophies: +" + GlobalWitBonus().StringVersionC();

        // The idle rate is shown as a percentage, so 0.25 appears as 25.
        statInformation += "\n\nIdle %: " + (IdleMultiplier() * 100);

        statInformation += "\n\nMax Boost: " + MaxBoost() + "x";
        MessageScript.ShowPopupMessage(statInformation, -1);
    }

    /// <summary>
    /// On the first frame it records the start time, loads the save and finishes setup. On later
    /// frames, outside the skill game, it advances construction, boosts, auto-tap and the ad timer,
    /// and saves on schedule. It also refreshes the HUD every frame, spawns birds, counts down to
    /// the rate dialog and saves then reloads scene 0 when Escape is pressed.
    /// </summary>
    private void Update() {
        if (!loaded) {
            // The start time is stamped before LoadData, so a load without server time still has a
            // recent loadedDateTime for later saves.
            SetStartTime();
            if (!SKIP_LOAD) {
                LoadData(1);
                SetQuestsPostLoad();

            }
            // The builder count label is looked up after loading; UpdateConstruction skips it
            // while it is null.
            builderCountText = GameObject.Find("builderCountPanel").transform.Find("Text").transform.GetComponent<Text>();
            quickItemScript.setQuickItem();
            // Setting loaded last keeps AddGold inactive throughout the load.
            loaded = true;
        } else if (!SkillScript.skillGameActive) {
            // The mines' construction ability speeds up building by adding its bonus to the time
            // multiplier.
            float mult = 1;
            if (MineScript.abilityConstructionTimeLeft > 0) {
                mult += MineScript.constructionBonus();
            }
            UpdateConstruction(Time.deltaTime * mult);
            // The tutorial check counts only frames outside the skill game after loading.
            if (!tutorialShown) {
                secondsUntilTutorial -= Time.deltaTime;
                if (secondsUntilTutorial <= 0) {
                    PopupOkScript.ShowTutorial();
                    tutorialShown = true;
                }
            }
        }
        goldText.text = GoldPieces.StringVersionA();
        prestigeText.text = Prestige.StringVersionA();
        gemsText.text = Gems.StringVersionA();

        // The save countdown keeps running during the skill game, but saving only happens outside
        // it, so an overdue save runs on the first frame afterwards.
        secondsToSave -= Time.deltaTime; //seconds between save
        if (!SkillScript.skillGameActive) {

            // When shielding runs out, the effect icons are refreshed so the armour icon drops
            // back.
            if (secondsOfShielding > 0) {
                secondsOfShielding -= Time.deltaTime;
                if (secondsOfShielding <= 0) {
                    SetEffectImages();
                }
            }

            // The loop walks boostAmounts while changing boostTimes at the same index; expired
            // entries are removed from both lists, the total recomputed, and i stepped back to
            // check the entry shifted into that slot.
            for (int i = 0; i < boostAmounts.Count; i++) {
                boostTimes[i] -= Time.deltaTime;
                if (boostTimes[i] <= 0) {
                    boostTimes.RemoveAt(i);
                    boostAmounts.RemoveAt(i);
                    SetBoost();
                    i--;
                }
            }

            // Auto-tap shows its countdown until it expires, and then clears both the rate and the
            // label.
            if (AutoTapTimeLeft > 0) {
                AutoTapTimeLeft -= Time.deltaTime;
                if (AutoTapTimeLeft <= 0) {
                    AutoTapPerSecond = 0f;
                    effectText2.text = string.Empty;
                } else {
                    effectText2.text = "Auto-Tap: " + QuestScript.FormatTimeB(AutoTapTimeLeft);
                }
            }

            // While the ad is not ready its timer advances, and the animation starts when it
            // becomes ready. If it was already ready but the animation is not showing, the
            // animation is started.
            if (!GemScript.AdReady()) {
                GemScript.UpdateAdTimer();
                if (GemScript.AdReady()) {
                    GemScript.ShowAdAnimation();
                }
            } else if (!GemScript.ShowingAdAnimation) {
                GemScript.ShowAdAnimation();
            }

            // The boost label truncates to one decimal, so 2.37 shows as "2.3X". "(Max)" is added
            // once the multiplier reaches MaxBoost().
            if (QuestBoostTimeRemaining() > 0) {
                if (!effectImage.activeSelf)
                    effectImage.SetActive(true);
                string information = "BOOST: " + ((int)(QuestBoostAmount * 10) / 10f) + "X";
                if (QuestBoostAmount >= MaxBoost())
                    information += " (Max)";

                effectText.text = information;
                effectSubtext.text = QuestScript.FormatTime(QuestBoostTimeRemaining());
            }
            else {
                if (effectImage.activeSelf)
                    effectImage.SetActive(false);
                effectText.text = string.Empty;
                effectSubtext.text = string.Empty;
            }

            // After saving, the countdown restarts at secondsPerSave, 60 seconds.
            if (secondsToSave <= 0) //time to save
            {
                SaveData();
                secondsToSave = secondsPerSave;
            }
        }

        if (!SkillScript.skillGameActive) {
            // Bird checks run once a second outside the skill game; bird prefabs are looked up the
            // first time they are needed.
            timeToBirdCheck -= Time.deltaTime;
            if (timeToBirdCheck <= 0) {
                if (BirdScript.BirdObject == null) {
                    BirdScript.SetBirdObjects();
                }

                timeToBirdCheck = 1;
                // First an 8% roll decides whether any bird spawns, then a gem-bird roll, then a
                // gold-bird roll, and a plain bird otherwise. Init receives the tavern level, at
                // least 1, and a different pair of flags for each kind.
                if (Rand.NextDouble() < chanceForBirdPerSecond) {
                    if (Rand.NextDouble() < BirdScript.gemBirdChance()) {
                        var newBird = Instantiate(BirdScript.GemBirdObject);
                        newBird.transform.SetParent(BirdScript.BirdPanel, false);
                        newBird.transform.GetComponent<BirdScript>().Init(Math.Max(1, TavernLevel), true, false);
                    } else if (Rand.NextDouble() < BirdScript.GoldBirdChance()) {
                        var newBird = Instantiate(BirdScript.GoldBirdObject);
                        newBird.transform.SetParent(BirdScript.BirdPanel, false);
                        newBird.transform.GetComponent<BirdScript>().Init(Math.Max(1, TavernLevel), false, true);
                    } else {
                        var newBird = Instantiate(BirdScript.BirdObject);
                        newBird.transform.SetParent(BirdScript.BirdPanel, false);
                        newBird.transform.GetComponent<BirdScript>().Init(Math.Max(1, TavernLevel), false, false);
                    }
                }
            }
        }

        //Rate dialog?
        if (TavernLevel > 2 && !rateTurnedOff && !SkillScript.skillGameActive) {
            // After the first dialog, later ones appear every 30 minutes of qualifying play.
            secondsToRateDialog -= Time.deltaTime;
            if (secondsToRateDialog <= 0) {
                secondsToRateDialog = 30 * 60;
                GameObject storeDialog = (GameObject)(Instantiate(Resources.Load("StoreLinkDialog")));
                storeDialog.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            }
        }

        // Escape saves first and then reloads scene 0, so the new scene loads the state just
        // written.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SaveData();
            SceneManager.LoadScene(0);
        }
    }

    #endregion instance methods
}
