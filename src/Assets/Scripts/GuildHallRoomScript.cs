using UnityEngine;
using UnityEngine.UI;

public class GuildHallRoomScript : MonoBehaviour {

    public GuildHallRoomScript() {
    }

    public void AddRoom(int roomNumber) {
        //check to see that we can build the next one, and that we can afford it
        if (roomNumber == GuildHallScript.heroMax + 1) {
            //have a hero?
            if (GuildHallScript.HeroCount() > 0) {
                if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(GuildHallScript.roomGoldCost(roomNumber))) {
                    //build construction site
                    YesNoScript.GetConstructionYesNo("guildHallBedroom" + roomNumber, "Guildhall", GuildHallScript.roomGoldCost(roomNumber), GuildHallScript.roomBuildTime(roomNumber));
                } else {
                    MessageScript.ShowMessage("You do not have enough gold!", 1);
                }
            } else {
                MessageScript.ShowMessage("First, you should hire a hero!\nCheck out the local tavern.", 2.5f);
            }
        }
    }

    public void AddTown2Room(int number) {
        if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(GuildHallScript.town2RoomGoldCost(number))) {
            YesNoScript.GetConstructionYesNo("town2GuildHallBedroom" + number, "Guildhall", GuildHallScript.town2RoomGoldCost(number), GuildHallScript.town2RoomBuildTime(number));
        } else {
            MessageScript.ShowMessage("You do not have enough gold!", 1);
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
