using UnityEngine;
using UnityEngine.UI;

public class ArenaQuestScript : MonoBehaviour {

    public int rank = 0;

    public GameObject prefab;

    public ArenaQuestScript() {
    }

    public void ClickChallenge() {
        if (ArenaScript.timeSinceChallenge >= ArenaScript.timePerChallenge) {
            // Make sure we don't have an exising arena quest active
            foreach(GameObject quest in QuestScript.QuestList) {
                if (quest.transform.GetComponent<QuestScript>().arenaQuest) {
                    MessageScript.ShowMessage("You've already undertaken an arena challenge!", 1.5f);
                    return;
                }
            }

            // Check to see if we have enough prestige in this next rank
            if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(ArenaScript.prestigeRequirement(rank))) {
                MessageScript.ShowMessage("Your Guild must acquire more Prestige!", 1.5f);
                return;
            }

            // add arena quest
            if(PlayerData.AddQuest(ArenaScript.BuildQuest(rank))) {
                PlayerData.ShowBigText("Arena Challenge Entered!");
            } else {
                MessageScript.ShowMessage("No quest slots are available!", 1.2f);
            }

            Destroy(prefab);
        } else {
            gameObject.transform.GetComponent<GemScript>().ClickObjectButton("arena");
            Destroy(prefab);
        }
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
