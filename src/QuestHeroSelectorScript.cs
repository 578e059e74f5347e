/*
 * Fills a hero-picker popup with one entry for each hero found in the guild hall bedrooms, either
 * for a quest or for one of four buildings. Init reads four flags to pick a mode. When every flag
 * is false, it shows the quest's name, recommended stats and combat-stat marker, and colours each
 * hero's stats against those recommendations. When any flag is set, it writes a building heading,
 * hides the recommendation widgets and lists the stats without colouring. In both modes it checks
 * ten bedroom panels in a fixed order, clones a HeroSelectorPrefab for each occupied one, parents
 * it to HeroList/HeroGrid, and gives the entry references back to this popup and to the hero.
 * questObject or a flag must be set before Init runs; Close clears the shared open flag and
 * destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestHeroSelectorScript : MonoBehaviour
{

	/// <summary>
	/// Supplies the heading text, the recommended values and the combat stat in quest mode. Every
	/// entry made in that mode also receives it. The building branch never reads it.
	/// </summary>
	public GameObject questObject;
    /// <summary>
    /// These four flags choose the mode; all false means quest mode. If more than one is true, the
    /// heading uses the first one in the order mine, forest, temple, dojo. All four values are
    /// still copied unchanged to every entry, so the entry sees the same combination this popup
    /// holds.
    /// </summary>
    public bool forMine = false;
    public bool forForest = false;
    public bool forTemple = false;
    public bool forDojo = false;

    // Use this for initialization
    void Start() {

	}
	
	/// <summary>
	/// Builds the whole popup in a single pass. Each call adds new entries to HeroGrid and removes
	/// none, so calling it twice on the same popup lists every hero twice.
	/// </summary>
	public void Init()
    {
        // Quest branch, taken only when no building flag is set. Any one true flag sends control
        // to the building branch further down.
        if (forMine == false && forForest == false && forTemple == false && forDojo == false)
        {
            // The heading is copied from the Text on the quest object's questName child, so it
            // shows whatever that label holds at the moment Init runs.
            gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = questObject.transform.Find("questName").gameObject.transform.GetComponent<Text>().text;

            // The quest object must carry a QuestScript. Every recommended value and the combat
            // stat below come from this one component, and GetComponent yields null without it,
            // which makes the next call throw.
            QuestScript tempQuestScript = questObject.transform.GetComponent<QuestScript>();

            // The recommended strength is shown only when it is at least 2. For example, a
            // recommendation of 1 shows N/A, while a recommendation of 2 shows its formatted
            // value. Speed and wits have no such cut-off and are always formatted.
            if (tempQuestScript.RecommendedStrength().IsGreaterThanOrEqualTo(2d))
            {
                gameObject.transform.Find("recStrengthText").transform.GetComponent<Text>().text = tempQuestScript.RecommendedStrength().StringVersionB();
            }
            else
            {
                gameObject.transform.Find("recStrengthText").transform.GetComponent<Text>().text = "N/A";
            }
            // Both values use the same StringVersionB formatting as the strength value above.
            gameObject.transform.Find("recSpeedText").gameObject.transform.GetComponent<Text>().text = tempQuestScript.RecommendedSpeed().StringVersionB();
            gameObject.transform.Find("recWitsText").gameObject.transform.GetComponent<Text>().text = tempQuestScript.RecommendedWits().StringVersionB();


            // Exactly one of three indicator images is tinted half-transparent white. The chain
            // compares exact strings, so any value other than Strength or Speed, including
            // differently cased text, marks the wits indicator.
            if (tempQuestScript.CombatStat() == "Strength")
            {
                gameObject.transform.Find("strIndicatorImage").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else if (tempQuestScript.CombatStat() == "Speed")
            {
                gameObject.transform.Find("spdIndicatorImage").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            else
            {
                gameObject.transform.Find("witIndicatorImage").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }



            // Every entry created below becomes the last child of this grid, so entries appear in
            // the same order as the bedrooms are checked.
            GameObject heroGridObject = gameObject.transform.Find("HeroList").transform.Find("HeroGrid").gameObject;
            // This variable is reused for all ten bedroom panels. GameObject.Find returns only
            // active objects, so guildHallImage, town2Guildhall1 and town2Guildhall2 must be
            // active, and must contain the named panel children, when Init runs. If one of them is
            // missing, the .gameObject access on the lookup throws.
            GameObject guildHallBedroom;

            // FIRST FLOOR BEDROOM 1
            guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("bedroomPanel1").gameObject;

            // A bedroom counts as occupied when it has a direct child named HeroPrefab(Clone), the
            // name Unity gives an instantiated HeroPrefab. Transform.Find returns only the first
            // child with that name, so each bedroom adds at most one entry.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                // Clears the empty-list message as soon as one hero is found. Calling it again for
                // later heroes changes nothing, since it only writes an empty string.
                disableNoHeroesText();

                // The same name lookup as the occupancy test, repeated here to obtain the hero's
                // GameObject.
                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                // Loads HeroSelectorPrefab by name from a Resources folder and clones it once for
                // each hero. Because each entry is a fresh clone, the font enlargement below
                // always starts from the prefab's size and never stacks.
                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                // The HeroObject on the bedroom's hero supplies the name, the three stats and the
                // portrait for this entry.
                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                // The stat is shown before it is judged, so the number appears even when neither
                // colour rule applies.
                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();
                // Highlight rule, applied to all three stats. If SubtractNumber against twice the
                // recommendation returns true, the text turns yellow and grows by half. If it
                // returns false and the stat is below the recommendation, the text turns red.
                // Otherwise the prefab's colour stays. For example, with a recommended strength of
                // 10, the first test uses 20 and the second uses 10.
                IdleNumber tempNum = new IdleNumber(tempHeroObject.Strength());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedStrength().GetMultipliedBy(new IdleNumber(2))))
                {
                    // Opaque yellow: red and green at full, blue at zero, with alpha left at 1.
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    // The cast to int truncates. A font size of 20 becomes 30, and a size of 15
                    // becomes 22 rather than 22.5.
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedStrength()) == false)
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                // Speed follows the same yellow and red rule, judged against RecommendedSpeed.
                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();
                // tempNum is reassigned to a new IdleNumber built from the hero's speed, so this
                // test does not reuse the object from the strength test.
                tempNum = new IdleNumber(tempHeroObject.Speed());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedSpeed()) == false)
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                // The wits column is filled from the hero's Intelligence and judged against the
                // quest's RecommendedWits.
                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Intelligence());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedWits().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedWits()) == false)
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }


                // Shows the hero's own portrait in the entry's heroImage slot.
                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                // Passing false for worldPositionStays keeps the prefab's local position, rotation
                // and scale under the grid, so the grid's own layout places the entry.
                heroObject.transform.SetParent(heroGridObject.transform, false);

                // Links the entry to the quest, to this popup and to the hero. Its building flags
                // are not touched here, so they keep the prefab's values.
                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                hss.questObject = questObject;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }


            // FIRST FLOOR BEDROOM 2
            guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("bedroomPanel2").gameObject;

            // The second first-floor panel goes through the same occupancy test and entry steps as
            // bedroom 1.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                // Same message clearing as for bedroom 1. It runs again only if this room is
                // occupied.
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();
                IdleNumber tempNum = new IdleNumber(tempHeroObject.Strength());
                // Same doubled-recommendation test for this room's strength. Each room builds its
                // own tempNum.
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedStrength().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedStrength()) == false)
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Speed());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedSpeed()) == false)
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Intelligence());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedWits().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedWits()) == false)
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                // Because this is appended after bedroom 1's entry, bedroom 2's hero appears
                // second whenever both rooms are occupied.
                heroObject.transform.SetParent(heroGridObject.transform, false);

                // Receives the same three references as the entry for bedroom 1.
                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                hss.questObject = questObject;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }


            // T2 GUILDHALL 1 BEDROOM
            guildHallBedroom = GameObject.Find("town2Guildhall1").gameObject.transform.Find("bedroomPanel").gameObject;

            // The second town's first guild hall holds its panel under the unnumbered name
            // bedroomPanel.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                // The message stays empty once any earlier room has held a hero.
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();
                IdleNumber tempNum = new IdleNumber(tempHeroObject.Strength());
                // The same highlight thresholds apply here, so a hero scores the same regardless
                // of which town houses them.
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedStrength().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedStrength()) == false)
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Speed());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedSpeed()) == false)
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Intelligence());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedWits().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedWits()) == false)
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                // Appended after any entries from the first-floor rooms.
                heroObject.transform.SetParent(heroGridObject.transform, false);

                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                hss.questObject = questObject;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }


            // T2 GUILDHALL 2 BEDROOM
            guildHallBedroom = GameObject.Find("town2Guildhall2").gameObject.transform.Find("bedroomPanel").gameObject;

            // The second town's second guild hall uses the same child name, bedroomPanel, under
            // its own parent.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();
                IdleNumber tempNum = new IdleNumber(tempHeroObject.Strength());
                // Same strength test again; the threshold is recomputed from the quest on every
                // call.
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedStrength().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedStrength()) == false)
                {
                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Speed());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedSpeed()) == false)
                {
                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();
                tempNum = new IdleNumber(tempHeroObject.Intelligence());
                if (tempNum.SubtractNumber(tempQuestScript.RecommendedWits().GetMultipliedBy(new IdleNumber(2))))
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                }
                else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedWits()) == false)
                {
                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = Color.red;
                }


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                // Joins the grid after any town-two hall 1 entry.
                heroObject.transform.SetParent(heroGridObject.transform, false);

                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                hss.questObject = questObject;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }



            /* BEDROOMS 3 - 8 */
            for (int i = 3; i <= 8; i++)
            {
                // SECOND FLOOR BEDROOM N
                guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("guildHallBedroom" + i.ToString()).gameObject.transform.Find("bedroomPanel").gameObject;

                // The loop covers guildHallBedroom3 through guildHallBedroom8, six rooms each
                // holding a child bedroomPanel. Together with the four fixed rooms above, that
                // makes ten rooms checked, and these six always come last in the grid.
                if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
                {
                    // Inside the loop the message is cleared for every occupied room, which has
                    // the same effect as clearing it once.
                    disableNoHeroesText();

                    GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                    // Each loop pass that finds a hero loads and clones the prefab again.
                    GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                    HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                    heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();
                    IdleNumber tempNum = new IdleNumber(tempHeroObject.Strength());
                    // The same highlight rule as the fixed rooms, so every entry in quest mode is
                    // judged the same way.
                    if (tempNum.SubtractNumber(tempQuestScript.RecommendedStrength().GetMultipliedBy(new IdleNumber(2))))
                    {
                        heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                        heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                    }
                    else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedStrength()) == false)
                    {
                        heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().color = Color.red;
                    }

                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();
                    tempNum = new IdleNumber(tempHeroObject.Speed());
                    if (tempNum.SubtractNumber(tempQuestScript.RecommendedSpeed().GetMultipliedBy(new IdleNumber(2))))
                    {
                        heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                        heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                    }
                    else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedSpeed()) == false)
                    {
                        heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().color = Color.red;
                    }

                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();
                    tempNum = new IdleNumber(tempHeroObject.Intelligence());
                    if (tempNum.SubtractNumber(tempQuestScript.RecommendedWits().GetMultipliedBy(new IdleNumber(2))))
                    {
                        heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = new Color(1f, 1f, 0f);
                        heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize = (int)(heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().fontSize * 1.5);
                    }
                    else if (tempNum.IsGreaterThanOrEqualTo(tempQuestScript.RecommendedWits()) == false)
                    {
                        heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().color = Color.red;
                    }


                    heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                    // Entries from rooms 3 to 8 follow in loop order after all the earlier rooms.
                    heroObject.transform.SetParent(heroGridObject.transform, false);

                    // Each entry created by the loop is linked exactly like the fixed-room
                    // entries.
                    HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                    hss.questObject = questObject;
                    hss.questHeroSelectorObject = this.gameObject;
                    hss.heroObject = tempHeroObject;
                }
            }
        }
        else
        {
            // Building branch. Only one heading is written, picked by the first true flag in this
            // chain.
            if (forMine)
            {
                // The level comes from MineScript's static Level, so no mine object has to be
                // found in the scene.
                gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = "Mines, Level " + MineScript.Level;
                gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Strength";
            }
            else if (forForest)
            {
                // The forest heading reads ForestScript's static Level in the same way.
                gameObject.transform.Find("textQuestName").gameObject.transform.GetComponent<Text>().text = "Forest, Level " + ForestScript.Level;
                gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Speed";
            }
            else if (forTemple)
            {
                // The temple case writes only the production line. textQuestName keeps whatever
                // text the prefab gives it.
                gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Production Based on Wits";
            }
            else if (forDojo)
            {
                // The dojo line joins the static training type with the gold cost from
                // TrainGoldCost, formatted by StringVersionC. Both are read once here and not
                // refreshed while the popup stays open.
                gameObject.transform.Find("textRecommended").gameObject.transform.GetComponent<Text>().text = "Training " + DojoScript.trainingType + " Costs " + DojoScript.TrainGoldCost().StringVersionC() + " Gold.";
            }


            // Remove Icons
            gameObject.transform.Find("Image").gameObject.SetActive(false);
            // The three stat icons and the recommended-value texts are deactivated, since this
            // mode has no quest thresholds to show.
            gameObject.transform.Find("Image (1)").gameObject.SetActive(false);
            gameObject.transform.Find("Image (2)").gameObject.SetActive(false);
            gameObject.transform.Find("recStrengthText").gameObject.SetActive(false);
            gameObject.transform.Find("recSpeedText").gameObject.SetActive(false);
            gameObject.transform.Find("recWitsText").gameObject.SetActive(false);
            // The grid lookup and the ten-room walk below match the quest branch, in the same
            // order.
            GameObject heroGridObject = gameObject.transform.Find("HeroList").transform.Find("HeroGrid").gameObject;
            GameObject guildHallBedroom;

            // FIRST FLOOR BEDROOM 1
            guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("bedroomPanel1").gameObject;

            // Same occupancy test as in quest mode. The entries here get plain formatted stats,
            // with no colour or size change.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                // Clears the empty-list message under the same rule as the quest branch.
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                // A fresh clone for each occupied room, parented to the grid a few lines later.
                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                // Only the formatted value is written, since no recommended value exists to
                // compare it with.
                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                // Parented with local values kept, so entries appear in room order.
                heroObject.transform.SetParent(heroGridObject.transform, false);

                // Copies all four flags rather than the single true one, and sets no questObject
                // in this branch, so the entry's quest reference keeps the prefab's value.
                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                hss.forMine = forMine;
                hss.forTemple = forTemple;
                hss.forForest = forForest;
                hss.forDojo = forDojo;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }


            // FIRST FLOOR BEDROOM 2
            guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("bedroomPanel2").gameObject;

            // The second first-floor panel goes through the same unhighlighted steps.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                heroObject.transform.SetParent(heroGridObject.transform, false);

                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                // Same flag copy as for bedroom 1.
                hss.forMine = forMine;
                hss.forTemple = forTemple;
                hss.forForest = forForest;
                hss.forDojo = forDojo;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }



            // T2 GUILDHALL 1 BEDROOM
            guildHallBedroom = GameObject.Find("town2Guildhall1").gameObject.transform.Find("bedroomPanel").gameObject;

            // The second town's first hall, checked through its bedroomPanel child.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                heroObject.transform.SetParent(heroGridObject.transform, false);

                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                // Flags are passed on here as well, so every entry in this branch carries the
                // popup's mode.
                hss.forMine = forMine;
                hss.forTemple = forTemple;
                hss.forForest = forForest;
                hss.forDojo = forDojo;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }


            // T2 GUILDHALL 2 BEDROOM
            guildHallBedroom = GameObject.Find("town2Guildhall2").gameObject.transform.Find("bedroomPanel").gameObject;

            // The second town's second hall, checked the same way.
            if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
            {
                disableNoHeroesText();

                GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();

                heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();

                heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();


                heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                heroObject.transform.SetParent(heroGridObject.transform, false);

                HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                // Same four flags for this entry.
                hss.forMine = forMine;
                hss.forTemple = forTemple;
                hss.forForest = forForest;
                hss.forDojo = forDojo;
                hss.questHeroSelectorObject = this.gameObject;
                hss.heroObject = tempHeroObject;
            }



            /* BEDROOMS 3 - 8 */
            for (int i = 3; i <= 8; i++)
            {
                // SECOND FLOOR BEDROOM N
                guildHallBedroom = GameObject.Find("guildHallImage").gameObject.transform.Find("guildHallBedroom" + i.ToString()).gameObject.transform.Find("bedroomPanel").gameObject;

                // The building branch also walks rooms 3 to 8 last. An unoccupied room adds
                // nothing and leaves the message untouched.
                if (guildHallBedroom.transform.Find("HeroPrefab(Clone)") != null)
                {
                    disableNoHeroesText();

                    GameObject heroPrefabObject = guildHallBedroom.transform.Find("HeroPrefab(Clone)").gameObject;

                    GameObject heroObject = (GameObject)Instantiate(Resources.Load("HeroSelectorPrefab"));

                    HeroObject tempHeroObject = heroPrefabObject.GetComponent<HeroObject>();

                    heroObject.transform.Find("nameText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Name;

                    heroObject.transform.Find("strengthText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Strength().StringVersionB();

                    heroObject.transform.Find("speedText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Speed().StringVersionB();

                    heroObject.transform.Find("witsText").gameObject.transform.GetComponent<Text>().text = tempHeroObject.Intelligence().StringVersionB();


                    heroObject.transform.Find("heroImage").gameObject.transform.GetComponent<Image>().sprite = tempHeroObject.heroImage;

                    // Appended after every fixed-room entry, in loop order.
                    heroObject.transform.SetParent(heroGridObject.transform, false);

                    HeroSelectorScript hss = heroObject.gameObject.transform.GetComponent<HeroSelectorScript>();
                    // Each looped entry gets the same flags as this popup.
                    hss.forMine = forMine;
                    hss.forTemple = forTemple;
                    hss.forForest = forForest;
                    hss.forDojo = forDojo;
                    hss.questHeroSelectorObject = this.gameObject;
                    hss.heroObject = tempHeroObject;
                }
            }
        }
    }

    /// <summary>
    /// Empties the message text rather than deactivating its GameObject. If no room holds a hero,
    /// this is never called and the prefab's message stays visible.
    /// </summary>
    private void disableNoHeroesText()
    {
        gameObject.transform.Find("noAdventurersText").GetComponent<Text>().text = string.Empty;
    }

    // Update is called once per frame
    void Update() {
        		
	}

    /// <summary>
    /// Static, so a single value is shared by every popup of this type. Close is the only member
    /// here that changes it, always to false.
    /// </summary>
    public static bool QuestHeroSelectorPopupOpen = false;

	/// <summary>
	/// Clears the shared flag before destroying the popup. Unity's Destroy takes effect at the end
	/// of the current frame, so other code running later in the same frame can still reach this
	/// object.
	/// </summary>
	public void Close()
	{
        QuestHeroSelectorPopupOpen = false;
		Destroy (this.gameObject);
	}
}
