/*
 * Runs a tavern upgrade popup for tavern 1 or tavern 2, chosen by tavernIndex. Start reads levels
 * and boss progress from PlayerData and TavernScript, shades the boss panels, and then shows one
 * of these: a reward or upgrade button, a prestige requirement, an accept-boss-quest button, a
 * waiting message or a maximum-level message. UpgradeClick works in two phases through the static
 * rewardReceived flag. The first click grants a boss reward chest, and a later click checks gold
 * and hands off to a construction confirmation. goldCost, prestigeCost and buildTime supply the
 * numbers that are displayed and passed on, and acceptQuestClick starts the boss quest for the
 * next unbeaten boss.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TavernUpgradeScript : MonoBehaviour
{
    /// <summary>
    /// Static, so every popup instance shares it; this class only ever clears it, when the popup
    /// closes itself through confirm, accept or close.
    /// </summary>
    public static bool PopupOpen;
    /// <summary>
    /// UpgradeTavern clears UnderConstruction when tavern 1 finishes; for tavern 2 it clears the
    /// flag on TavernScript instead of this class's Tavern2UnderConstruction.
    /// </summary>
    public static bool UnderConstruction,Tavern2UnderConstruction;

	/// <summary>
	/// Static two-phase switch for UpgradeClick: while false, a click grants the boss reward chest;
	/// once it is set true there, the same button buys the gold upgrade.
	/// </summary>
	public static bool rewardReceived;



    /// <summary>
    /// Upgrade cap for tavern 1, used by UpgradeClick and by the max-level display in Start; tavern
    /// 2 uses a literal 5 in those places instead.
    /// </summary>
    public static int maxLevel = 8;

    /// <summary>
    /// UpgradeClick and acceptQuestClick treat any value other than 1 as tavern 2, while Start
    /// draws nothing at all for values other than 1 or 2.
    /// </summary>
    public int tavernIndex;

    /// <summary>
    /// Static, so it needs no popup instance; an index other than 1 or 2 raises no level but still
    /// refreshes the sign.
    /// </summary>
    public static void UpgradeTavern(int tavernindex)
    {
        if (tavernindex == 1)
        {
            PlayerData.TavernLevel += 1;
            UnderConstruction = false;
        }
        else if (tavernindex == 2)
        {
            PlayerData.tavern2Level += 1;
            TavernScript.Tavern2UnderConstruction = false;
            // Runs only after tavern 2's level has been raised and its construction flag cleared.
            TavernScript.SetTavern2();
        }

        // Runs for every index, including one that changed nothing.
        TavernScript.SetSign();
    }

    /// <summary>
    /// Shows a fixed OK message and changes no state.
    /// </summary>
    public void HelpClick()
    {
        MessageScript.ShowOKMessage("This is your tavern, where the most important action happens in Idle Combat.  Earn the prestige to undertake boss quests, defeat the bosses, then upgrade in order to advance the story, quest tiers and starting hero levels.",-1);
    }

	public void UpgradeClick ()
    {
		// A click before the reward is collected goes to the else branch; only after that does the
		// same button reach the gold check.
		if (rewardReceived) {
			if (tavernIndex == 1) {
				// At or above maxLevel the click does nothing and shows no message.
				if (PlayerData.TavernLevel < maxLevel) {

					// Cost uses the current level but build time uses the next one: at level 3
					// this passes goldCost(3,1) = 3*3^6*200 = 437400 and buildTime(4) = 14400.
					if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (PlayerData.TavernLevel,1))) {
						//get the confirm popup yes no
						YesNoScript.GetConstructionYesNo ("tavern", "Tavern", goldCost (PlayerData.TavernLevel,1), buildTime (PlayerData.TavernLevel + 1));
						// No gold is spent and no level changes in this method; the popup is
						// destroyed right after the confirmation is requested.
						PopupOpen = false;
						Destroy (this.gameObject);
					} else {
						MessageScript.ShowMessage ("You need to earn some more gold, first!", 1.5f);
					}
				}
			} else {
				// Tavern 2 caps at 5 here, so at level 5 or more the click is ignored.
				if (PlayerData.tavern2Level < 5) {
					// The build-time level is offset by 5, so going from tavern 2 level 1 to 2
					// passes buildTime(7) = 86400, and level 3 to 4 passes buildTime(9) = 129600.
					if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (goldCost (PlayerData.tavern2Level,2))) {
						//get the confirm popup yes no
						YesNoScript.GetConstructionYesNo ("Tavern 2", "Tavern", goldCost (PlayerData.tavern2Level,2), buildTime (PlayerData.tavern2Level + 1 + 5)); //+5 because it's tavern 2
						PopupOpen = false;
						Destroy (this.gameObject);
					} else {
						MessageScript.ShowMessage ("You need to earn some more gold, first!", 1.5f);
					}
				}
			}
		} else {
			//award treasure
			TreasureChestScript.POPUP_OPEN = true;

			//award treasure based on boss tavern
			GameObject newPopup = (GameObject)Instantiate (Resources.Load ("TreasureChestPopupPrefab"));
			// The item depends only on TavernScript.BossLevelBeaten, whatever tavernIndex is; any
			// value outside 1 to 6, including 7, 8 or 0, gives "Golden Artifact".
			if (TavernScript.BossLevelBeaten == 1) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Gold Charm");
			} else if (TavernScript.BossLevelBeaten == 2) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Time Charm");
			} else if (TavernScript.BossLevelBeaten == 3) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Prestige Charm");
			} else if (TavernScript.BossLevelBeaten == 4) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Gold Trophy");
			} else if (TavernScript.BossLevelBeaten == 5) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Brute Charm");
			} else if (TavernScript.BossLevelBeaten == 6) {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Wisdom Charm");
			} else {
				newPopup.transform.GetComponent<TreasureChestScript> ().SetStaticItem ("Golden Artifact");
			}

			TavernScript.StopAnimation ();


			// Passing false keeps the prefab's local position, rotation and scale relative to the
			// canvas rather than its world placement.
			newPopup.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);

			// Set only after the chest popup exists; destroying this popup means the player
			// reopens it, and Start then shows the normal upgrade button.
			rewardReceived = true;
			Destroy (this.gameObject);


		}   
    }

  
    /// <summary>
    /// Returns fromlevel * overall^6 * 200, times an extra 3 * 10^(overall-4) when fromlevel is at
    /// least 5 or this is tavern 2. Here overall is fromlevel, plus 5 for tavern 2. For tavern 1 at
    /// level 2: 2*2^4*2^2*200 = 25600. At level 5: 5*5^6*200*30 = 468750000. Level 0 of tavern 1
    /// costs 0.
    /// </summary>
    private IdleNumber goldCost(int fromlevel,int tavernNumber)
    {
        double overallLevel = fromlevel;
        IdleNumber retVal = new IdleNumber(0);
        // The seed is the raw level, taken before the tavern 2 offset, so tavern 2 level 1 starts
        // from 1 rather than 6.
        retVal.AddNumber(fromlevel);
        if (tavernNumber == 2) { overallLevel += 5; }
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        // Squares in double and uses the double overload, adding two more powers of overall to the
        // four above.
        retVal.MultiplyBy(overallLevel * overallLevel);
        retVal.MultiplyBy(new IdleNumber(200));
        // For tavern 2 level 1, overall is 6, so the base 1*6^6*200 = 9331200 becomes 9331200*300
        // = 2799360000.
        if (fromlevel >= 5 || tavernNumber == 2) { retVal.MultiplyBy((System.Math.Pow(10, overallLevel-4)*3)); }
        return retVal;
    }
    /// <summary>
    /// Values are multiples of 3600; tavern 1 passes its next level, 2 to 8, while tavern 2 passes
    /// 7 or more and so only reaches the last three rows.
    /// </summary>
    private float buildTime(int level)
    {
        // In testing mode every level returns 60, ahead of the table.
        if (PlayerData.TESTING) { return 60; }
        if (level ==  2) { return 600; }
        if (level == 3) { return 3600; }
        if (level == 4) { return 4 * 3600; }
        if (level == 5) { return 12 * 3600; }
        if (level == 6) { return 18 * 3600; }
        if (level == 7) { return 24 * 3600; }
        if (level == 8) { return 24 * 3600; }
        // Any level above 8 gives 129600.
        if (level > 8) { return 1.5f * 24 * 3600; }

        // Level 1 or below falls through to 45.
        return 45;
    }
    /// <summary>
    /// Returns fromlevel * overall^4 * 30 + 35 + overall * 10, with overall being fromlevel plus 5
    /// for tavern 2. For tavern 1 with 2 bosses beaten: 2*16*30 + 35 + 20 = 1015. For tavern 2 with
    /// 0 beaten the seed is 0, giving 35 + 50 = 85. With 1 beaten: 1*1296*30 + 35 + 60 = 38975.
    /// </summary>
    public static IdleNumber prestigeCost(int fromlevel,int tavernNumber)
    {
        int overallLevel = fromlevel;
        IdleNumber retVal = new IdleNumber(0);
        // Seeded before the tavern 2 offset, in the same way as goldCost.
        retVal.AddNumber(overallLevel);
        if (tavernNumber == 2) { overallLevel += 5;  }
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(overallLevel));
        retVal.MultiplyBy(new IdleNumber(30));
        retVal.AddNumber(35);
        // Integer multiply of the already offset level.
        retVal.AddNumber(overallLevel * 10);
        return retVal;
    }

    // Use this for initialization
    void Start()
    {
        // Lays out the popup once; Update is empty, so nothing shown here refreshes while the
        // popup stays open.
        if (tavernIndex == 1)
        {
            gameObject.transform.Find("textTavernLevel").transform.GetComponent<Text>().text = "Tavern, Level " + PlayerData.TavernLevel;
            // Integer divisions add bonuses at multiples: level 6 gives 6+3+2+1+1 = 13, and level
            // 1 gives 1.
            gameObject.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = "Max. Tavern Hero Level: " + (PlayerData.TavernLevel + (PlayerData.TavernLevel / 2) + (PlayerData.TavernLevel / 3) + (PlayerData.TavernLevel / 4) + (PlayerData.TavernLevel / 5) );
            gameObject.transform.Find("textQuestLevel").transform.GetComponent<Text>().text = "Max. Quest Tier: " + PlayerData.TavernLevel;

            // Expects children named boss1 to boss8; the beaten bosses get a grey panel and a
            // visible check, and their question mark is hidden.
            for (int i = 1; i <= TavernScript.BossLevelBeaten; i++)
            {
                GameObject panel = gameObject.transform.Find("boss"+i.ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(0.75f,0.75f,0.75f, 1f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.75f);
                panel.transform.Find("questionMarkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }
            // The next boss is lit fully and its check hidden; its question mark keeps whatever
            // the prefab set.
            if (TavernScript.BossLevelBeaten < 8)
            {
                GameObject panel = gameObject.transform.Find("boss" + (TavernScript.BossLevelBeaten+1).ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(1f,1f,1f, 1f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);                
            }
            // The remaining bosses are darkened with a faint question mark; with 7 or 8 beaten
            // this loop runs zero times.
            for (int i = TavernScript.BossLevelBeaten+2; i <= 8; i++)
            {
                GameObject panel = gameObject.transform.Find("boss" + i.ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(0f,0f,0f, .75f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                panel.transform.Find("questionMarkImage").transform.GetComponent<Image>().color = new Color(.66f, .66f, .66f, .5f);
            }

            // Every optional element is hidden first, by zero alpha or deactivation, so the
            // branches below only need to reveal the ones that apply.
            gameObject.transform.Find("PrestigeImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);

            gameObject.transform.Find("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("acceptQuestButton").gameObject.SetActive(false);

            gameObject.transform.Find("upgradeButton").gameObject.SetActive(false);
            gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);


            gameObject.transform.Find("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);

            //if there are any boss quests, don't allow the upgrade buttons to be displayed
            bool bossQuestFound = false;
            // Any quest in the list with bossLevel above 0 blocks both the upgrade and the accept
            // paths.
            foreach (QuestScript p in QuestScript.QuestScriptList)
            {
                if (p.bossLevel > 0)
                {
                    bossQuestFound = true;
                    break;
                }
            }
            // The bound here is 9 rather than maxLevel, so level 8 still enters; the max-level
            // block at the end and UpgradeClick's own check cover that case.
            if (!bossQuestFound && PlayerData.TavernLevel < 9) //only permit this if there's not already a boss fight
            {
                // Upgrade is open when bosses beaten has reached the tavern level: level 3 with 3
                // beaten shows the upgrade button, while level 3 with 2 beaten goes to the boss
                // quest branch.
                if (PlayerData.TavernLevel < TavernScript.BossLevelBeaten + 1)
                {
                    if (!rewardReceived)
                    {
                        gameObject.transform.Find("upgradeButton").gameObject.SetActive(true);
                        // Only the reward case relabels the button; the upgrade case keeps the
                        // prefab's label.
                        gameObject.transform.Find("upgradeButton").transform.Find("Text").GetComponent<Text>().text = "Collect Reward!";
                        gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        gameObject.transform.Find("upgradeButton").gameObject.SetActive(true);
                        gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
                else
                {
                    // The prestige needed for the next boss is derived from the count already
                    // beaten, for example prestigeCost(2,1) = 1015.
                    if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(prestigeCost(TavernScript.BossLevelBeaten,1)))
                    {
                        gameObject.transform.Find("PrestigeImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        gameObject.transform.Find("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("acceptQuestButton").gameObject.SetActive(true);
                        gameObject.transform.Find("upgradeButton").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Reached when a boss quest is already running, or when the tavern level is 9 or
                // more.
                gameObject.transform.Find("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            }

            // All three texts are filled in every case; those hidden above keep zero alpha.
            gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Gold Cost: " + goldCost(PlayerData.TavernLevel, 1).StringVersionC();
            gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().text = prestigeCost(TavernScript.BossLevelBeaten,1).StringVersionC();
            gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.TavernLevel + 1));
            // Both caps must be reached before the buttons go and the max-level text replaces the
            // cost lines.
            if (PlayerData.TavernLevel >= maxLevel && TavernScript.BossLevelBeaten >= 8)
            {
                // The null checks let this block run even if either button is missing.
                if (gameObject.transform.Find("upgradeButton") != null) { gameObject.transform.Find("upgradeButton").gameObject.SetActive(false); }
                if (gameObject.transform.Find("acceptQuestButton") != null) { gameObject.transform.Find("acceptQuestButton").gameObject.SetActive(false); }
                gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Maximum Level Attained\nFor This Tavern.";
                gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().text = string.Empty;
                gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
            }
        }
        else if (tavernIndex == 2)
        {
            gameObject.transform.Find("textTavernLevel").transform.GetComponent<Text>().text = "Tavern, Level " + PlayerData.tavern2Level;
            gameObject.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = "Max. Tavern Hero Level: " + (PlayerData.tavern2Level + (PlayerData.tavern2Level / 2) + (PlayerData.tavern2Level / 3) + (PlayerData.tavern2Level / 4) + (PlayerData.tavern2Level / 5) );
            // Tavern 2 reuses the same text objects, marked with "(II)".
            gameObject.transform.Find("textQuestLevel").transform.GetComponent<Text>().text = "Max. Quest Tier: " + PlayerData.tavern2Level + " (II)";
            for (int i = 1; i <= TavernScript.BossLevelBeaten2; i++)
            {
                GameObject panel = gameObject.transform.Find("boss" + i.ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 0.75f);
                panel.transform.Find("questionMarkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }
            // Tavern 2 has five boss panels, boss1 to boss5, so the cap here is 5.
            if (TavernScript.BossLevelBeaten2 < 5)
            {
                GameObject panel = gameObject.transform.Find("boss" + (TavernScript.BossLevelBeaten2 + 1).ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }
            for (int i = TavernScript.BossLevelBeaten2 + 2; i <= 5; i++)
            {
                GameObject panel = gameObject.transform.Find("boss" + i.ToString()).gameObject;
                panel.transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, .75f);
                panel.transform.Find("checkImage").transform.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                panel.transform.Find("questionMarkImage").transform.GetComponent<Image>().color = new Color(.66f, .66f, .66f, .5f);
            }

            gameObject.transform.Find("PrestigeImage").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);

            gameObject.transform.Find("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            // Tavern 2 hides its buttons by disabling the Button and zeroing the alpha, leaving
            // the objects active; the branches below undo both.
            gameObject.transform.Find("acceptQuestButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.Find("acceptQuestButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("acceptQuestButton").transform.Find("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);

            gameObject.transform.Find("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);



            gameObject.transform.Find("upgradeButton").transform.GetComponent<Button>().enabled = false;
            gameObject.transform.Find("upgradeButton").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("upgradeButton").transform.Find("Text").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(0, 0, 0, 0);


            //if there are any boss quests, don't allow the upgrade buttons to be displayed
            bool bossQuestFound = false;
            foreach (QuestScript p in QuestScript.QuestScriptList)
            {
                if (p.bossLevel > 0)
                {
                    bossQuestFound = true;
                    break;
                }
            }
            // With levels capped at 5 elsewhere, the bound of 6 lets level 5 still enter; the
            // max-level block below handles that case.
            if (!bossQuestFound && PlayerData.tavern2Level < 6) //only permit this if there's not already a boss fight
            {
                if (PlayerData.tavern2Level < TavernScript.BossLevelBeaten2 + 1)
                {
                    if (!rewardReceived)
                    {
                        gameObject.transform.Find("upgradeButton").transform.Find("Text").GetComponent<Text>().text = "Collect Reward!";
                        gameObject.transform.Find("upgradeButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.Find("upgradeButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("upgradeButton").transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        gameObject.transform.Find("upgradeButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.Find("upgradeButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("upgradeButton").transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
                else
                {
                    if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(prestigeCost(TavernScript.BossLevelBeaten2,2)))
                    {
                        gameObject.transform.Find("PrestigeImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("textPrestigeDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        gameObject.transform.Find("textAcceptQuestDescription").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                        gameObject.transform.Find("acceptQuestButton").transform.GetComponent<Button>().enabled = true;
                        gameObject.transform.Find("acceptQuestButton").transform.Find("Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                        gameObject.transform.Find("acceptQuestButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                        // Unlike tavern 1, the upgrade button is destroyed here rather than
                        // deactivated.
                        Destroy(  gameObject.transform.Find("upgradeButton").gameObject);
                    }
                }
            }
            else
            {
                gameObject.transform.Find("textWaitingOnQuest").transform.GetComponent<Text>().color = new Color(1, 1, 1, 1);
            }

            gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Gold Cost: " + goldCost(PlayerData.tavern2Level, 2).StringVersionC();
            gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().text = prestigeCost(TavernScript.BossLevelBeaten2,2).StringVersionC();
            // Same +5 offset as in UpgradeClick, so build times come from the upper rows of
            // buildTime.
            gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.tavern2Level + 1 + 5));
            // Tavern 2 is finished when both its level and its bosses beaten reach 5.
            if (PlayerData.tavern2Level >= 5 && TavernScript.BossLevelBeaten2 >= 5)
            {
                if (gameObject.transform.Find("upgradeButton") != null) { gameObject.transform.Find("upgradeButton").gameObject.SetActive(false); }
                if (gameObject.transform.Find("acceptQuestButton") != null) { gameObject.transform.Find("acceptQuestButton").gameObject.SetActive(false); }
                gameObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Maximum Level Attained\nFor This Tavern.";
                gameObject.transform.Find("textPrestigeCost").transform.GetComponent<Text>().text = string.Empty;
                gameObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
            }
        }
    }
    public void acceptQuestClick()
    {
        //create a new quest 
        GameObject newQuest = (GameObject)Instantiate(Resources.Load("QuestPrefab"));
        QuestScript quest = newQuest.GetComponent<QuestScript>();
        if (tavernIndex == 1)
        {
            // Builds the quest for the next boss after those already beaten, tagged with this
            // tavern's index.
            quest.BuildBossQuest(TavernScript.BossLevelBeaten +1, tavernIndex);
        }
        else
        {
            // Any index other than 1 uses tavern 2's boss count.
            quest.BuildBossQuest(TavernScript.BossLevelBeaten2 +1, tavernIndex);
        }
        // If AddQuest refuses, the new quest object is destroyed so no stray instance is left, and
        // this popup stays open.
        if (PlayerData.AddQuest(newQuest))
        {
            TavernScript.StopAnimation();

            PopupOpen = false;



            MessageScript.ShowOKMessage("You've undertaken a Boss Quest!\nWARNING: Boss Quests must be completed while active.  Only travel will process while away.  Wish your Hero good luck!",-1);
            Destroy(this.gameObject);
        }
        else
        {
            Destroy(newQuest);
            MessageScript.ShowMessage("You have no available quests slots.  You must first abandon one prior to accepting this quest!", 1.5f);
        }
    }
    /// <summary>
    /// Closes without any other change.
    /// </summary>
    public void CloseClick()
    {
        PopupOpen = false;
        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
