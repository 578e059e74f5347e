/*
 * Builds and displays one tavern quest card. Start calls SetQuest unless SetQuestBasic already
 * ran. SetQuest instantiates a QuestPrefab, has its QuestScript build a random quest for a tavern
 * index and level, then sets the prefab's background and enemy sprite and this card's stat symbol,
 * tier label, tint and medal. Clicking the card opens a popup under MainGameCanvas and passes it
 * the prefab with a slot number taken from the parent panel's name. Static helpers turn quest
 * names, enemy group names and boss levels into sprites by ordered matching with fallbacks, and
 * two static fields carry state between cards while PlayerData.firstLoad is set.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using System.Linq;

public class TavernQuestScript : MonoBehaviour {
  public GameObject questPrefab;
  public QuestScript questScript;
  public QuestPopupScript questPopupScript;
  /// <summary>
  /// Becomes true once this card owns a quest prefab, either through SetQuestBasic or through
  /// Start. Start checks it, so a card prepared by SetQuestBasic does not get a second, random
  /// quest built over it.
  /// </summary>
  private bool set;
  private bool dupchecked;
  public IdleNumber questLevel;
  public static string tavernQuest1Name = string.Empty;
  /// <summary>
  /// questIndex and questLoc are static, so every card shares them; they are passed to
  /// BuildRandomQuest. During first load the first card sees -1 and stores 0/0. The next card sees
  /// 0, stores questLoc 2 and questIndex 0, and clears PlayerData.firstLoad. Every card after that
  /// resets both to -1.
  /// </summary>
  static int questIndex = -1;
  static int questLoc = -1;
  /// <summary>
  /// Acts only when the click comes from the tavern and no popup is open, so popups do not stack.
  /// Before tutorial step 7, a message is shown instead of the popup.
  /// </summary>
  public void QuestClick(bool inTavern) {
    if (inTavern && (!QuestPopupScript.PopupOpen)) {
      if (PlayerData.tutorialID >= 7) {
        GameObject quest = (GameObject) GameObject.Instantiate(Resources.Load("QuestPopupPrefab"));
        // Passing false to SetParent keeps the prefab's local layout rather than its world
        // position; the next line then places it at the canvas origin.
        quest.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        quest.transform.localPosition = new Vector2(0, 0);
        questPopupScript = quest.transform.GetComponent < QuestPopupScript > ();
        // The slot comes from the parent's name: questPanel1 to questPanel4 give 1 to 4,
        // questPanel21 gives 5 and questPanel22 gives 6. With any other parent name SetData is not
        // called, yet PopupOpen is still set on the line after the chain.
        if (gameObject.transform.parent.name == "questPanel1") {
          questPopupScript.SetData(questPrefab, gameObject, 1);
        } else if (gameObject.transform.parent.name == "questPanel2") {
          questPopupScript.SetData(questPrefab, gameObject, 2);
        } else if (gameObject.transform.parent.name == "questPanel3") {
          questPopupScript.SetData(questPrefab, gameObject, 3);
        } else if (gameObject.transform.parent.name == "questPanel4") {
          questPopupScript.SetData(questPrefab, gameObject, 4);
        } else if (gameObject.transform.parent.name == "questPanel21") {
          questPopupScript.SetData(questPrefab, gameObject, 5);
        } else if (gameObject.transform.parent.name == "questPanel22") {
          questPopupScript.SetData(questPrefab, gameObject, 6);
        }
        // This static flag is what the guard above checks, so it blocks further clicks on every
        // card until something else clears it.
        QuestPopupScript.PopupOpen = true;
      } else {
        MessageScript.ShowMessage("First, hire your first Hero!", 1.5f);
      }
    }
  }
  /// <summary>
  /// Creates the quest prefab without calling BuildRandomQuest and sets the flag that makes Start
  /// skip SetQuest. The QuestScript keeps whatever the prefab or a later caller gives it.
  /// </summary>
  public void SetQuestBasic() {
    questPrefab = (GameObject) GameObject.Instantiate(Resources.Load("QuestPrefab"));
    questScript = questPrefab.GetComponent < QuestScript > ();
    set = true;
  }
  /// <summary>
  /// Needs questScript already assigned, so it runs after SetQuest or SetQuestBasic. Any combat
  /// stat other than "Strength" or "Speed", null included, gets the Wits symbol.
  /// </summary>
  public void SetSymbols() {
    string combatStat = questScript.CombatStat();
    if (combatStat == "Strength") {
      gameObject.transform.Find("Symbol").transform.GetComponent < Image > ().sprite = Resources.Load < Sprite > ("Strength");
    } else if (combatStat == "Speed") {
      gameObject.transform.Find("Symbol").transform.GetComponent < Image > ().sprite = Resources.Load < Sprite > ("Speed");
    } else {
      gameObject.transform.Find("Symbol").transform.GetComponent < Image > ().sprite = Resources.Load < Sprite > ("Wits");
    }
    // Tier drives both the level label and the card tint. Only tiers 2 to 6 and 8 set a colour;
    // any other tier leaves the Image colour it already had.
    int i = questScript.Tier;
    gameObject.transform.Find("textQuestLevel").transform.GetComponent < UnityEngine.UI.Text > ().text = i.ToString();
    if (i == 2) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.498039234f, 0.972549021f, 0.6392157f);
    } else if (i == 3) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.03137255f, 0.7764706f, 0.88235295f);
    } else if (i == 4) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.88235295f, 0.85882354f, 0.03137255f);
    } else if (i == 5) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.88235295f, 0.03137255f, 0.85882354f);
    } else if (i == 6) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.88235295f, 0.019607844f, 0f);
    } else if (i == 8) {
      GetComponent < UnityEngine.UI.Image > ().color = new Color(0.88235295f, 0.019607844f, 0.49019608f);
    }
    // The medal is hidden by setting alpha to zero when the highest level recorded for this quest
    // name is below 101. For example, 100 hides it, while 101 or more leaves the colour untouched.
    if (QuestScript.highestLevel(questScript.QuestName) < 101) {
      gameObject.transform.Find("medalImage").transform.GetComponent < Image > ().color = new Color(1f, 1f, 1f, 0f);
    }
  }
  /// <summary>
  /// Static so it can dress any prefab. Boss quests are checked first, so a boss quest gets BGBoss
  /// and its animation whatever its location. Otherwise, the exact location string picks the
  /// sprite, with Figaro Forest and "around the corner" both using BGTrees. An unknown location
  /// keeps the prefab's sprite, and the enemy image is set in every case.
  /// </summary>
  public static void SetQuestBackgroundImage(GameObject prefab, QuestScript questScript) {
    if (questScript.bossLevel > 0) {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGBoss");
      prefab.transform.Find("bossQuestAnimation").gameObject.SetActive(true);
    } else if (questScript.location == "Figaro Forest") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGTrees");
    } else if (questScript.location == "Paid Piper Cemetery") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGCemetery");
    } else if (questScript.location == "around the corner") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGTrees");
    } else if (questScript.location == "the abandoned mines of Dundil") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGMines");
    } else if (questScript.location == "Lake Loguna") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGLake");
    } else if (questScript.location == "Barbaric Plains") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGPlains");
    } else if (questScript.location == "Mount Killi") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGMountKilli");
    } else if (questScript.location == "Icy Crags") {
      prefab.transform.GetComponent < UnityEngine.UI.Image > ().sprite = Resources.Load < Sprite > ("BGCrags");
    } else {
    }
    SetEnemyImage(prefab, questScript);
  }
  /// <summary>
  /// The checks run in order and the first substring match wins; Contains is case-sensitive here.
  /// Several quest names share a sprite, for example both demon quests and "Tweedle De" map to
  /// enemyDemon. A name with no match falls back to wildDog, and a null name throws on the first
  /// Contains.
  /// </summary>
  public static Sprite enemyImageByQuest(string questName) {
    if (questName.Contains("Paw Patrol")) {
      return Resources.Load < Sprite > ("enemyImages/wildDog");
    }
    if (questName.Contains("Extermination")) {
      return Resources.Load < Sprite > ("enemyImages/enemyRat");
    }
    if (questName.Contains("Cleaning the Streets")) {
      return Resources.Load < Sprite > ("enemyImages/enemyKid");
    }
    if (questName.Contains("Zombie Nanny")) {
      return Resources.Load < Sprite > ("enemyImages/enemyZombieBaby");
    }
    if (questName.Contains("Easy Exorcism")) {
      return Resources.Load < Sprite > ("enemyImages/enemyGhost");
    }
    if (questName.Contains("Pesky Squirrels")) {
      return Resources.Load < Sprite > ("enemyImages/enemySquirrel");
    }
    if (questName.Contains("Control the Litter")) {
      return Resources.Load < Sprite > ("enemyImages/enemyWolf");
    }
    if (questName.Contains("Can't Bear to Watch")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBear");
    }
    if (questName.Contains("Bandit Patrol")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBandit");
    }
    if (questName.Contains("The Cave Troll")) {
      return Resources.Load < Sprite > ("enemyImages/enemyCaveTroll");
    }
    if (questName.Contains("Driven Batty")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBat");
    }
    if (questName.Contains("The Elusive Lake Monster")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLakeMonster");
    }
    if (questName.Contains("Here, Fishy Fishy!")) {
      return Resources.Load < Sprite > ("enemyImages/enemyMerfolk");
    }
    if (questName.Contains("A Barbaric Tradition")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBarbarian");
    }
    if (questName.Contains("Gonna' Hear Me Roar")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLion");
    }
    if (questName.Contains("99 Problems, a Lich is One")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLich");
    }
    if (questName.Contains("Fire in the Sky")) {
      return Resources.Load < Sprite > ("enemyImages/enemyPhoenix");
    }
    if (questName.Contains("An Old Flame")) {
      return Resources.Load < Sprite > ("enemyImages/enemyFireElemental");
    }
    if (questName.Contains("Sounds Fishy")) {
      return Resources.Load < Sprite > ("enemyImages/enemyShark");
    }
    if (questName.Contains("A Dire Situation")) {
      return Resources.Load < Sprite > ("enemyImages/enemyWolf");
    }
    if (questName.Contains("Put Our Heads Together")) {
      return Resources.Load < Sprite > ("enemyImages/enemyHydra");
    }
    if (questName.Contains("Let's Get Kraken")) {
      return Resources.Load < Sprite > ("enemyImages/enemyKraken");
    }
    if (questName.Contains("The Little Devil")) {
      return Resources.Load < Sprite > ("enemyImages/enemyDemon");
    }
    if (questName.Contains("Demonic Assault")) {
      return Resources.Load < Sprite > ("enemyImages/enemyDemon");
    }
    if (questName.Contains("Gobs of Goblins")) {
      return Resources.Load < Sprite > ("enemyImages/enemyGoblin");
    }
    if (questName.Contains("Tweedle De")) {
      return Resources.Load < Sprite > ("enemyImages/enemyDemon");
    }
    if (questName.Contains("Been Trolled")) {
      return Resources.Load < Sprite > ("enemyImages/FrostTroll");
    }
    if (questName.Contains("Shivering Serpents")) {
      return Resources.Load < Sprite > ("enemyImages/Snake2");
    }
    if (questName.Contains("Tainted Goats")) {
      return Resources.Load < Sprite > ("enemyImages/Goat");
    }
    if (questName.Contains("Weather Feathers")) {
      return Resources.Load < Sprite > ("enemyImages/IceHawk");
    }
    if (questName.Contains("Hush Puppies")) {
      return Resources.Load < Sprite > ("enemyImages/FrostWolf");
    }
    if (questName.Contains("Forward, March")) {
      return Resources.Load < Sprite > ("enemyImages/SkeletonEnemy");
    }
    if (questName.Contains("Drakes Never Forget")) {
      return Resources.Load < Sprite > ("enemyImages/EnemyElephant");
    }
    if (questName.Contains("Birds of Prey")) {
      return Resources.Load < Sprite > ("enemyImages/EnemyFirebird");
    }
    if (questName.Contains("Doom in the Dunes")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBandit");
    }
    if (questName.Contains("Welcome to the Machine")) {
      return Resources.Load < Sprite > ("enemyImages/TrapEnemy");
    }
    if (questName.Contains("Entomophobia")) {
      return Resources.Load < Sprite > ("enemyImages/ScarabEnemy");
    }
    return Resources.Load < Sprite > ("enemyImages/wildDog");
  }
  /// <summary>
  /// Works like enemyImageByQuest but matches the enemy group name, so order matters. "young
  /// wolves" is tested before the broader "wolves". The "demon" branch excludes names containing
  /// "goat", so "demon goats" falls through to the Goat sprite further down. Unmatched names return
  /// wildDog.
  /// </summary>
  public static Sprite enemyImage(string groupName) {
    if (groupName.Contains("wild dog")) {
      return Resources.Load < Sprite > ("enemyImages/wildDog");
    }
    if (groupName.Contains("rats")) {
      return Resources.Load < Sprite > ("enemyImages/enemyRat");
    }
    if (groupName.Contains("gang of kids")) {
      return Resources.Load < Sprite > ("enemyImages/enemyKid");
    }
    if (groupName.Contains("baby zombies")) {
      return Resources.Load < Sprite > ("enemyImages/enemyZombieBaby");
    }
    if (groupName.Contains("annoying ghosts")) {
      return Resources.Load < Sprite > ("enemyImages/enemyGhost");
    }
    if (groupName.Contains("squirrel")) {
      return Resources.Load < Sprite > ("enemyImages/enemySquirrel");
    }
    if (groupName.Contains("young wolves")) {
      return Resources.Load < Sprite > ("enemyImages/enemyWolf");
    }
    if (groupName.Contains("bear cubs")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBear");
    }
    if (groupName.Contains("gang of bandits")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBandit");
    }
    if (groupName.Contains("the troll")) {
      return Resources.Load < Sprite > ("enemyImages/enemyCaveTroll");
    }
    if (groupName.Contains("giant bats")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBat");
    }
    if (groupName.Contains("lake monster")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLakeMonster");
    }
    if (groupName.Contains("merfolk")) {
      return Resources.Load < Sprite > ("enemyImages/enemyMerfolk");
    }
    if (groupName.Contains("barbarian")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBarbarian");
    }
    if (groupName.Contains("pride of lions")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLion");
    }
    if (groupName.Contains("a lich")) {
      return Resources.Load < Sprite > ("enemyImages/enemyLich");
    }
    if (groupName.Contains("phoenix")) {
      return Resources.Load < Sprite > ("enemyImages/enemyPhoenix");
    }
    if (groupName.Contains("fire elemental")) {
      return Resources.Load < Sprite > ("enemyImages/enemyFireElemental");
    }
    if (groupName.Contains("great white")) {
      return Resources.Load < Sprite > ("enemyImages/enemyShark");
    }
    // Any group name containing "wolves" that is not caught by the checks above lands here.
    if (groupName.Contains("wolves")) {
      return Resources.Load < Sprite > ("enemyImages/enemyWolf");
    }
    if (groupName.Contains("hydra")) {
      return Resources.Load < Sprite > ("enemyImages/enemyHydra");
    }
    if (groupName.Contains("kraken")) {
      return Resources.Load < Sprite > ("enemyImages/enemyKraken");
    }
    // Without the goat exclusion, "demon goats" would stop here and get enemyDemon.
    if (groupName.Contains("demon") && !groupName.Contains("goat")) {
      return Resources.Load < Sprite > ("enemyImages/enemyDemon");
    }
    if (groupName.Contains("goblin")) {
      return Resources.Load < Sprite > ("enemyImages/enemyGoblin");
    }
    if (groupName.Contains("twins")) {
      return Resources.Load < Sprite > ("enemyImages/enemyDemon");
    }
    if (groupName.Contains("tundra trolls")) {
      return Resources.Load < Sprite > ("enemyImages/FrostTroll");
    }
    if (groupName.Contains("frost vipers")) {
      return Resources.Load < Sprite > ("enemyImages/Snake2");
    }
    if (groupName.Contains("demon goats")) {
      return Resources.Load < Sprite > ("enemyImages/Goat");
    }
    if (groupName.Contains("ice hawks")) {
      return Resources.Load < Sprite > ("enemyImages/IceHawk");
    }
    if (groupName.Contains("frost hounds")) {
      return Resources.Load < Sprite > ("enemyImages/FrostWolf");
    }
    if (groupName.Contains("fallen soldiers")) {
      return Resources.Load < Sprite > ("enemyImages/SkeletonEnemy");
    }
    if (groupName.Contains("drake")) {
      return Resources.Load < Sprite > ("enemyImages/EnemyElephant");
    }
    if (groupName.Contains("vulture")) {
      return Resources.Load < Sprite > ("enemyImages/EnemyFirebird");
    }
    if (groupName.Contains("Vukeran raiders")) {
      return Resources.Load < Sprite > ("enemyImages/enemyBandit");
    }
    if (groupName.Contains("traps")) {
      return Resources.Load < Sprite > ("enemyImages/TrapEnemy");
    }
    if (groupName.Contains("scarab")) {
      return Resources.Load < Sprite > ("enemyImages/ScarabEnemy");
    }
    return Resources.Load < Sprite > ("enemyImages/wildDog");
  }
  /// <summary>
  /// Tavern index 1 has boss sprites for levels 1 to 8, and every other tavern index has sprites
  /// for levels 1 to 5. Any level outside those ranges falls through to BossBear; for example,
  /// tavernIndex 2 with bossLevel 6 returns BossBear.
  /// </summary>
  public static Sprite bossImage(int bossLevel, int tavernIndex) {
    if (tavernIndex == 1) {
      if (bossLevel == 1) {
        return Resources.Load < Sprite > ("BossQuestImages/BossBear");
      }
      if (bossLevel == 2) {
        return Resources.Load < Sprite > ("BossQuestImages/BossBandit");
      }
      if (bossLevel == 3) {
        return Resources.Load < Sprite > ("BossQuestImages/LichBoss");
      }
      if (bossLevel == 4) {
        return Resources.Load < Sprite > ("BossQuestImages/OgreBoss");
      }
      if (bossLevel == 5) {
        return Resources.Load < Sprite > ("BossQuestImages/CyclopsBoss");
      }
      if (bossLevel == 6) {
        return Resources.Load < Sprite > ("BossQuestImages/LavaBoss");
      }
      if (bossLevel == 7) {
        return Resources.Load < Sprite > ("BossQuestImages/DragonBoss");
      }
      if (bossLevel == 8) {
        return Resources.Load < Sprite > ("BossQuestImages/DemonBoss");
      }
    } else {
      if (bossLevel == 1) {
        return Resources.Load < Sprite > ("BossQuestImages/SnakeBoss");
      }
      if (bossLevel == 2) {
        return Resources.Load < Sprite > ("BossQuestImages/BanditBoss2");
      }
      if (bossLevel == 3) {
        return Resources.Load < Sprite > ("BossQuestImages/ScorpionBoss");
      }
      if (bossLevel == 4) {
        return Resources.Load < Sprite > ("BossQuestImages/SandLich");
      }
      if (bossLevel == 5) {
        return Resources.Load < Sprite > ("BossQuestImages/BossKing");
      }
    }
    return Resources.Load < Sprite > ("BossQuestImages/BossBear");
  }
  /// <summary>
  /// The sprite is stored on the QuestScript as well as shown on the prefab's enemyImage child, so
  /// other code can read it from the quest. The lookup uses GroupName through enemyImage, not the
  /// quest name.
  /// </summary>
  public static void SetEnemyImage(GameObject prefab, QuestScript questScript) {
    questScript.enemyImage = enemyImage(questScript.GroupName);
    prefab.transform.Find("enemyImage").transform.GetComponent < Image > ().sprite = questScript.enemyImage;
    if ((questScript.qSegments != null) && (questScript.qSegments[questScript.qSegmentIndex].dpsMin.toDouble() > 0)) {
      int numSegmentsWithDamageChance = 0;
      for (int i = questScript.qSegmentIndex; i < questScript.qSegments.Count; i++) {
        if ((questScript.qSegments[i].minDamageChance > 0) || ((questScript.qSegments[i].maxDamageChance > 0))) {
          numSegmentsWithDamageChance++;
        }
      }
    }
  }
  /// <summary>
  /// Tavern 2 caps the quest level at 4, so a requested level of 7 becomes 4 there, while other
  /// taverns keep the level they were given. A fresh prefab is created on every call, and the field
  /// is overwritten without touching any earlier one.
  /// </summary>
  public void SetQuest(int tIndex, int qLevel) {
    if (tIndex == 2 && qLevel > 4) qLevel = 4;
    questPrefab = (GameObject) GameObject.Instantiate(Resources.Load("QuestPrefab"));
    questScript = questPrefab.GetComponent < QuestScript > ();
    // Fixed location and index values are used only while PlayerData.firstLoad is set; afterwards
    // both are -1.
    if (PlayerData.firstLoad) {
      if (questIndex == -1) {
        questIndex = 0;
        questLoc = 0;
      } else {
        questLoc = 2;
        questIndex = 0;
        PlayerData.firstLoad = false;
      }
    } else {
      questIndex = -1;
      questLoc = -1;
    }
    // The quest has to be built first, because the background, enemy image and symbols all read
    // the data BuildRandomQuest fills in.
    questScript.BuildRandomQuest(tIndex, qLevel, questLoc, questIndex);
    SetQuestBackgroundImage(questPrefab, questScript);
    SetSymbols();
  }
  /// <summary>
  /// Builds a random quest for the tavern named in TavernScript.nextTavernIndex. The level is
  /// Rand.Next(nextTavernLevel) + 1, and Max keeps it at 1 or more whatever Next returns. SetQuest
  /// may lower it further for tavern 2.
  /// </summary>
  void Start() {
    if (!set) {
      SetQuest(TavernScript.nextTavernIndex, System.Math.Max(1, PlayerData.Rand.Next(TavernScript.nextTavernLevel) + 1));
    }
    // Set after SetQuest as well, so any later check of the flag on this card sees that it already
    // has a quest.
    set = true;
  }
  // Update is called once per frame
  void Update() {
    if (!dupchecked) {
      dupchecked = true;
    }
  }
  /// <summary>
  /// FindObjectsOfTypeAll also returns inactive objects, so hidden cards' quest prefabs are
  /// included. Matching relies on the "(Clone)" suffix Unity adds to the names of instantiated
  /// objects, so renaming a clone removes it from this list.
  /// </summary>
  public static List < GameObject > TavernQuestList() {
    return Resources.FindObjectsOfTypeAll < GameObject > ().Where(obj => obj.name == "QuestPrefab(Clone)").ToList();
  }
}
