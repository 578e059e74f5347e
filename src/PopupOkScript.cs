/*
 * Closes a popup's OK button and drives the step-by-step tutorial. On a tutorial popup, OK raises
 * the shared PlayerData.tutorialID and shows the next step's message at once, so steps chain until
 * the auto limit. TutorialText builds each step's message and also shows or removes the guide
 * arrow. On the gem popup, OK grants gems instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PopupOkScript : MonoBehaviour {

    public static bool PopupOpen = false;

    /// <summary>
    /// Sits at -50, outside the tutorial id range, so the gem branch and the tutorial branch can
    /// never both match.
    /// </summary>
    public static int GemPopupID = -50;
    public static int lastTutorialID = 10;

    static GameObject pointerArrow;

    public int id = -1;

	/// <summary>
	/// Auto-advancing stops here. OK at step 5 moves to step 6 and shows it, but OK at step 6 does
	/// not advance.
	/// </summary>
	int lastAutoID = 6; // until the player gets a gem!

    public void OkClick()
    {

        SoundEffects.PlayOpenThing();

        // The arrow is cleared on every OK click, whatever kind of popup is being closed.
        if (pointerArrow != null)
        {
            Destroy(pointerArrow);
            pointerArrow = null;
        }

        // Only tutorial popups with ids 0 to 9 take part. OK on step 10, the last, just closes it.
        if (id > -1 && id < lastTutorialID)
        {
            if (PlayerData.tutorialID < lastAutoID)// only automatically increment tutorials up to a gem
            {

                // The id is raised before the text is built, so the new message and camera move
                // belong to the next step. For example, moving from 1 to 2 pans to the Guildhall.
                PlayerData.tutorialID++;

                MessageScript.ShowOKMessage(TutorialText(PlayerData.tutorialID), PlayerData.tutorialID);

                if (PlayerData.tutorialID == 1 || PlayerData.tutorialID == 0)
                {
                } else if (PlayerData.tutorialID == 2)
                {

                    UIFunctions.MoveToBuilding("Guildhall");
                }
                else if (PlayerData.tutorialID == 3)
                {

					UIFunctions.MoveToBuilding("Workers");
                } else if (PlayerData.tutorialID == 5)
                {
                  
                    UIFunctions.MoveToBuilding("Tavern");
                }
            }
        }
        else if (id == GemPopupID)
        {

            PlayerData.Gems.AddNumber(5);
        }

        // The flag is cleared before the object is destroyed, so another popup can open.
        PopupOpen = false;
        Destroy(this.gameObject);

	}

	/// <summary>
	/// Returns an empty string for ids outside 5 to 10. Calling it also changes the arrow as a side
	/// effect.
	/// </summary>
	public static string TutorialText(int _id)
	{
        string str = string.Empty;

        if (_id == 5)
        {
            str += "Welcome to Idle Combat: Pixels!\n\n"; 
            str += "Let's start by selecting and hiring a new Hero.";

            UIFunctions.ShowTutorialArrow(GameObject.Find("Town").transform.Find("SkyBackground").transform.Find("tavernImage").transform.Find("tavernLevelPanel").transform, new Vector2(-251, -200));

            
        }
        else if (_id == 6)
        {
            str += "Pick and Hire your first hero by clicking on their portrait from the Tavern, then pressing the Hire button.";
        }
        else if (_id == 7)
        {
            str += "Nice choice!  Next, select a Quest from the Tavern for your new Hero.";
            UIFunctions.ShowTutorialArrow(GameObject.Find("Town").transform.Find("SkyBackground").transform.Find("tavernImage").transform.Find("questRefresh").transform, new Vector2(-251, -200));
        }
        else if (_id == 8)
        {
            UIFunctions.DestroyArrow();
            str += "Great! \nTip: It's best to use Heroes with stats as high or higher than the ones on the quest.\n\n Now tap Accept!";
        } else if (_id == 9)
        {
 

            UIFunctions.ShowTutorialArrow(GameObject.Find("QuestListParent").transform, new Vector2(-350, -200));
            str += "Well done.  You'll notice your shiny new Quest sitting in the display panel at the bottom.\n\nClick on the Quest's add button on the left to select and send your Hero.";
        }
        else if (_id == 10)
        {
            UIFunctions.DestroyArrow();
            str += "Now you have it!  Your Hero will quest on their own, but you can also tap the Quest to help them along.\n\nKeep building and questing, and good luck in Idle Combat!";
        }
        return str;
	}

	/// <summary>
	/// Unlike OkClick, this advances past lastAutoID, up to lastTutorialID.
	/// </summary>
	public static void ShowTutorial()
	{
		if (PlayerData.tutorialID < lastTutorialID)
		{
			PlayerData.tutorialID++;
			
			MessageScript.ShowOKMessage(TutorialText(PlayerData.tutorialID), PlayerData.tutorialID);
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
