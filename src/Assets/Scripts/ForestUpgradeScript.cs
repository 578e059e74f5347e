/*
 * Relays the forest popup's buttons to the ForestScript given through SetForestScript, which
 * ClickLevelPanel calls right after creating the popup. The upgrade button then also calls its
 * DestroyMe handler.
 */
using UnityEngine;

public class ForestUpgradeScript : MonoBehaviour
{
	public ForestScript forestScript;
	
	public void SetForestScript(ForestScript fs)
	{
		forestScript = fs;
	}

    public void ClickActivate(int index)
    {
        forestScript.ClickActivate(index);
    }

    public void ClickUpgrade()
    {
        forestScript.ClickUpgrade();
        transform.GetComponent<DestroyMe>().FinishMinePanel();
    }

    public void ClickHelp()
    {
        forestScript.ClickHelp();
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
