/*
 * Runs a potion-mixing popup for one of two apothecaries, chosen by apothecaryIndex (1 by default,
 * 2 after SetToType2). The player picks ingredients with ClickPlant, which fills three slots in
 * order and keeps a local preview of the remaining plant stock. ClickMix passes those slots to the
 * static Mix. Mix checks that the brewer is idle, records the recipe, applies the level gate
 * through mixAvailable and mixResult, starts the brew in ApothecaryScript, spends the plants and
 * saves. The same static helpers feed the recipe book, which decodes the known-recipe flags set by
 * MakeRecipeKnown. Persistent state lives in static fields of ApothecaryScript; this component
 * holds only the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApothecaryUpgradeScript : MonoBehaviour
{

    /// <summary>
    /// Ingredient ids placed in the three mix slots, where 0 marks an empty slot; for the second
    /// apothecary they hold plant ids 5 to 8.
    /// </summary>
    private int type1 = 0;
    private int type2 = 0;
    private int type3 = 0;
    /// <summary>
    /// Selects which apothecary's static state every method reads and writes: Level or Level2,
    /// queued or queued2, itemName or itemName2, knownRecipes or knownRecipes2. It stays 1 unless
    /// SetToType2 is called.
    /// </summary>
    private int apothecaryIndex = 1;
    /// <summary>
    /// Remaining stock shown on the four plant buttons while choosing. Each pick lowers it, so the
    /// player cannot select more of a plant than ApothecaryScript holds, but the real counts only
    /// drop when Mix succeeds.
    /// </summary>
    private int type1count = 0;
    private int type2count = 0;
    private int type3count = 0;
    private int type4count = 0;

    /// <summary>
    /// Switches the popup to the second apothecary: the four buttons now show plants 5 to 8, with
    /// labels, preview counts and icons taken from them. Start reads apothecaryIndex, so this must
    /// be called before Start runs, for example right after the popup is instantiated, for the
    /// queue button to reflect the second apothecary.
    /// </summary>
    public void SetToType2()
    {
        apothecaryIndex = 2;
        gameObject.transform.Find("textPlant1").transform.GetComponent<Text>().text = ApothecaryScript.numPlant5.ToString();
        gameObject.transform.Find("textPlant2").transform.GetComponent<Text>().text = ApothecaryScript.numPlant6.ToString();
        gameObject.transform.Find("textPlant3").transform.GetComponent<Text>().text = ApothecaryScript.numPlant7.ToString();
        gameObject.transform.Find("textPlant4").transform.GetComponent<Text>().text = ApothecaryScript.numPlant8.ToString();
        type1count = ApothecaryScript.numPlant5;
        type2count = ApothecaryScript.numPlant6;
        type3count = ApothecaryScript.numPlant7;
        type4count = ApothecaryScript.numPlant8;
        gameObject.transform.Find("Image").GetComponent<Image>().sprite = PlantScript.plantimage(5);
        gameObject.transform.Find("Image (1)").GetComponent<Image>().sprite = PlantScript.plantimage(6);
        gameObject.transform.Find("Image (2)").GetComponent<Image>().sprite = PlantScript.plantimage(7);
        gameObject.transform.Find("Image (3)").GetComponent<Image>().sprite = PlantScript.plantimage(8);
    }

    /// <summary>
    /// Restores the first apothecary, plants 1 to 4, for labels and preview counts; it leaves the
    /// button images as they are.
    /// </summary>
    public void SetToType1()
    {
        apothecaryIndex = 1;
        gameObject.transform.Find("textPlant1").transform.GetComponent<Text>().text = ApothecaryScript.numPlant1.ToString();
        gameObject.transform.Find("textPlant2").transform.GetComponent<Text>().text = ApothecaryScript.numPlant2.ToString();
        gameObject.transform.Find("textPlant3").transform.GetComponent<Text>().text = ApothecaryScript.numPlant3.ToString();
        gameObject.transform.Find("textPlant4").transform.GetComponent<Text>().text = ApothecaryScript.numPlant4.ToString();
        type1count = ApothecaryScript.numPlant1;
        type2count = ApothecaryScript.numPlant2;
        type3count = ApothecaryScript.numPlant3;
        type4count = ApothecaryScript.numPlant4;
    }

    // Use this for initialization
    void Start()
    {
        // Below level 3 the queue button is hidden. At level 3 or above it reads "Dequeue" when
        // queuing is already on, so its caption matches the stored flag it toggles.
        if (apothecaryIndex == 1 && ApothecaryScript.Level < 3)
        {
            gameObject.transform.Find("queueItemButton").gameObject.SetActive(false);
        }
        else if (apothecaryIndex == 1 && ApothecaryScript.queued)
        {
            gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Dequeue";
        }

        if (apothecaryIndex == 2 && ApothecaryScript.Level2 < 3)
        {
            gameObject.transform.Find("queueItemButton").gameObject.SetActive(false);
        }
        else if (apothecaryIndex == 2 && ApothecaryScript.queued2)
        {
            gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Dequeue";
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Toggles continuous brewing for the active apothecary. Mix stores the first ingredient, which
    /// is at least 1, in lastplant11 or lastplant21, so a value above -1 shows that a potion has
    /// been mixed and there is a recipe to repeat. Turning queuing on relabels the button and
    /// closes the popup; turning it off only relabels it.
    /// </summary>
    public void ClickMixAndQueue()
    {
        if (apothecaryIndex == 1 && ApothecaryScript.lastplant11 > -1)
        {
            ApothecaryScript.queued = !ApothecaryScript.queued;
            if (ApothecaryScript.queued)
            {
                gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Dequeue";
                MessageScript.ShowMessage("The last mixed potion will be brewed during this session.", 2.5f);
                ClickClose();
            }
            else
            {
                gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Queue";
            }
        }
        else if (apothecaryIndex == 2 && ApothecaryScript.lastplant21 > -1)
        {
            ApothecaryScript.queued2 = !ApothecaryScript.queued2;
            if (ApothecaryScript.queued2)
            {
                gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Dequeue";
                MessageScript.ShowMessage("The last mixed potion will be brewed during this session.", 2.5f);
                ClickClose();
            }
            else
            {
                gameObject.transform.Find("queueItemButton").transform.Find("Text").transform.GetComponent<Text>().text = "Queue";
            }
        }
        else
        {
            // Shown both when no potion has been mixed yet and when apothecaryIndex is neither 1
            // nor 2.
            MessageScript.ShowOKMessage("You must mix a potion during this session prior to queuing!");
        }
    }


    /// <summary>
    /// Starts a brew from three ingredient ids and returns true only when the brew was started.
    /// Every refusal shows a message and returns false without spending plants. The checks run in
    /// this order: the brewer must be idle (empty item name), the third slot must be filled, and
    /// the mixture's level must be met. Because ClickPlant fills slots in order, a filled third
    /// slot means all three are filled.
    /// </summary>
    public static bool Mix(int apothecaryIndex, int type1, int type2, int type3)
    {
        if (apothecaryIndex == 1)
        {
            if (ApothecaryScript.itemName == string.Empty)
            {
                if (type3 != 0)
                {
                    // The recipe is marked known before the level check, so a mixture that is too
                    // advanced still appears in the recipe book, just without its result icon. The
                    // banner appears only on the first discovery, because MakeRecipeKnown returns
                    // false only then.
                    if (!MakeRecipeKnown(type1, type2, type3))
                    {
                        PlayerData.ShowBigText("New Recipe Discovered!");
                    }
                    if (!mixAvailable(type1, type2, type3, ApothecaryScript.Level))
                    {
                        MessageScript.ShowMessage("Your Apothecary is not high enough level for that mixture!", 1.5f);
                    }
                    else
                    {
                        // mixResult is evaluated twice, once for the item name and once for its
                        // build time; both calls get the same arguments, so they agree.
                        ApothecaryScript.SetItem(mixResult(type1, type2, type3), ApothecaryScript.timeToBuild(mixResult(type1, type2, type3)), apothecaryIndex);
                        // While queued, the brewing notice is suppressed, so repeated brews do not
                        // open an OK dialog each time.
                        if (ApothecaryScript.queued)
                        {
                        }
                        else
                        {
                            MessageScript.ShowOKMessage("Your mixture is brewing.  Check back later to collect it!");
                        }
                        // Spends one plant per slot, so a repeated plant such as (3,3,1)
                        // decrements numPlant3 twice. Only ids 1 to 4 are handled on this path,
                        // matching the plants the first apothecary offers.
                        switch (type1)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                        }
                        switch (type2)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                        }
                        switch (type3)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                        }
                        // This remembered recipe is what ClickMixAndQueue checks before allowing
                        // queuing.
                        ApothecaryScript.lastplant11 = type1;
                        ApothecaryScript.lastplant12 = type2;
                        ApothecaryScript.lastplant13 = type3;
                        // Saves only after every stock and state change, so the stored data
                        // includes the started brew.
                        PlayerData.SaveData();
                        return true;
                    }
                }
                else
                {
                    MessageScript.ShowMessage("You must include 3 ingredients!", 1.5f);
                }
            }
            else
            {
                MessageScript.ShowMessage("A potion is already brewing!", 1.5f);
            }
        }
        else if (apothecaryIndex == 2)
        {
            // Follows the same sequence as the first apothecary but uses itemName2, Level2,
            // queued2 and lastplant21 to lastplant23. Its spending switches cover ids 1 to 8.
            if (ApothecaryScript.itemName2 == string.Empty)
            {
                if (type3 != 0)
                {
                    if (!MakeRecipeKnown(type1, type2, type3))
                    {
                        PlayerData.ShowBigText("New Recipe Discovered!");
                    }
                    if (!mixAvailable(type1, type2, type3, ApothecaryScript.Level2))
                    {
                        MessageScript.ShowMessage("Your Apothecary is not high enough level for that mixture!", 1.5f);
                    }
                    else
                    {
                        ApothecaryScript.SetItem(mixResult(type1, type2, type3), ApothecaryScript.timeToBuild(mixResult(type1, type2, type3)), apothecaryIndex);
                        if (ApothecaryScript.queued2)
                        {
                        }
                        else
                        {
                            MessageScript.ShowOKMessage("Your mixture is brewing.  Check back later to collect it!");
                        }
                        switch (type1)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                        }
                        switch (type2)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                        }
                        switch (type3)
                        {
                            case 1:
                                ApothecaryScript.numPlant1--;
                                break;
                            case 2:
                                ApothecaryScript.numPlant2--;
                                break;
                            case 3:
                                ApothecaryScript.numPlant3--;
                                break;
                            case 4:
                                ApothecaryScript.numPlant4--;
                                break;
                            case 5:
                                ApothecaryScript.numPlant5--;
                                break;
                            case 6:
                                ApothecaryScript.numPlant6--;
                                break;
                            case 7:
                                ApothecaryScript.numPlant7--;
                                break;
                            case 8:
                                ApothecaryScript.numPlant8--;
                                break;
                        }
                        ApothecaryScript.lastplant21 = type1;
                        ApothecaryScript.lastplant22 = type2;
                        ApothecaryScript.lastplant23 = type3;
                        PlayerData.SaveData();
                        return true;
                    }
                }
                else
                {
                    MessageScript.ShowMessage("You must include 3 ingredients!", 1.5f);
                }
            }
            else
            {
                MessageScript.ShowMessage("A potion is already brewing!", 1.5f);
            }
        }
        return false;
    }

    /// <summary>
    /// Closes the popup only on success, so after a refusal the player keeps the current selection
    /// and can change it.
    /// </summary>
    public void ClickMix()
    {
        if (Mix(apothecaryIndex, type1, type2, type3))
        {
            ClickClose();
        }
    }

    /// <summary>
    /// Takes the button number 1 to 4; for the second apothecary it is shifted by 4 to a plant id
    /// from 5 to 8. A pick is refused when its preview count is below 1. Otherwise the count drops
    /// and the plant goes into the first empty slot, in the order item1, item2, item3. Example:
    /// with two of plant 1 in stock, clicking button 1 three times fills two slots, and the third
    /// click returns early at count 0.
    /// </summary>
    public void ClickPlant(int type)
    {
        if (apothecaryIndex == 1)
        {
            if (type == 1 && type1count < 1)
                return;
            if (type == 1)
                type1count--;
            if (type == 2 && type2count < 1)
                return;
            if (type == 2)
                type2count--;
            if (type == 3 && type3count < 1)
                return;
            if (type == 3)
                type3count--;
            if (type == 4 && type4count < 1)
                return;
            if (type == 4)
                type4count--;
            // The sprite is fetched before the slot is chosen because the same image is used
            // whichever slot receives the pick.
            Sprite s = PlantScript.plantimage(type);
            if (type1 == 0)
            {
                type1 = type;
                if (apothecaryIndex == 2)
                    type1 += 4;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().sprite = s;
                // Full opacity marks a filled slot; the empty look is alpha 0.3, set in the reset
                // branch below.
                gameObject.transform.Find("item1").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else if (type2 == 0)
            {
                type2 = type;
                if (apothecaryIndex == 2)
                    type2 += 4;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().sprite = s;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else if (type3 == 0)
            {
                type3 = type;
                if (apothecaryIndex == 2)
                    type3 += 4;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().sprite = s;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                // Picking with all three slots full clears the selection instead of adding to it.
                // The counts reload from ApothecaryScript, which also discards the decrement just
                // made, and the slots return to no sprite at alpha 0.3. The next click then starts
                // a new selection.
                type1count = ApothecaryScript.numPlant1;
                type2count = ApothecaryScript.numPlant2;
                type3count = ApothecaryScript.numPlant3;
                type4count = ApothecaryScript.numPlant4;
                type1 = 0;
                type2 = 0;
                type3 = 0;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                gameObject.transform.Find("item2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                gameObject.transform.Find("item3").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            }
            // Labels are rewritten on every accepted click, resets included, so they always show
            // the preview counts.
            gameObject.transform.Find("textPlant1").transform.GetComponent<Text>().text = type1count.ToString();
            gameObject.transform.Find("textPlant2").transform.GetComponent<Text>().text = type2count.ToString();
            gameObject.transform.Find("textPlant3").transform.GetComponent<Text>().text = type3count.ToString();
            gameObject.transform.Find("textPlant4").transform.GetComponent<Text>().text = type4count.ToString();
        }

        else if (apothecaryIndex == 2)
        {
            // Converts the button number to plant ids 5 to 8. The count checks below and the slot
            // values then use the ids that the second apothecary's recipes in mixResult and the
            // second table in MakeRecipeKnown expect.
            type += 4;
            if (type == 5 && type1count < 1)
                return;
            if (type == 5)
                type1count--;
            if (type == 6 && type2count < 1)
                return;
            if (type == 6)
                type2count--;
            if (type == 7 && type3count < 1)
                return;
            if (type == 7)
                type3count--;
            if (type == 8 && type4count < 1)
                return;
            if (type == 8)
                type4count--;
            Sprite s = PlantScript.plantimage(type);
            if (type1 == 0)
            {
                type1 = type;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().sprite = s;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else if (type2 == 0)
            {
                type2 = type;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().sprite = s;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else if (type3 == 0)
            {
                type3 = type;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().sprite = s;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                // The reset for the second apothecary reloads counts from plants 5 to 8, matching
                // what SetToType2 put on the buttons.
                type1count = ApothecaryScript.numPlant5;
                type2count = ApothecaryScript.numPlant6;
                type3count = ApothecaryScript.numPlant7;
                type4count = ApothecaryScript.numPlant8;
                type1 = 0;
                type2 = 0;
                type3 = 0;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item2").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item3").transform.GetComponent<Image>().sprite = null;
                gameObject.transform.Find("item1").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                gameObject.transform.Find("item2").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
                gameObject.transform.Find("item3").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
            }
            gameObject.transform.Find("textPlant1").transform.GetComponent<Text>().text = type1count.ToString();
            gameObject.transform.Find("textPlant2").transform.GetComponent<Text>().text = type2count.ToString();
            gameObject.transform.Find("textPlant3").transform.GetComponent<Text>().text = type3count.ToString();
            gameObject.transform.Find("textPlant4").transform.GetComponent<Text>().text = type4count.ToString();
        }
    }

    static Dictionary<string, int> recipeLookup;

    /// <summary>
    /// Maps an ordered ingredient triple to a potion name. Order matters: (3,2,1) is a Large
    /// Experience Potion, while (1,2,3) is an Experience Potion. Rules are tried top to bottom and
    /// the first match wins.
    /// </summary>
    public static string mixResult(int ing1, int ing2, int ing3)
    {
        if ((ing1 == 3 && ing2 == 2 && ing3 == 1))
            return "Large Experience Potion";
        if ((ing1 == 3 && ing2 == 3 && ing3 == 1))
            return "Medium Experience Potion";
        if ((ing1 == 3 && ing2 == 1 && ing3 == 3))
            return "Medium Experience Potion";
        if ((ing1 == 1 && ing2 == 3 && ing3 == 3))
            return "Medium Experience Potion";
        if ((ing1 == 1 && ing2 == 3 && ing3 == 1))
            return "Experience Potion";
        if ((ing1 == 1 && ing2 == 1 && ing3 == 3))
            return "Experience Potion";
        if ((ing1 == 1 && ing2 == 2 && ing3 == 3))
            return "Experience Potion";
        if ((ing1 == 3 && ing2 == 1 && ing3 == 2))
            return "Experience Potion";
        if ((ing1 == 2 && ing2 == 1 && ing3 == 3))
            return "Experience Potion";
        if ((ing1 == 2 && ing2 == 3 && ing3 == 1))
            return "Experience Potion";
        if ((ing1 == 3 && ing2 == 3 && ing3 == 3))
            return "Fire Water";
        if ((ing1 == 3 && ing2 == 3 && ing3 == 4))
            return "Fire Water";
        if ((ing1 == 4 && ing2 == 3 && ing3 == 3))
            return "Fire Water";
        if ((ing1 == 4 && ing2 == 4 && ing3 == 4))
            return "Skill Potion";
        if ((ing1 == 4 && ing2 == 1 && ing3 == 4))
            return "Skill Potion";
        if ((ing1 == 4 && ing2 == 3 && ing3 == 4))
            return "Skill Potion";
        if ((ing1 == 4 && ing2 == 4 && ing3 == 1))
            return "Skill Potion";
        if ((ing1 == 2 && ing2 == 4 && ing3 == 2))
            return "Large Pep Potion";
        if ((ing1 == 2 && ing2 == 2 && ing3 == 4))
            return "Medium Pep Potion";
        if ((ing1 == 2 && ing2 == 4 && ing3 == 3))
            return "Medium Pep Potion";
        if ((ing1 == 4 && ing2 == 2 && ing3 == 2))
            return "Medium Pep Potion";
        if ((ing1 == 4 && ing2 == 4 && ing3 == 2))
            return "Pep Potion";
        if ((ing1 == 4 && ing2 == 2 && ing3 == 4))
            return "Pep Potion";
        if ((ing1 == 2 && ing2 == 4 && ing3 == 4))
            return "Pep Potion";
        if ((ing1 == 2 && ing2 == 2 && ing3 == 2))
            return "Pep Potion";
        if ((ing1 == 1 && ing2 == 2 && ing3 == 2))
            return "Pep Potion";
        if ((ing1 == 2 && ing2 == 2 && ing3 == 3))
            return "Pep Potion";
        if ((ing1 == 3 && ing2 == 2 && ing3 == 2))
            return "Pep Potion";
        if ((ing1 == 1 && ing2 == 1 && ing3 == 2))
            return "Large Health Potion";
        if ((ing1 == 2 && ing2 == 1 && ing3 == 1))
            return "Large Health Potion";
        if ((ing1 == 2 && ing2 == 2 && ing3 == 1))
            return "Large Health Potion";
        if ((ing1 == 3 && ing2 == 4 && ing3 == 3))
            return "Medium Health Potion";
        if ((ing1 == 3 && ing2 == 4 && ing3 == 4))
            return "Medium Health Potion";
        if ((ing1 == 3 && ing2 == 4 && ing3 == 1))
            return "Medium Health Potion";
        if ((ing1 == 4 && ing2 == 1 && ing3 == 3))
            return "Medium Health Potion";
        if ((ing1 == 1 && ing2 == 3 && ing3 == 4))
            return "Medium Health Potion";
        if ((ing1 == 4 && ing2 == 4 && ing3 == 3))
            return "Medium Health Potion";
        // These pair rules ignore the remaining slot, so (8,8,5), (5,8,8) and (8,5,8) all give
        // Strength Tonic. They come before the fallbacks at the end, so (1,6,6) is a Speed Tonic,
        // not a Health Potion.
        if ((ing1 == 8 && ing2 == 8))
            return "Strength Tonic";
        if ((ing2 == 8 && ing3 == 8))
            return "Strength Tonic";
        if ((ing1 == 8 && ing3 == 8))
            return "Strength Tonic";
        if ((ing1 == 6 && ing2 == 6))
            return "Speed Tonic";
        if ((ing2 == 6 && ing3 == 6))
            return "Speed Tonic";
        if ((ing1 == 6 && ing3 == 6))
            return "Speed Tonic";
        if ((ing1 == 7 && ing2 == 7))
            return "Wit Tonic";
        if ((ing2 == 7 && ing3 == 7))
            return "Wit Tonic";
        if ((ing1 == 7 && ing3 == 7))
            return "Wit Tonic";
        // The triples from here on need all three slots exactly, in this order; (5,6,8), for
        // example, matches none of them.
        if ((ing1 == 5 && ing2 == 5 && ing3 == 5))
            return "Super Experience Potion";
        if ((ing1 == 5 && ing2 == 8 && ing3 == 6))
            return "Potion of Shielding";
        if ((ing1 == 8 && ing2 == 5 && ing3 == 6))
            return "Potion of Shielding";
        if ((ing1 == 8 && ing2 == 6 && ing3 == 5))
            return "Potion of Shielding";
        if ((ing1 == 7 && ing2 == 5 && ing3 == 6))
            return "Major Elixer";

        // Any unlisted triple starting with 1 to 4 becomes a Health Potion, for example (1,1,1) or
        // (4,1,1). Every other triple, such as (5,5,6), is a Minor Elixer.
        if ((ing1 == 1 || ing1 == 2 || ing1 == 3 || ing1 == 4))
            return "Health Potion";

        return "Minor Elixer";
    }

    /// <summary>
    /// Decides from the potion name, not the ingredients, so every triple yielding the same potion
    /// shares one level gate. Names absent from the switch (Health Potion, Pep Potion and Minor
    /// Elixer) are allowed at any level. Example: (3,2,1) gives Large Experience Potion, which
    /// needs level 5, so Mix refuses it at level 4.
    /// </summary>
    public static bool mixAvailable(int ing1, int ing2, int ing3, int level)
    {
        switch (mixResult(ing1, ing2, ing3))
        {
            case "Medium Health Potion":
                return level >= 2;
            case "Large Health Potion":
                return level >= 3;
            case "Medium Pep Potion":
                return level >= 3;
            case "Large Pep Potion":
                return level >= 5;
            case "Skill Potion":
                return level >= 3;
            case "Fire Water":
                return level >= 4;
            case "Experience Potion":
                return level >= 2;
            case "Medium Experience Potion":
                return level >= 3;
            case "Large Experience Potion":
                return level >= 5;
            case "Strength Tonic":
                return level >= 2;
            case "Speed Tonic":
                return level >= 2;
            case "Wit Tonic":
                return level >= 2;
            case "Major Elixer":
                return level >= 5;
            case "Super Experience Potion":
                return level >= 3;
            case "Potion of Shielding":
                return level >= 4;
        }
        return true;
    }

  /// <summary>
  /// Records a triple in one of two flag tables and returns whether it was already known. Each id
  /// is reduced to 0 to 3 and packed in base 4, with the first ingredient highest. Examples:
  /// (3,2,1) gives 2*16 + 1*4 + 0 = 36, and (5,8,6) in the second table gives 0*16 + 3*4 + 1 = 13.
  /// Triples made only of ids 1 to 4 use knownRecipes; any other triple uses knownRecipes2.
  /// ClickRecipeButton reverses this packing.
  /// </summary>
  public static bool MakeRecipeKnown(int t1, int t2, int t3)
  {
    // A missing table, or one shorter than MAX_RECIPES, is replaced by a fresh all-false array,
    // which discards its earlier flags. The indexing below therefore works on an array of at least
    // MAX_RECIPES entries.
    if (ApothecaryScript.knownRecipes == null ||
        ApothecaryScript.knownRecipes.Length < Constants.MAX_RECIPES)
    {
      ApothecaryScript.knownRecipes = new bool[Constants.MAX_RECIPES];
    }
    if (ApothecaryScript.knownRecipes2 == null ||
        ApothecaryScript.knownRecipes2.Length < Constants.MAX_RECIPES)
    {
      ApothecaryScript.knownRecipes2 = new bool[Constants.MAX_RECIPES];
    }
    if (t1 < 5 && t2 < 5 && t3 < 5)
    {
      int i = (t1 - 1) * 16 + (t2 - 1) * 4 + (t3 - 1);
      if (ApothecaryScript.knownRecipes[i])
      {
        return true;
      }
      ApothecaryScript.knownRecipes[i] = true;
    }
    else
    {
      int i = (t1 - 5) * 16 + (t2 - 5) * 4 + (t3 - 5);
      if (ApothecaryScript.knownRecipes2[i])
      {
        return true;
      }
      ApothecaryScript.knownRecipes2[i] = true;
    }
    return false;
  }

  /// <summary>
  /// Builds the recipe book popup under MainGameCanvas, adding one row for each set flag in the
  /// active apothecary's table. Each index is unpacked back into three ids. For example, 36 gives
  /// 36/16 + 1 = 3, then (36%16)/4 + 1 = 1 + 1 = 2, then 4%4 + 1 = 1. The second table uses an
  /// offset of 5 instead of 1.
  /// </summary>
  public void ClickRecipeButton()
  {
    GameObject go = (GameObject)Instantiate(Resources.Load("PotionRecipePrefab"));    
    // Passing false keeps the prefab's local layout rather than its world position when it is
    // reparented under the canvas.
    go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
    bool found = false;
    if (apothecaryIndex == 1)
    {
      for (int i = 0; i < Constants.MAX_RECIPES; ++i)
      {
        if (ApothecaryScript.knownRecipes != null)
        {
          if (ApothecaryScript.knownRecipes[i])
          {
            found = true;
            GameObject go2 = (GameObject)Instantiate(Resources.Load("PotionRecipeItem"));
            go2.transform.SetParent(go.transform.Find("RecipeList").transform.Find("Grid").transform, false);
            int t1 = i / 16 + 1;
            int t2 = (i % 16) / 4 + 1;
            int t3 = (i % 16) % 4 + 1;
            go2.transform.Find("ing1").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t1);
            go2.transform.Find("ing2").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t2);
            go2.transform.Find("ing3").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t3);
            // The result icon is set only when the level gate passes, so recipes discovered too
            // early list their ingredients with no result.
            if (mixAvailable(t1, t2, t3, ApothecaryScript.Level))
            {
              go2.transform.Find("result").transform.GetComponent<Image>().sprite = ItemScript.Sprite(ApothecaryUpgradeScript.mixResult(t1, t2, t3));
            }
          }
        }
      }
    }
    else
    {
      for (int i = 0; i < Constants.MAX_RECIPES; ++i)
      {
        if (ApothecaryScript.knownRecipes2 != null)
        {
          if (ApothecaryScript.knownRecipes2[i])
          {
            found = true;
            GameObject go2 = (GameObject)Instantiate(Resources.Load("PotionRecipeItem"));
            go2.transform.SetParent(go.transform.Find("RecipeList").transform.Find("Grid").transform, false);
            int t1 = i / 16 + 5;
            int t2 = (i % 16) / 4 + 5;
            int t3 = (i % 16) % 4 + 5;
            go2.transform.Find("ing1").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t1);
            go2.transform.Find("ing2").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t2);
            go2.transform.Find("ing3").transform.GetComponent<Image>().sprite = PlantScript.plantimage(t3);
            if (mixAvailable(t1, t2, t3, ApothecaryScript.Level2))
            {
              go2.transform.Find("result").transform.GetComponent<Image>().sprite = ItemScript.Sprite(ApothecaryUpgradeScript.mixResult(t1, t2, t3));
            }
          }
        }
      }
    }

    // The placeholder text stays visible when no recipe in the active table is known.
    if (found)
    {
      go.transform.Find("noPotionsText").gameObject.SetActive(false);
    }
    // The sound plays whether or not any recipe was found.
    SoundEffects.PlayOpenThing();
  }

    /// <summary>
    /// Delegates the upgrade to ApothecaryScript for the active apothecary and closes the popup
    /// only when that call returns true; otherwise the popup stays open. The &amp;&amp;
    /// short-circuit means ApothecaryScript.ClickUpgradeButton is called only for the matching
    /// index.
    /// </summary>
    public void ClickUpgradeButton()
    {
        if (apothecaryIndex == 1 && ApothecaryScript.ClickUpgradeButton(1))
        {
            ApothecaryScript.PopupOpen = false;
            Destroy(gameObject);
        }
        else if (apothecaryIndex == 2 && ApothecaryScript.ClickUpgradeButton(2))
        {
            ApothecaryScript.PopupOpen = false;
            Destroy(gameObject);
        }
    }

    public void ClickHelp()
    {
        // The same help text is shown for both apothecaries.
        MessageScript.ShowOKMessage("Make potions!  Different combinations of ingredients will yeild different results.  \"Mix & Queue\" will continuously build potions.  Upgrade to unlock higher tiered / types of potions.");
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the flag reset below still runs. This
    /// method and ClickUpgradeButton both clear PopupOpen whenever they destroy the popup.
    /// </summary>
    public void ClickClose()
    {
        Destroy(gameObject);
        ApothecaryScript.PopupOpen = false;
    }

}
