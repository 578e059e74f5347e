/*
 * Controls the builders' hut, whose level is PlayerData.builderLevel. Its popup shows the cost and
 * time of the next level and passes the purchase to the shared construction confirmation dialog.
 * FinishBuilding is the completion step: it raises the level and refreshes the sign. The popup
 * stops offering the upgrade once the level reaches maxLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildersScript : MonoBehaviour {

	public static bool PopupOpen = false;
	public static bool UnderConstruction = false;

	public static GameObject UpgradePrefab;

	public BuildersScript()
	{
	
	}

    /// <summary>
    /// Level at which the popup stops offering upgrades.
    /// </summary>
    private static int maxLevel = 4;

	/// <summary>
	/// Runs from the popup's upgrade button. There is no gold check here; the confirmation dialog
	/// receives the cost and time. After asking, it destroys the GameObject this component is on.
	/// </summary>
	public void ClickUpgradeButton()
	{
			IdleNumber cost = goldCost(PlayerData.builderLevel);
			float secondsCost = buildTime(PlayerData.builderLevel);
            if (PlayerData.TESTING) { secondsCost = 30f; }
            YesNoScript.GetConstructionYesNo("builders", "Builders", cost, secondsCost);
            PopupOpen = false;
			Destroy(gameObject);
	}

	public static void FinishBuilding()
    {
		PlayerData.builderLevel++;
		UnderConstruction = false;
        SetSign();
	}

    public static void SetSign()
    {
        GameObject.Find("buildersImage").transform.Find("levelPanel").transform.Find("buildersLevelButton").transform.Find("Text").transform.GetComponent<Text>().text = PlayerData.builderLevel.ToString();
    }

	/// <summary>
	/// Opens the level popup while no construction runs. At maxLevel or above, it blanks the costs,
	/// marks the count as max and hides the upgrade button.
	/// </summary>
	public void ClickLevelButton()
	{
		if (UnderConstruction == false)
		{

			UpgradePrefab = (GameObject)Instantiate(Resources.Load("BuildersUpgradePrefab"));
			UpgradePrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

			UpgradePrefab.transform.Find("textBuilderCount").transform.GetComponent<Text>().text = "Builders: " + PlayerData.builderLevel;
			UpgradePrefab.transform.Find("textBuilderLevel").transform.GetComponent<Text>().text = "Builders, Level " + PlayerData.builderLevel;
            UpgradePrefab.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Gold Cost: " + goldCost(PlayerData.builderLevel).StringVersionC();
            UpgradePrefab.transform.Find("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(PlayerData.builderLevel));

            if (PlayerData.builderLevel >= maxLevel)
            {
                UpgradePrefab.transform.Find("textGoldCost").transform.GetComponent<Text>().text = string.Empty;
                UpgradePrefab.transform.Find("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
                UpgradePrefab.transform.Find("textBuilderCount").transform.GetComponent<Text>().text = "Builders: " + maxLevel + " (Max)";
                UpgradePrefab.transform.Find("Text (3)").transform.GetComponent<Text>().text = "Max Level Achieved";
                UpgradePrefab.transform.Find("upgradeButton").gameObject.SetActive(false);
            }

            PopupOpen = true;

            SoundEffects.PlayOpenThing();
		}
	}

	/// <summary>
	/// Cost is 10000 * L^5: level 1 costs 10000, level 2 costs 320000, and level 0 costs nothing.
	/// </summary>
	private IdleNumber goldCost(int fromlevel)
	{
        IdleNumber cost = new IdleNumber(0);
        cost.AddNumber(fromlevel);
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(500));
        cost.MultiplyBy(new IdleNumber(20));
        return cost;
	}

    public void ClickHelp()
    {
        MessageScript.ShowOKMessage("Upgrade the Builders' Hut to increase the number of construction projects that can be undertaken at one time.", -1);
    }

    /// <summary>
    /// Every level takes 600 seconds, whatever the level argument.
    /// </summary>
    private float buildTime(int level)
	{
        return 600f;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
