/*
 * Relays mine panel button clicks to the assigned MineScript, so mineScript must be set through
 * SetMineScript or the inspector before any click.
 */
using UnityEngine;
using UnityEngine.UI;


public class MineUpgradeScript : MonoBehaviour
{
	public MineScript mineScript;

	public void SetMineScript(MineScript ms)
	{
		mineScript = ms;
	}

    public void ClickActivate(int index)
    {
    	mineScript.ClickActivate(index);
    }

    public void ClickUpgrade()
    {
    	mineScript.ClickUpgrade();
    	// Runs after the upgrade call, on the DestroyMe component of this same object.
    	gameObject.transform.GetComponent<DestroyMe>().FinishMinePanel();
    }

    public void ClickHelp()
    {
    	mineScript.ClickHelp();
    }

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
