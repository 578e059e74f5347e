/*
 * Handles clicks on the blacksmith upgrade panel: the upgrade button defers to BlacksmithScript
 * and removes this panel when that call returns true, and the help button shows an explanatory
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithUpgradeScript : MonoBehaviour {

	public BlacksmithUpgradeScript()
	{
	}

    public void ClickUpgradeButton()
    {
        if (BlacksmithScript.ClickUpgradeButton())
        {
            Destroy(gameObject);
        }
    }

    public void ClickHelp()
    {
        MessageScript.ShowOKMessage("The Blacksmith will upgrade your weapons and armour for gold.  Increase the Blacksmith's level to improve equipment at higher levels.", -1);
    }
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
