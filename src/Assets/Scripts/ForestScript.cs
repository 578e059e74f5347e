/*
 * Runs the Hunting Grounds building. It is built and upgraded with gold, and once a hero is
 * assigned it adds food every 10 seconds and on each tap. Most of its state is static, so the
 * building image, the popup and the helpers share one Level, one Food stock, one hero slot and two
 * ability timers. ClickLevelPanel creates and fills the upgrade popup, and ClickActivate spends
 * food on one of four abilities and then rebuilds that popup. Update counts down the timers and
 * triggers passive collection, while FinishBuilding raises Level and SetBuilding updates the
 * building image to match.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ForestScript : MonoBehaviour
{
	
	/// <summary>
	/// While true, the build, upgrade and level-panel clicks do nothing, Update does not collect
	/// food, and SetBuilding hides the hero button. FinishBuilding clears it.
	/// </summary>
	public static bool UnderConstruction = false;
	
	/// <summary>
	/// Level 0 means the building does not exist yet. The food costs and most bonuses grow with the
	/// square or cube of this value.
	/// </summary>
	public static int Level = 0;
    public static bool PopupOpen = false;
    /// <summary>
    /// Food is created in Start, so the methods that read it rely on Start having run first.
    /// </summary>
    public static IdleNumber Food;
    private static Sprite foodSprite;

    private static GameObject forestObject;

    public static GameObject popupObject;

    /// <summary>
    /// Seconds left on the regeneration ability (1800 when started) and on the speed ability. A
    /// value at or below zero means the ability is inactive, and Update counts both down.
    /// </summary>
    public static float abilityRegenLeft = 0f;
    public static float abilityStatsTimeLeft = 0f;

    /// <summary>
    /// The hero currently hunting. While this is null, CollectAmount returns 0 and both Update and
    /// Tap skip collection.
    /// </summary>
    public static HeroObject assignedHero;

    /// <summary>
    /// Only the first level is offered here, and later levels go through ClickUpgrade.
    /// Affordability is always checked against the cost of Level + 1.
    /// </summary>
    public void ClickBuild()
    {
		if(!UnderConstruction)
		{
	        if (Level == 0)
	        {
	            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1)))
	            {
	                YesNoScript.GetConstructionYesNo("forest", "Hunting Grounds", goldCost(Level + 1), buildTime(Level + 1));
	            }
	            else
	            {
	                MessageScript.ShowMessage("You do not have enough gold!", 1f);
	            }
	        }
		}
    }

    public void ClickLevelPanel()
    {
		if(!UnderConstruction)
		{
	        if (Level > 0)
	        {
                // Each call creates a fresh popup and overwrites popupObject. ClickActivate closes
                // the current one before calling this method again.
                popupObject = (GameObject)Instantiate(Resources.Load("ForestUpgradePrefab"));
                popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
	            popupObject.transform.GetComponent<ForestUpgradeScript>().SetForestScript(this);

	            popupObject.transform.Find("textLevel").transform.GetComponent<Text>().text = "Forest, Level " + Level;

	            // This needs popupObject assigned above, because SetPopupValues does nothing
	            // without it.
	            SetPopupValues();

	            popupObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Cost: " + goldCost(Level + 1).StringVersionC();
				popupObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTime(buildTime(Level + 1));


                // The descriptions are built from the bonus helpers below. At Level 2 they read +3
                // regen, 800 Prestige, +25 Speed and a heal of 20.
                popupObject.transform.Find("Image").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + regenBonus() + " Health regenerated per second, for 30 minutes.";
	            popupObject.transform.Find("Image").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(1).StringVersionC() + " Food";

                popupObject.transform.Find("Image (1)").transform.Find("textDescription").transform.GetComponent<Text>().text = "Sell food to gain " + prestigeBonus() + " Prestige.";
                popupObject.transform.Find("Image (1)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(2).StringVersionC() + " Food";

                popupObject.transform.Find("Image (2)").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + statBonus() + " to Speed to all Heroes for 6 hours.";
                popupObject.transform.Find("Image (2)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(3).StringVersionC() + " Food";

                popupObject.transform.Find("Image (3)").transform.Find("textDescription").transform.GetComponent<Text>().text = "Immediately heal all Heroes for " + healBonus() + " health.";
                popupObject.transform.Find("Image (3)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityFoodCost(4).StringVersionC() + " Food";

                PopupOpen = true;

                SoundEffects.PlayOpenThing();
	        }
        }
    }

    /// <summary>
    /// Index 1 to 4 matches the four ability panels. The food check runs first, so an unaffordable
    /// click only shows a message. Abilities 1 and 3 are timed and refuse to restart while running,
    /// whereas 2 and 4 act at once and can be repeated.
    /// </summary>
    public void ClickActivate(int index)
    {
        if (Food.IsGreaterThanOrEqualTo(AbilityFoodCost(index)))
        {
            if (index == 1)
            {
                if (abilityRegenLeft <= 0f)
                {
                    Food.SubtractNumber(AbilityFoodCost(index));
                    abilityRegenLeft = 1800f;
                    PlayerData.SetEffectImages();
                    // Closing and reopening the popup refreshes the costs, the timers and the
                    // button colours after the purchase.
                    popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                    ClickLevelPanel();
                }
                else
                {
                    MessageScript.ShowMessage("This ability is already active.", 2f);
                }
            }
            else if (index == 2)
            {
                Food.SubtractNumber(AbilityFoodCost(index));
                PlayerData.AddPrestige(new IdleNumber(prestigeBonus()));
                popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                ClickLevelPanel();
            }

            if (index == 3)
            {
            if (abilityStatsTimeLeft <= 0f)
            {
                Food.SubtractNumber(AbilityFoodCost(index));
                abilityStatsTimeLeft = HeroObject.SIX_HOURS;
                PlayerData.SetEffectImages();
                popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                ClickLevelPanel();
            }
            else
            {
                MessageScript.ShowMessage("This ability is already active.", 2f);
            }
        }
            else if (index == 4)
            {
                // Only living heroes are healed, but the full food cost is charged regardless of
                // how many that is.
                foreach (HeroObject h in GuildHallScript.HeroList())
                {
                    if (h.IsAlive())
                    {
                        h.HealHero(new IdleNumber(healBonus()));
                    }
                }
                Food.SubtractNumber(AbilityFoodCost(index));
                popupObject.transform.GetComponent<DestroyMe>().FinishForestPanel();
                ClickLevelPanel();
            }
        }
        else
        {
            MessageScript.ShowMessage("You do not yet have enough food!", 2f);
        }
    }

    /// <summary>
    /// Costs are 500, 850, 500 and 75 times Level squared for indexes 1 to 4. At Level 2 that gives
    /// 2000, 3400, 2000 and 300. Any other index, and every index at Level 0, costs 0.
    /// </summary>
    private static IdleNumber AbilityFoodCost(int index)
    {
        if (index == 1)
        {
            IdleNumber r = new IdleNumber(500);
            r.MultiplyBy(Level);
            r.MultiplyBy(Level);
            return r;
        }
        else if (index == 2)
        {
            IdleNumber r = new IdleNumber(85);
            r.MultiplyBy(10);
            r.MultiplyBy(Level);
            r.MultiplyBy(Level);
            return r;
        }
        else if (index == 3)
        {
            IdleNumber r = new IdleNumber(500);
            r.MultiplyBy(Level);
            r.MultiplyBy(Level);
            return r;
        }
        else if (index == 4)
        {
            IdleNumber r = new IdleNumber(75);
            r.MultiplyBy(Level);
            r.MultiplyBy(Level);
            return r;
        }
        return new IdleNumber(0);
    }

    /// <summary>
    /// Colours each ability button: yellow with a countdown while a timed ability runs, green when
    /// it is affordable, and white otherwise.
    /// </summary>
    private void SetPopupValues()
    {
        if (popupObject != null)
        {
            if (abilityRegenLeft > 0f)
            {
                popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityRegenLeft) + " Left";
                popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
            } else
            {
                popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";
                if (Food.IsGreaterThanOrEqualTo(AbilityFoodCost(1)))
                {
                    popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                } else
                {
                    popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (Food.IsGreaterThanOrEqualTo(AbilityFoodCost(2)))
            {
                popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
            }
            else
            {
                popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }

            if (abilityStatsTimeLeft > 0f)
            {
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityStatsTimeLeft) + " Left";
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
            }
            else
            {
                popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";
                if (Food.IsGreaterThanOrEqualTo(AbilityFoodCost(3)))
                {
                    popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
                }
                else
                {
                    popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            if (Food.IsGreaterThanOrEqualTo(AbilityFoodCost(4)))
            {
                popupObject.transform.Find("Image (3)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
            }
            else
            {
                popupObject.transform.Find("Image (3)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }

            // CollectAmount(false) is the food added per 10-second cycle, so dividing by 10 gives
            // a per-second rate. For example, 5 per cycle shows 0.5/s.
            popupObject.transform.Find("textProductionRate").transform.GetComponent<Text>().text = "Current Production: " + (CollectAmount(false) / 10f) + "/s";
            popupObject.transform.Find("FoodImage").transform.Find("Text").transform.GetComponent<Text>().text = Food.StringVersionC();
        }
    }

    /// <summary>
    /// Does nothing while Level is 0, which leaves the build button in place.
    /// </summary>
    public static void SetBuilding()
    {
        if (Level > 0)
        {
            GameObject building = GameObject.Find("forestImage").gameObject;
            if (building.transform.Find("buttonUpgrade") != null)
            {
                building.transform.Find("buttonUpgrade").gameObject.SetActive(false);
            }

            if (!UnderConstruction)
            {
                building.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                building.transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level.ToString();

                if (assignedHero == null)
                {
                    building.transform.Find("addHeroButton").gameObject.SetActive(true);
                }
                else
                {
                    building.transform.Find("addHeroButton").gameObject.SetActive(false);
                }
            }
            else
            {
                building.transform.Find("addHeroButton").gameObject.SetActive(false);
                // Alpha 0 hides the level button while construction is running.
                building.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    public void ClickHelp()
    {
        MessageScript.ShowOKMessage("Assign your heroes here to acquire food.  You can also TAP the forest to speed up this process.  Upgrade to increase the effect levels, as well as the resources accumuluated.", -1);
    }


	/// <summary>
	/// Seconds needed to reach toLevel: 7200 per level plus a fixed 7200. Level 1 takes 14400
	/// seconds and level 3 takes 28800.
	/// </summary>
	public static float buildTime(int toLevel)
	{
		return (toLevel * 1800f * 4 + 2 * 60 * 60);
	}
	
	public static IdleNumber goldCost(int toLevel)
	{
	    // toLevel / 4 is integer division, so this factor steps up by 1 every four levels.
	    double costScaling = 1 + (toLevel / 4);
	    if (toLevel >= 3)
	    {
	        // From level 3 on, each level multiplies the cost by another 10. Level 1 costs
	        // 100,000, level 2 costs 400,000, level 3 costs 9 × 100000 × 10 = 9,000,000, and level
	        // 4 costs 16 × 100000 × 200 = 320,000,000.
	        costScaling *= System.Math.Pow(10, toLevel - 2);
	    }
		return new IdleNumber(toLevel * toLevel * 1 * 100000 * costScaling);
	}

    public void ClickUpgrade()
    {
		if(!UnderConstruction)
		{
	        if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level + 1)))
	        {
	            YesNoScript.GetConstructionYesNo("forest", "Hunting Grounds", goldCost(Level + 1), buildTime(Level + 1));
				// Clearing PopupOpen stops Update from refreshing the popup after each collection.
				PopupOpen = false;
	        }
	        else
	        {
	            MessageScript.ShowMessage("You do not have enough gold.", 1.5f);
	        }
        }
    }

    /// <summary>
    /// Completes a construction or upgrade by exactly one level and then redraws the building.
    /// </summary>
    public static void FinishBuilding()
    {
        Level += 1;
        UnderConstruction = false;
        SetBuilding();
    }

    public void AddHeroClick()
    {
        // The selector opens only when the hero slot is empty and neither a selector nor a hero
        // popup is open. Its flag is set before the prefab is created, which blocks a second
        // selector from opening.
        if (assignedHero == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen)
        {
            QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
            GameObject questHeroSelector = (GameObject)Instantiate(Resources.Load("QuestHeroSelectorPrefab"));
            questHeroSelector.tag = "QuestHeroSelector";
            questHeroSelector.transform.Find("textQuestName").transform.GetComponent<Text>().text = "Hunting Grounds";
            questHeroSelector.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            QuestHeroSelectorScript qs = questHeroSelector.GetComponent<QuestHeroSelectorScript>();
            qs.forForest = true;
            // forForest is set before Init so that Init sees it.
            qs.Init();
        }
    }

    /// <summary>
    /// Sends the hero home on a three-second trip, moves its view off-screen under the main canvas,
    /// and empties the slot. This stops production and shows the add-hero button again.
    /// </summary>
    public static void ReturnHero()
    {
        if (assignedHero != null)
        {
            assignedHero.timeToTravel = HeroObject.THREE_SECONDS;
            assignedHero.timeTravelledHome = 0f;
            assignedHero.gameObject.transform.position = new Vector2(10000, 10000);
            assignedHero.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            assignedHero.setLocation("Travelling home...");

            GameObject building = GameObject.Find("forestImage").gameObject;
            building.transform.Find("huntingAnimation").gameObject.SetActive(false);

            assignedHero = null;
            building.transform.Find("addHeroButton").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Moves the hero's view into the building's heroPanel at 120 by 120 and the building's scale,
    /// then starts the hunting animation. ReturnHero undoes these steps.
    /// </summary>
    public static void SetHero(HeroObject hero)
    {
        GameObject building = GameObject.Find("forestImage").gameObject;
        building.transform.Find("addHeroButton").gameObject.SetActive(false);
        building.transform.Find("huntingAnimation").gameObject.SetActive(true);

        assignedHero = hero;
        hero.setLocation("Hunting in the Forest");

        hero.transform.SetParent(building.transform.Find("heroPanel").transform, false);
        hero.transform.localScale = building.transform.localScale;
        hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
        hero.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
        hero.transform.localPosition = new Vector2(0, 0);
        hero.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
    }

    /// <summary>
    /// Adds the collected amount as an integer and shows a floating "+amount" label, which is
    /// destroyed after 1.5 seconds.
    /// </summary>
    public static void CollectResource(bool tapping)
    {
        double rand = PlayerData.Rand.NextDouble();

        int add = (int)CollectAmount(tapping);
        Food.AddNumber(add);

        GameObject anim = (GameObject)Instantiate(Resources.Load("ResourceAnimation"));
        RectTransform rt = anim.GetComponent<RectTransform>();
        anim.transform.SetParent(forestObject.transform, false);
        // The x position is random from -600 to 99, because Next(700) gives 0 to 699. The height
        // is fixed at 160.
        rt.transform.localPosition = new Vector2(-600 + PlayerData.Rand.Next(700), 160);
        anim.transform.Find("Text").transform.GetComponent<Text>().text = "+" + add;

        // The food sprite is loaded on first use and then cached in the static field.
        if (foodSprite == null)
        {
            foodSprite = Resources.Load<Sprite>("Sprites/Food");
        }
        anim.transform.Find("IngotImage").transform.GetComponent<Image>().sprite = foodSprite;
        Destroy(anim, 1.5f);
    }

    public void Tap()
    {
        if (assignedHero != null)
        {
            CollectResource(true);
        }
    }

    /// <summary>
    /// The amount is the cube root (power 0.33) of the hero's Speed divided by 50, times Level,
    /// with a floor of 1 and truncated to an integer. For example, Speed 400 gives 8^0.33 ≈ 1.99,
    /// which at Level 3 becomes 5.96 and is truncated to 5.
    /// </summary>
    public static float CollectAmount(bool tapping)
    {
        if (assignedHero != null)
        {
            if (tapping)
            {
                // A tap yields one fiftieth of the passive amount before the floor of 1 applies.
                // In the Speed 400, Level 3 case that is 0.12, so each tap gives 1.
                return (int)(System.Math.Max(System.Math.Pow(assignedHero.Speed().toDouble() / 50, 0.33) / 50 * Level, 1));
            } else
            {
                return (int)(System.Math.Max(System.Math.Pow(assignedHero.Speed().toDouble() / 50, 0.33) * Level, 1));
            }
        } else
        {
            return 0;
        }
    }

    /// <summary>
    /// Level plus half of Level, rounded down: Level 1 gives 1 and Level 3 gives 4.
    /// </summary>
    public static int regenBonus()
    {
        return Level + (Level / 2);
    }

    /// <summary>
    /// Level 2 gives 5 + 20 = 25, and even Level 0 gives 5.
    /// </summary>
    public static int statBonus()
    {
        return 5 + (Level * Level * 5);
    }

    public static int healBonus()
    {
        return Level * Level * 5;
    }

    /// <summary>
    /// This grows with the cube of Level: Level 2 gives 800 and Level 3 gives 2700.
    /// </summary>
    public static int prestigeBonus()
    {
        return Level * Level * Level * 100;
    }

    /// <summary>
    /// Seconds accumulated toward the next passive collection.
    /// </summary>
    private float timeSinceUpdate = 0f;

    /// <summary>
    /// Food is reset to 0 here, and forestObject becomes the parent for the collection animations.
    /// </summary>
    void Start ()
    {
		forestObject = gameObject;
        Food = new IdleNumber(0);
	}
	
	void Update ()
	{
		// The timers and production both pause while the skill game is active.
		if(!SkillScript.skillGameActive)
		{	
            if (abilityRegenLeft > 0f)
            {
                abilityRegenLeft -= Time.deltaTime;
                if(abilityRegenLeft <= 0f)
                {
                    // Refreshes the effect icons once, at the moment the timer runs out.
                    PlayerData.SetEffectImages();
                }
            }
            if (abilityStatsTimeLeft > 0f)
            {
                abilityStatsTimeLeft -= Time.deltaTime;
                if (abilityStatsTimeLeft <= 0f)
                {
                    PlayerData.SetEffectImages();
                }
            }
            if (Level > 0 && !UnderConstruction && assignedHero != null)
	        {
                timeSinceUpdate += Time.deltaTime;

                if (timeSinceUpdate >= 10f)
                {
                    // Subtracting 10 instead of zeroing keeps the leftover time. An accumulation
                    // of 10.3 seconds therefore starts the next cycle at 0.3.
                    timeSinceUpdate -= 10f;
                    CollectResource(false);

                    if (PopupOpen && popupObject != null)
                    {
                        SetPopupValues();
                    }
                }
	        }
	    }
	}
}
