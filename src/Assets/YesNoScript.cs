/*
 * Drives a yes/no dialog prefab parented to MainGameCanvas. Each static factory first destroys
 * every active dialog whose name contains YesNo, then instantiates a fresh one and fills its
 * message. The construction factory also stores the building key, build time and cost on the
 * instance. ClickYes checks the gold, asks PlayerData to register the construction, and deducts
 * the cost only if that succeeds. It then flags the matching building script, hides or removes its
 * button, and saves. ClickNo only records the choice before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoScript : MonoBehaviour
{

    /// <summary>
    /// These codes are stored in choice; EMPTY means no button has been pressed yet.
    /// </summary>
    static public int YES = 1;
    static public int NO = 2;
    static public int EMPTY = 3;

    public int choice = EMPTY;

    /// <summary>
    /// This stays empty for plain GetYesNo dialogs; a non-empty key marks a construction dialog and
    /// selects the switch case in ClickYes.
    /// </summary>
    public string buildingname = string.Empty;
    public float buildtime;
    /// <summary>
    /// The cost defaults to zero, so a construction dialog built without a cost would pass the gold
    /// check.
    /// </summary>
    public IdleNumber cost = new IdleNumber(0);


    // Use this for initialization
    void Start()
    {

    }

    public void ClickYes()
    {
        choice = YES;

        Debug.Log(buildingname.ToString());

        // With no building key, Yes only records the choice, and the dialog is not destroyed here.
        if (buildingname != string.Empty)
        {
            // Example: with 500 gold and a cost of 300 this passes; with 200 it shows the message
            // below and closes the dialog without starting anything.
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(cost))
            {

                // Gold is deducted only after PlayerData accepts the construction, so a refused
                // request costs nothing and skips the building updates and the save.
                if (PlayerData.AddConstruction(buildingname, buildtime))
                {
                    PlayerData.GoldPieces.SubtractNumber(cost);

                    // Keys are matched exactly and are case-sensitive, so "tavern" and "Tavern 2"
                    // differ in case. An unmatched key still pays and saves but changes no
                    // building state.
                    switch(buildingname)
                    {
                        case ("tavern"):
                            TavernUpgradeScript.UnderConstruction = true;
                            TavernUpgradeScript.rewardReceived = false;
                            TavernScript.StopAnimation();
                            break;
                        // GameObject.Find returns only active objects, so the check covers a
                        // button that is already hidden or absent.
                        case ("Tavern 2"):
                            TavernScript.Tavern2UnderConstruction = true;
                            if (GameObject.Find("buttonBuildTavern2") != null)
                            {
                                GameObject.Find("buttonBuildTavern2").gameObject.SetActive(false);
                            }
                            TavernUpgradeScript.rewardReceived = false;
                            break;
                        case ("apothecary"):
                            ApothecaryScript.UnderConstruction = true;
                            // The local a is declared in this case and reused by the later cases
                            // that share the switch scope.
                            GameObject a = GameObject.Find("apothecaryImage").gameObject;

                            if (a.transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(a.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("apothecary2"):
                            ApothecaryScript.UnderConstruction2 = true;
                            a = GameObject.Find("apothecaryImage2").gameObject;

                            if (a.transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(a.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("blacksmith"):
                            BlacksmithScript.UnderConstruction = true;
                            a = GameObject.Find("blacksmithImage").gameObject;

                            if (a.transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(a.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("builders"):
                            BuildersScript.UnderConstruction = true;
                            break;
                        case ("forest"):
                            ForestScript.UnderConstruction = true;
                            // Forest, mines and temple each set the flag, then call ReturnHero,
                            // then SetBuilding, in that order.
                            ForestScript.ReturnHero();
                            ForestScript.SetBuilding();

                            if (GameObject.Find("forestImage").transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(GameObject.Find("forestImage").transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("mines"):
                            MineScript.UnderConstruction = true;
                            MineScript.ReturnHero();
                            MineScript.SetBuilding();
                            if (GameObject.Find("mineImage").transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(GameObject.Find("mineImage").transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("temple"):
                            TempleScript.UnderConstruction = true;
                            TempleScript.ReturnHero();
                            TempleScript.SetBuilding();
                            if (GameObject.Find("templeImage").transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(GameObject.Find("templeImage").transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        // Dojo has no ReturnHero call, and its button sits under trainingGrounds
                        // rather than an image object.
                        case ("Dojo"):
                            DojoScript.UnderConstruction = true;
                            DojoScript.SetBuilding();
                            if (GameObject.Find("trainingGrounds").transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(GameObject.Find("trainingGrounds").transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("marketplace"):
                            MarketScript.UnderConstruction = true;
                            a = GameObject.Find("marketplaceImage").gameObject;

                            if (a.transform.Find("buttonUpgrade") != null)
                            {
                                Destroy(a.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        
                        // Bedroom cases deactivate the add-room button instead of destroying it,
                        // and set the panel's alpha to 0. The braces give each case its own scope,
                        // so z can be declared again.
                        case ("guildHallBedroom3"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom3").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);                        
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color( 1, 1, 1, 0);
                            }
                            break;
                        case ("guildHallBedroom4"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom4").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }
                            break;
                        case ("guildHallBedroom5"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom5").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }
                            break;
                        case ("guildHallBedroom6"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom6").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }
                            break;
                        case ("guildHallBedroom7"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom7").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }
                            break;
                        case ("guildHallBedroom8"):
                            {
                                GameObject z = GameObject.Find("guildHallBedroom8").gameObject;
                                z.transform.Find("buttonAddRoom").gameObject.SetActive(false);
                                z.transform.Find("bedroomPanel").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                            }
                            break;
                        // Town-two bedroom keys map to town2Guildhall1 and town2Guildhall2, and
                        // their upgrade button is destroyed directly.
                        case ("town2GuildHallBedroom1"):
                            {
                                GameObject z = GameObject.Find("town2Guildhall1").gameObject;

                                Destroy(z.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                        case ("town2GuildHallBedroom2"):
                            {
                                GameObject z = GameObject.Find("town2Guildhall2").gameObject;

                                Destroy(z.transform.Find("buttonUpgrade").gameObject);
                            }
                            break;
                    }

                    // Saving happens only on the success path, after the gold deduction and the
                    // building flags are set.
                    PlayerData.SaveData();
                }

            }
            else
            {
                MessageScript.ShowMessage("You need to earn some more gold, first!", 1.5f);
            }

            // This is reached on success, when there is not enough gold, and when AddConstruction
            // refuses.
            Destroy(gameObject);
        }
    }

    public void ClickNo()
    {
        choice = NO;
        // No state changes besides choice; the dialog closes whether or not it carried a building
        // key.
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    static void CloseAllYesNo()
    {
        // GetComponentsInChildren without includeInactive skips inactive objects and includes the
        // canvas itself. Any active object whose name contains YesNo is destroyed, including
        // clones of the YesNoDialog prefab.
        foreach (Transform element in GameObject.Find("MainGameCanvas").transform.GetComponentsInChildren<Transform>())
        {
            if (element.name.Contains("YesNo"))
            {
                Destroy(element.gameObject);
            }
        }
    }

    static public GameObject GetConstructionYesNo(string building, string friendlyBuilding, IdleNumber cst, float btime)
    {
        // Closing earlier dialogs first keeps one live dialog; Destroy is deferred, so the old one
        // vanishes at the end of the frame.
        CloseAllYesNo();

        GameObject obj = (GameObject)Instantiate(Resources.Load("YesNoDialog"));

        Text message = obj.transform.Find("messageText").transform.GetComponent(typeof(Text)) as Text;
        // Example: a friendlyBuilding of "Tavern" yields "Start Tavern construction for X Gold?",
        // with X formatted by StringVersionC.
        message.text = "Start " + friendlyBuilding + " construction for " + cst.StringVersionC() + " Gold?";

        // These fields are what ClickYes later reads; building must be one of the switch keys for
        // any building to react.
        obj.transform.GetComponent<YesNoScript>().buildingname = building;
        obj.transform.GetComponent<YesNoScript>().buildtime = btime;
        obj.transform.GetComponent<YesNoScript>().cost = cst;

        // Passing false keeps the prefab's own layout values instead of preserving its world
        // position under the canvas.
        obj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

        return obj;
    }

    /// <summary>
    /// For a plain confirmation, buildingname stays empty, so ClickYes only sets choice.
    /// </summary>
    static public GameObject GetYesNo(string text)
    {
        CloseAllYesNo();

        GameObject obj = (GameObject)Instantiate(Resources.Load("YesNoDialog"));

        Text message = obj.transform.Find("messageText").transform.GetComponent(typeof(Text)) as Text;
        message.text = text;

        obj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

        return obj;
    }



}
