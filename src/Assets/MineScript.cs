/*
 * Runs the mine building. Its state is static and shared: the level, the construction flag, four
 * metal stockpiles, three timed ability countdowns and the assigned hero. Once the mine is built
 * and a hero is assigned, Update calls CollectResource every 10 seconds, and each tap calls it
 * too. Each call picks one metal from level-scaled chances and adds an amount based on the hero's
 * strength. ClickLevelPanel opens the upgrade popup, where ClickActivate spends metals on one of
 * four abilities. Construction is confirmed through YesNoScript and ends in FinishBuilding, which
 * raises Level and redraws the home panel through SetBuilding.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class MineScript : MonoBehaviour {

	/// <summary>
	/// Zero means the mine is not built yet. Every cost, bonus, chance and collection amount below
	/// is scaled by this value.
	/// </summary>
	public static int Level;
	/// <summary>
	/// While true, the build, upgrade and level-panel clicks do nothing and Update stops
	/// collecting. FinishBuilding clears it.
	/// </summary>
	public static bool UnderConstruction = false;
	/// <summary>
	/// Set when the upgrade popup opens and cleared by ClickUpgrade. Update refreshes the popup
	/// only while this is true and popupObject is not null.
	/// </summary>
	public static bool PopupOpen;
		
    /// <summary>
    /// The four stockpiles stay null until Start creates them at zero, so no static method that
    /// reads them may run before Start.
    /// </summary>
    public static IdleNumber Copper;
    public static IdleNumber Iron;
    public static IdleNumber Silver;
    public static IdleNumber Gold;
    
	/// <summary>
	/// Set in Start so that the static CollectResource has a parent for its floating resource
	/// animations.
	/// </summary>
	static GameObject mineObject;

    /// <summary>
    /// Holds the most recently opened upgrade popup. ClickActivate closes it through its DestroyMe
    /// component.
    /// </summary>
    public static GameObject popupObject;

    /// <summary>
    /// The three countdowns are in seconds, and a value above zero means the ability is active.
    /// Activation sets one to HeroObject.SIX_HOURS and Update counts it down.
    /// </summary>
    public static float abilityStatsTimeLeft;
    public static float abilityArmourTimeLeft;
    public static float abilityConstructionTimeLeft;

    /// <summary>
    /// Collects frame time while a hero works. Each full 10 seconds in it triggers one collection.
    /// </summary>
    private float timeSinceUpdate;

    /// <summary>
    /// Null means no hero is working here. CollectAmount then returns 0, and taps do nothing.
    /// </summary>
    public static HeroObject assignedHero;

    /// <summary>
    /// Handles only the first build, from level 0. Gold is compared with goldCost(1) here, but
    /// nothing is deducted before the confirmation dialog.
    /// </summary>
    public void ClickBuild()
    {
        if (!UnderConstruction)
        {
            if (Level == 0)
            {
                if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1)))
                {
                    YesNoScript.GetConstructionYesNo("mines", "Mines", goldCost(Level + 1), buildTime(Level + 1));
                }
                else
                {
                    MessageScript.ShowMessage("You do not have enough gold!", 1.0f);
                }
            }
        }
    }


    /// <summary>
    /// Builds a fresh upgrade popup from its prefab each time it is called. It fills in the level,
    /// upgrade cost, build time, bonus descriptions and ability costs, and SetPopupValues sets the
    /// button states, production rate and balances.
    /// </summary>
    public void ClickLevelPanel()
    {
        if (!UnderConstruction && Level > 0)
        {
        	
            popupObject = (GameObject)Instantiate(Resources.Load("MineUpgradePrefab"));
            popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            // Gives the popup this instance so that its buttons can call back into it.
            popupObject.transform.GetComponent<MineUpgradeScript>().SetMineScript(this);
            popupObject.transform.Find("textLevel").transform.GetComponent<Text>().text = "Mines, Level " + Level;
            SetPopupValues();

            popupObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Cost: " + goldCost(Level + 1).StringVersionC();
            popupObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTime(buildTime(Level + 1));

            popupObject.transform.Find("Image").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + statBonus() + " to Strength to all Heroes for 6 hours.";
            popupObject.transform.Find("Image (1)").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + armourBonus() + " to Armour for all Heroes for 6 hours.";
            // constructionBonus is a fraction, so it is scaled to a percentage for display. At
            // level 2 it returns 0.4, which is shown as "+40%".
            popupObject.transform.Find("Image (2)").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + constructionBonus() * 100.0f + "% to Construction Rate for 6 hours.";
            popupObject.transform.Find("Image (3)").transform.Find("textDescription").transform.GetComponent<Text>().text = "Random Equipment, Maximum Bonus of +" + treasureBonusLevel();

            // Each panel lists only the metals its ability uses. Panels "Image" to "Image (3)"
            // match ability indexes 1 to 4.
            popupObject.transform.Find("Image").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityCopperCost(1).StringVersionC() + " Copper, " + AbilityIronCost(1).StringVersionC() + " Iron, " + AbilitySilverCost(1).StringVersionC() + " Silver";
            popupObject.transform.Find("Image (1)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityCopperCost(2).StringVersionC() + " Copper, " + AbilityIronCost(2).StringVersionC() + " Iron,";
            popupObject.transform.Find("Image (2)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityGoldCost(3).StringVersionC() + " Gold";
            popupObject.transform.Find("Image (3)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilitySilverCost(4).StringVersionC() + " Silver, " + AbilityGoldCost(4).StringVersionC() + " Gold";


            SoundEffects.PlayOpenThing();
            PopupOpen = true;
        }
    }

    /// <summary>
    /// First checks all four stockpiles against the costs of the ability at that index; a metal the
    /// ability does not use costs 0. Abilities 1 to 3 start a six-hour timer and are refused while
    /// it is still running. Ability 4 has no timer and can be bought again at once. An index
    /// outside 1 to 4 has all costs at zero, so it passes the check and then matches no branch,
    /// doing nothing.
    /// </summary>
    public void ClickActivate(int index)
    {
        if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(index)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(index)) &&
            Iron.IsGreaterThanOrEqualTo(AbilityIronCost(index)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(index)))
        {

            if (index == 1)
            {
                if (abilityStatsTimeLeft <= 0.0f)
                {
                    Copper.SubtractNumber(AbilityCopperCost(index));
                    Iron.SubtractNumber(AbilityIronCost(index));
                    Silver.SubtractNumber(AbilitySilverCost(index));
                    Gold.SubtractNumber(AbilityGoldCost(index));
                    abilityStatsTimeLeft = HeroObject.SIX_HOURS;
                    PlayerData.SetEffectImages();

                    // Closes and rebuilds the popup so that it shows the new balances and the
                    // running timer.
                    popupObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
                    ClickLevelPanel();
                }
                else
                {
                    MessageScript.ShowMessage("This ability is already active.", 2.0f);
                }
            }
            else if (index == 2)
            {
                if (abilityArmourTimeLeft <= 0.0f)
                {
                    Copper.SubtractNumber(AbilityCopperCost(index));
                    Iron.SubtractNumber(AbilityIronCost(index));
                    Silver.SubtractNumber(AbilitySilverCost(index));
                    Gold.SubtractNumber(AbilityGoldCost(index));
                    abilityArmourTimeLeft = HeroObject.SIX_HOURS;
                    PlayerData.SetEffectImages();

                    popupObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
                    ClickLevelPanel();
                }
                else
                {
                    MessageScript.ShowMessage("This ability is already active.", 2.0f);
                }
            }
            else if (index == 3)
            {
                if (abilityConstructionTimeLeft <= 0.0f)
                {
                    Copper.SubtractNumber(AbilityCopperCost(index));
                    Iron.SubtractNumber(AbilityIronCost(index));
                    Silver.SubtractNumber(AbilitySilverCost(index));
                    Gold.SubtractNumber(AbilityGoldCost(index));
                    abilityConstructionTimeLeft = HeroObject.SIX_HOURS;
                    PlayerData.SetEffectImages();

                    popupObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
                    ClickLevelPanel();
                }
                else
                {
                    MessageScript.ShowMessage("This ability is already active.", 2.0f);
                }
            }
            else if (index == 4)
            {
            	// Ability 4 is one-shot: it deducts the metals and opens a treasure chest popup
            	// instead of starting a timer.
            	Copper.SubtractNumber(AbilityCopperCost(index));
                Iron.SubtractNumber(AbilityIronCost(index));
                Silver.SubtractNumber(AbilitySilverCost(index));
                Gold.SubtractNumber(AbilityGoldCost(index));
                TreasureChestScript.POPUP_OPEN = true;
                
                GameObject newObject = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
			    // The second argument is treasureBonusLevel(), the same "Maximum Bonus" figure
			    // shown on the panel.
			    newObject.transform.GetComponent<TreasureChestScript>().SetLoot(1, treasureBonusLevel(), 1.0f, "", false);
			    newObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

			    // The mine panel is closed without being reopened, so only the chest popup stays
			    // on screen.
			    popupObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
            }
        }
        else
        {
            MessageScript.ShowMessage("You do not yet have enough metals!", 2.0f);
        }
    }

    /// <summary>
    /// Each cost is a base amount times Level squared. At level 3, ability 3 costs 50 × 9 = 450
    /// gold.
    /// </summary>
    private static IdleNumber AbilityGoldCost(int index)
    {
        if (index == 3)
        {
            IdleNumber n = new IdleNumber(50);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else if (index == 4)
        {
            IdleNumber n = new IdleNumber(43);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else
        {
            return new IdleNumber(0);
        }
    }
    
    /// <summary>
    /// Silver is used only by abilities 1 and 4. At level 2, ability 4 costs 100 × 4 = 400 silver.
    /// </summary>
    private static IdleNumber AbilitySilverCost(int index)
    {
        if (index == 1)
        {
            IdleNumber n = new IdleNumber(10);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else if (index == 4)
        {
            IdleNumber n = new IdleNumber(100);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else
        {
            return new IdleNumber(0);
        }
    }
    
    /// <summary>
    /// Iron is used only by abilities 1 and 2. At level 2, ability 2 costs 250 × 4 = 1000 iron.
    /// </summary>
    private static IdleNumber AbilityIronCost(int index)
    {
        if (index == 1)
        {
            IdleNumber n = new IdleNumber(100);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else if (index == 2)
        {
            IdleNumber n = new IdleNumber(250);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else
        {
            return new IdleNumber(0);
        }
    }
    
    /// <summary>
    /// Copper is used only by abilities 1 and 2. At level 1, ability 1 costs 500 copper.
    /// </summary>
    private static IdleNumber AbilityCopperCost(int index)
    {
        if (index == 1)
        {
            IdleNumber n = new IdleNumber(500);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else if (index == 2)
        {
            IdleNumber n = new IdleNumber(375);
            n.MultiplyBy(Level);
            n.MultiplyBy(Level);
            return n;
        }
        else
        {
            return new IdleNumber(0);
        }
    }


    /// <summary>
    /// Does nothing if no popup exists. For abilities 1 to 3, a running timer shows the time left
    /// on a yellow button. Otherwise the button reads "Activate" and is green when affordable and
    /// white when not.
    /// </summary>
    void SetPopupValues()
    {
        if (popupObject != null)
        {
            if (abilityStatsTimeLeft > 0.0f)
            {
                popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityStatsTimeLeft) + " Left";
                popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }
            else
            {
                popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";

                if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(1)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(1)) &&
                    Iron.IsGreaterThanOrEqualTo(AbilityIronCost(1)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(1)))
                {
                    popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                }
                else
                {
                    popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }   
            }

            if (abilityArmourTimeLeft > 0.0f)
            {
                popupObject.transform.Find("Image (1)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityArmourTimeLeft) + " Left";
                popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }
            else
            {
                popupObject.transform.Find("Image (1)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";

                if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(2)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(2)) &&
                    Iron.IsGreaterThanOrEqualTo(AbilityIronCost(2)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(2)))
                {
                    popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                }
                else
                {
                    popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }   
            }

            if (abilityConstructionTimeLeft > 0.0f)
            {
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityConstructionTimeLeft) + " Left";
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }
            else
            {
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";

                if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(3)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(3)) &&
                    Iron.IsGreaterThanOrEqualTo(AbilityIronCost(3)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(3)))
                {
                    popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                }
                else
                {
                    popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }   
            }


                // Ability 4 has no timer, so only its affordability colour is set, and its button
                // text is left as it is.
                if (Gold.IsGreaterThanOrEqualTo(AbilityGoldCost(4)) && Silver.IsGreaterThanOrEqualTo(AbilitySilverCost(4)) &&
                    Iron.IsGreaterThanOrEqualTo(AbilityIronCost(4)) && Copper.IsGreaterThanOrEqualTo(AbilityCopperCost(4)))
                {
                    popupObject.transform.Find("Image (3)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
                }
                else
                {
                    popupObject.transform.Find("Image (3)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }   
            

            // CollectAmount gives the yield of one 10-second collection, so dividing by 10 gives a
            // rate per second. A yield of 3 shows as 0.3/s.
            popupObject.transform.Find("textProductionRate").transform.GetComponent<Text>().text = "Current Production: " + (CollectAmount(false) / 10.0f) + "/s";

            popupObject.transform.Find("CopperImage").transform.Find("Text").transform.GetComponent<Text>().text = Copper.StringVersionC();
            popupObject.transform.Find("IronImage").transform.Find("Text").transform.GetComponent<Text>().text = Iron.StringVersionC();
            popupObject.transform.Find("SilverImage").transform.Find("Text").transform.GetComponent<Text>().text = Silver.StringVersionC();
            popupObject.transform.Find("GoldImage").transform.Find("Text").transform.GetComponent<Text>().text = Gold.StringVersionC();
        }
    }


    /// <summary>
    /// Redraws the mine panel on the home screen and has no effect at level 0. Once the mine is
    /// built the upgrade button is hidden. During construction the level button is made transparent
    /// and the add-hero button is hidden.
    /// </summary>
    public static void SetBuilding()
    {
        if (Level > 0)
        {
            GameObject HomePanel = GameObject.Find("mineImage").gameObject;
            if (HomePanel.transform.Find("buttonUpgrade") != null)
            {
                HomePanel.transform.Find("buttonUpgrade").gameObject.SetActive(false);
            }
            
            // When the mine is not under construction, the add-hero button is shown only if no
            // hero is assigned.
            if (!UnderConstruction)
            {
                HomePanel.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                HomePanel.transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level.ToString();

                if (assignedHero == null)
                {
                    HomePanel.transform.Find("addHeroButton").gameObject.SetActive(true);
                }
                else
                {
                    HomePanel.transform.Find("addHeroButton").gameObject.SetActive(false);
                }
            }
            else
            {
                HomePanel.transform.Find("addHeroButton").gameObject.SetActive(false);
                HomePanel.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }
    }

    public void ClickHelp()
    {
        MessageScript.ShowOKMessage("Assign your heroes here to accumulate precious metals for various effects.  You can also TAP the mines to speed up this process.  Upgrade to increase the effect levels, as well as the resources accumuluated.", -1);
    }

    /// <summary>
    /// Returns seconds: 7200 per target level plus 7200. Level 1 takes 14400 s (4 h), and level 2
    /// takes 21600 s (6 h).
    /// </summary>
    public static float buildTime(int toLevel)
    {
        return (toLevel * 3600.0f / 2.0f * 4.0f + 3600.0f * 2);
    }

    /// <summary>
    /// Integer division makes toLevel / 4 rise in steps: 0 for levels 1 to 3, then 1 for levels 4
    /// to 7. From level 3 the cost is also multiplied by 10^(toLevel−2). Level 1 costs 100000.
    /// Level 3 costs 9 × 100000 × 10 = 9,000,000. Level 4 costs 16 × 100000 × 2 × 100 =
    /// 320,000,000.
    /// </summary>
    public static IdleNumber goldCost(int toLevel)
    {
        double cost = 1.0f + (toLevel / 4);
        if (toLevel >= 3)
        {
            cost = cost * System.Math.Pow(10.0f, toLevel - 2);
        }
        return new IdleNumber(toLevel * toLevel * 100000 * cost);
    }

    /// <summary>
    /// Called from the popup. If there is not enough gold it does nothing and shows no message.
    /// Otherwise it asks for confirmation and clears PopupOpen.
    /// </summary>
    public void ClickUpgrade()
    {
        if (!UnderConstruction)
        {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1)))
            {
                YesNoScript.GetConstructionYesNo("mines", "Mines", goldCost(Level + 1), buildTime(Level + 1));
                PopupOpen = false;
            }
        }
    }

    /// <summary>
    /// Ends construction: raises Level by one, clears the construction flag and redraws the home
    /// panel to match.
    /// </summary>
    public static void FinishBuilding()
    {
        Level += 1;
        UnderConstruction = false;
        SetBuilding();
    }

    /// <summary>
    /// Guards against opening a second selector or opening one over a hero popup. The selector is
    /// marked forMine and must be initialised after it is parented to the canvas.
    /// </summary>
    public void AddHeroClick()
    {
        if (assignedHero == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen)
        {
            QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
            GameObject newObject = (GameObject)Instantiate(Resources.Load("QuestHeroSelectorPrefab"));
            newObject.tag = "QuestHeroSelector";

            newObject.transform.Find("textQuestName").transform.GetComponent<Text>().text = "Mines";
            newObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            QuestHeroSelectorScript questScript = newObject.GetComponent<QuestHeroSelectorScript>();
            questScript.forMine = true;

            questScript.Init();
        }
    }

    /// <summary>
    /// Does nothing when no hero is assigned. Otherwise it starts the hero's three-second trip
    /// home, detaches the hero from the mine panel, stops the pickaxe animation and shows the
    /// add-hero button again.
    /// </summary>
    public static void ReturnHero()
    {
        if (assignedHero != null)
        {
            assignedHero.timeToTravel = HeroObject.THREE_SECONDS;
            assignedHero.timeTravelledHome = 0.0f;
            // Puts the hero at a far-off position on the main canvas while it travels home.
            assignedHero.gameObject.transform.position = new Vector2(10000.0f, 10000.0f);
            assignedHero.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            assignedHero.setLocation("Travelling home...");


            GameObject.Find("mineImage").transform.Find("pickaxeAnimation").gameObject.SetActive(false);

            // Clearing the hero stops Update from collecting and makes CollectAmount return 0.
            assignedHero = null;

            GameObject.Find("mineImage").transform.Find("addHeroButton").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces assignedHero without checking whether one is already there. It reparents the hero
    /// into the mine's heroPanel at a fixed 120×120 size and starts the pickaxe animation.
    /// </summary>
    public static void SetHero(HeroObject hero)
    {
        GameObject CurrPanel = GameObject.Find("mineImage").gameObject;
        GameObject.Find("mineImage").transform.Find("addHeroButton").gameObject.SetActive(false);

        GameObject.Find("mineImage").transform.Find("pickaxeAnimation").gameObject.SetActive(true);

        assignedHero = hero;
        hero.setLocation("Laboring at the Mines");


        hero.transform.SetParent(CurrPanel.transform.Find("heroPanel").transform, false);
        hero.transform.localScale = CurrPanel.transform.localScale;

        hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
        hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);

        hero.transform.localPosition = new Vector2(0, 0);
        hero.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
    }

    /// <summary>
    /// The three chances grow with level and stop at their caps. Iron reaches 0.45 at level 5,
    /// silver reaches 0.25 at level 6, and gold reaches 0.25 from level 13. Copper gets whatever
    /// probability is left.
    /// </summary>
    public static float IronChance()
    {
        return Mathf.Min(0.25f + 0.04f * Level, 0.45f);
    }

    public static float SilverChance()
    {
        return Mathf.Min(0.01f + 0.04f * Level, 0.25f);
    }

    public static float GoldChance()
    {
        return Mathf.Min(0.005f + 0.02f * Level, 0.25f);
    }


    /// <summary>
    /// Rolls r in [0, 1) against the cumulative thresholds gold, then gold+silver, then
    /// gold+silver+iron; anything above them is copper. At level 1 the thresholds are 0.025, 0.075
    /// and 0.365, so copper comes up about 63.5% of the time.
    /// </summary>
    public static void CollectResource(bool tapping)
    {
        double r = PlayerData.Rand.NextDouble();

        Color c;

        // The amount is truncated to a whole number before it is added and displayed.
        int collect = (int)CollectAmount(tapping);

        if (r <= GoldChance())
        {
            Gold.AddNumber(collect);
            c = new Color((251.0f / 255.0f), (255.0f / 255.0f), (0.0f / 255.0f));
        }
        else if (r <= GoldChance() + SilverChance())
        {
            Silver.AddNumber(collect);
            c = new Color((255.0f / 255.0f), (255.0f / 255.0f), (255.0f / 255.0f));
        }
        else if (r <= GoldChance() + SilverChance() + IronChance())
        {
            Iron.AddNumber(collect);
            c = new Color((175.0f / 255.0f), (175.0f / 255.0f), (175.0f / 255.0f));
        }
        else
        {
            Copper.AddNumber(collect);
            c = new Color((255.0f / 255.0f), (132.0f / 255.0f), (0.0f / 255.0f));
        }

        GameObject newObject = (GameObject)Instantiate(Resources.Load("ResourceAnimation"));

        RectTransform rt = newObject.GetComponent<RectTransform>();

        newObject.transform.SetParent(mineObject.transform, false);
        // Next(430) returns 0 to 429, so the popup's x position ranges from −180 to 249 at a fixed
        // height.
        rt.transform.localPosition = new Vector2(-180 + PlayerData.Rand.Next(430), 160);


        newObject.transform.Find("IngotImage").transform.GetComponent<Image>().color = c;

        newObject.transform.Find("Text").transform.GetComponent<Text>().text = "+" + collect;

        // The floating "+N" animation removes itself after 1.5 seconds.
        Destroy(newObject, 1.5f);
    }

    /// <summary>
    /// A tap yields something only while a hero is assigned, and it uses the smaller tapping
    /// amount.
    /// </summary>
    public void Tap()
    {
    	if (assignedHero != null)
    	{
        	CollectResource(true);
        }
    }

    /// <summary>
    /// Takes (strength / 50) to the power 0.33, close to a cube root, multiplies it by Level, then
    /// floors the result at 1 and truncates it. With strength 400 at level 2: 8^0.33 ≈ 1.99, × 2 =
    /// 3.97, giving 3. The tapping amount is also divided by 50, so it stays at the minimum of 1
    /// until strength is very high.
    /// </summary>
    public static float CollectAmount(bool tapping)
    {
        if (assignedHero != null)
        {
        	if (!tapping)
        	{
            	return (int)System.Math.Max(System.Math.Pow(assignedHero.Strength().toDouble() / 50.0f, 0.33) * Level, 1.0f);
            }
            else
            {
            	return (int)System.Math.Max(((System.Math.Pow(assignedHero.Strength().toDouble() / 50.0f, 0.33) / 50.0f)  * Level), 1.0f);
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// At level 2 this gives 5 + 20 = 25 strength.
    /// </summary>
    public static int statBonus()
    {
        return 5 + Level * Level * 5;
    }

    /// <summary>
    /// At level 2 this gives 8 armour.
    /// </summary>
    public static int armourBonus()
    {
        return Level * Level * 2;
    }

    /// <summary>
    /// Level/2 is integer division, and the Max keeps the multiplier at least 1. Level 3 gives 1 +
    /// 3 + 3 = 7, and level 4 gives 1 + 4 + 8 = 13.
    /// </summary>
    public static int treasureBonusLevel()
    {
        return 1 + Level + (Level * Mathf.Max(1, Level/2));
    }

    /// <summary>
    /// A fraction of 0.2 per level, so level 3 gives 0.6.
    /// </summary>
    public static float constructionBonus()
    {
        return 0.2f * Level;
    }


    // Use this for initialization
    void Start()
    {
   		// The shared animation parent and the four stockpiles are set here, so the stockpiles
   		// start at zero on every Start.
   		mineObject = this.gameObject;

        Gold = new IdleNumber(0);
        Silver = new IdleNumber(0);
        Iron = new IdleNumber(0);
        Copper = new IdleNumber(0);

    }

    // Update is called once per frame
    void Update()
    {
		// While the skill game is active, every ability timer and metal collection is paused. Each
		// countdown refreshes the effect images once, on the frame it reaches zero.
		if (!SkillScript.skillGameActive)
		{
			
			
	        if (abilityArmourTimeLeft > 0.0f)
	        {
	            abilityArmourTimeLeft -= Time.deltaTime;
	            if (abilityArmourTimeLeft <= 0.0f)
	            {
	                PlayerData.SetEffectImages();
	            }
	        }
	        
	
	        if (abilityConstructionTimeLeft > 0.0f)
	        {
	            abilityConstructionTimeLeft -= Time.deltaTime;
	            if (abilityConstructionTimeLeft <= 0.0f)
	            {
	                PlayerData.SetEffectImages();
	            }
	        }
	
	        if (abilityStatsTimeLeft > 0.0f)
	        {
	            abilityStatsTimeLeft -= Time.deltaTime;
	            if (abilityStatsTimeLeft <= 0.0f)
	            {
	                PlayerData.SetEffectImages();
	            }
	        }
			
	
	        if (Level > 0 && !UnderConstruction)
	        {
	        	if (assignedHero != null)
	        	{
		            timeSinceUpdate += Time.deltaTime;
		            if (timeSinceUpdate >= 10.0f)
		            {
		                // Subtracting 10 instead of resetting keeps the leftover time, but a frame
		                // longer than 10 seconds still triggers only one collection.
		                timeSinceUpdate -= 10.0f;
		
		                CollectResource(false);
		
		                // Keeps the open popup's balances and button colours current after each
		                // collection.
		                if (PopupOpen && popupObject != null)
		                {
		                    SetPopupValues();
		                }
		            }
		        }
	        }
        }
    }
}
