/*
 * Tracks which hero occupies each of ten bedroom slots using static fields that every method reads
 * and writes, so the state belongs to the class rather than to any scene instance. Rooms 1 and 2
 * are open from the start, rooms 3 to 8 open one at a time as heroMax rises after paid
 * construction, and rooms 9 and 10 depend on two built flags for a second town. Placing a hero
 * reparents it under the room's UI panel, records the room on the hero, and refreshes the "count /
 * capacity" label. addRoom starts construction, finishAddRoom and finishAddTown2Room complete it
 * and raise capacity, and setBuilding replays completion for every room that heroMax and the flags
 * mark as built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildHallScript : MonoBehaviour {

	/// <summary>
	/// Highest open bedroom number in the main hall. It starts at 2 because rooms 1 and 2 need no
	/// construction, and finishAddRoom sets it to the room just finished.
	/// </summary>
	public static int heroMax=2;
	/// <summary>
	/// Capacity shown to the player: heroMax plus one for each built second-town room, recomputed
	/// only by setHeroMax. For example, heroMax 5 with both flags true gives 7.
	/// </summary>
	public static int actualHeroMax=2;
	/// <summary>
	/// Each bedroomNHero field holds the hero in room N, or null when that room is empty. Numbers 9
	/// and 10 are the second-town rooms.
	/// </summary>
	public static HeroObject bedroom1Hero;
	public static HeroObject bedroom2Hero;
	public static HeroObject bedroom3Hero;
	public static HeroObject bedroom4Hero;
	public static HeroObject bedroom5Hero;
	public static HeroObject bedroom6Hero;
	public static HeroObject bedroom7Hero;
	public static HeroObject bedroom8Hero;
	public static HeroObject bedroom9Hero;
	public static HeroObject bedroom10Hero;
	/// <summary>
	/// Set by finishAddTown2Room for second-town rooms 1 and 2. These flags gate slots 9 and 10 in
	/// AddHero, RoomAvailable and setHeroMax.
	/// </summary>
	public static bool T2GH1Built;
	public static bool T2GH2Built;

	/// <summary>
	/// Collects the non-null heroes in room order 1 to 10 and skips empty rooms, so the list length
	/// always equals HeroCount().
	/// </summary>
	public static List<HeroObject> HeroList(){
		List<HeroObject> list=new List<HeroObject>();
		if (bedroom1Hero!=null){
			list.Add(bedroom1Hero);}
		if (bedroom2Hero!=null){
			list.Add(bedroom2Hero);}
		if (bedroom3Hero!=null){
			list.Add(bedroom3Hero);}
		if (bedroom4Hero!=null){
			list.Add(bedroom4Hero);}
		if (bedroom5Hero!=null){
			list.Add(bedroom5Hero);}
		if (bedroom6Hero!=null){
			list.Add(bedroom6Hero);}
		if (bedroom7Hero!=null){
			list.Add(bedroom7Hero);}
		if (bedroom8Hero!=null){
			list.Add(bedroom8Hero);}
		if (bedroom9Hero!=null){
			list.Add(bedroom9Hero);}
		if (bedroom10Hero!=null){
			list.Add(bedroom10Hero);}
		return list;
	}

	/// <summary>
	/// Counts occupied rooms with the same tally that setRoomCount uses for its label.
	/// </summary>
	public static int HeroCount(){
		int count=0;
		if (bedroom1Hero!=null){
			count++;
		}
		if (bedroom2Hero!=null){
			count++;
		}
		if (bedroom3Hero!=null){
			count++;
		}
		if (bedroom4Hero!=null){
			count++;
		}
		if (bedroom5Hero!=null){
			count++;
		}
		if (bedroom6Hero!=null){
			count++;
		}
		if (bedroom7Hero!=null){
			count++;
		}
		if (bedroom8Hero!=null){
			count++;
		}
		if (bedroom9Hero!=null){
			count++;
		}
		if (bedroom10Hero!=null){
			count++;
		}
		return count;
	}

	/// <summary>
	/// Places a hero in a named room without checking whether it is occupied, so the previous hero
	/// in that field is overwritten. loc is assigned directly instead of going through setLocation.
	/// Rooms 9 and 10 are accepted whatever the built flags say, while rooms 3 to 8 are accepted
	/// only up to heroMax.
	/// </summary>
	public static void AddHero(HeroObject hero, int roomNumber, string loc){
		if (roomNumber==1){

			// Rooms 1 and 2 use panels named bedroomPanel1 and bedroomPanel2 found at scene level.
			// The other rooms find a child called "bedroomPanel" under their own room object.
			hero.transform.SetParent(GameObject.Find("bedroomPanel1").transform,false);
			hero.location=loc;
			hero.bedroomNumber=1;
			hero.bedroomPanel=GameObject.Find("bedroomPanel1").gameObject;
			// buttonText is the Text under the first Button found beneath the panel.
			hero.buttonText=GameObject.Find("bedroomPanel1").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom1Hero=hero;
			hero.AddSkillButton();
			setRoomCount();
		}
		else if (roomNumber==2){
			hero.transform.SetParent(GameObject.Find("bedroomPanel2").transform,false);
			hero.location=loc;
			hero.bedroomNumber=2;
			hero.bedroomPanel=GameObject.Find("bedroomPanel2").gameObject;
			hero.buttonText=GameObject.Find("bedroomPanel2").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom2Hero=hero;
			hero.AddSkillButton();
			setRoomCount();
		}
		else if (roomNumber==9){
			hero.bedroomPanel=GameObject.Find("town2Guildhall1").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.location=loc;
			hero.bedroomNumber=9;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom9Hero=hero;
			hero.AddSkillButton();
			setRoomCount();
		}
		else if (roomNumber==10){
			hero.bedroomPanel=GameObject.Find("town2Guildhall2").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.location=loc;
			hero.bedroomNumber=10;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom10Hero=hero;
			hero.AddSkillButton();
			setRoomCount();
		}
		else if (roomNumber<=heroMax){
			hero.location=loc;
			hero.bedroomNumber=roomNumber;
			// The room object name is built from the number, so room 4 looks up
			// "guildHallBedroom4".
			hero.bedroomPanel=GameObject.Find("guildHallBedroom"+roomNumber).transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			hero.AddSkillButton();
			// The UI steps above are shared by rooms 3 to 8, and only the field that stores the
			// hero differs.
			if (roomNumber==3){
				bedroom3Hero=hero;
			}
			else if (roomNumber==4){
				bedroom4Hero=hero;
			}
			else if (roomNumber==5){
				bedroom5Hero=hero;
			}
			else if (roomNumber==6){
				bedroom6Hero=hero;
			}
			else if (roomNumber==7){
				bedroom7Hero=hero;
			}
			else if (roomNumber==8){
				bedroom8Hero=hero;
			}
			setRoomCount();
		}
	}

	//Add the hero to the first open room
	public static bool AddHero(HeroObject hero){
		// Checks rooms in order 1 to 10 and fills the lowest empty room that is open: rooms 3 to 8
		// need heroMax to reach them, and rooms 9 and 10 need their flags. It returns false and
		// leaves the hero unchanged when every open room is taken. Unlike the other overload, it
		// sets the location through setLocation as "Guildhall N" and copies the panel's scale onto
		// the hero.
		if (bedroom1Hero==null){
			hero.transform.SetParent(GameObject.Find("bedroomPanel1").transform,false);
			hero.setLocation("Guildhall 1");
			hero.bedroomNumber=1;
			hero.bedroomPanel=GameObject.Find("bedroomPanel1").gameObject;
			hero.buttonText=GameObject.Find("bedroomPanel1").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom1Hero=hero;
			// Copies the panel's local scale onto the hero after reparenting it with
			// worldPositionStays false.
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom2Hero==null){
			hero.transform.SetParent(GameObject.Find("bedroomPanel2").transform,false);
			hero.setLocation("Guildhall 2");
			hero.bedroomNumber=2;
			hero.bedroomPanel=GameObject.Find("bedroomPanel2").gameObject;
			hero.buttonText=GameObject.Find("bedroomPanel2").gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom2Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom3Hero==null&&heroMax>=3){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom3").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 3");
			hero.bedroomNumber=3;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom3Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom4Hero==null&&heroMax>=4){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom4").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 4");
			hero.bedroomNumber=4;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom4Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom5Hero==null&&heroMax>=5){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom5").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 5");
			hero.bedroomNumber=5;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom5Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom6Hero==null&&heroMax>=6){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom6").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 6");
			hero.bedroomNumber=6;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom6Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom7Hero==null&&heroMax>=7){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom7").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 7");
			hero.bedroomNumber=7;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom7Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom8Hero==null&&heroMax>=8){
			hero.bedroomPanel=GameObject.Find("guildHallBedroom8").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 8");
			hero.bedroomNumber=8;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom8Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom9Hero==null&&T2GH1Built){
			hero.bedroomPanel=GameObject.Find("town2Guildhall1").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 9");
			hero.bedroomNumber=9;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom9Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		else if (bedroom10Hero==null&&T2GH2Built){
			hero.bedroomPanel=GameObject.Find("town2Guildhall2").transform.Find("bedroomPanel").gameObject;
			hero.transform.SetParent(hero.bedroomPanel.transform,false);
			hero.setLocation("Guildhall 10");
			hero.bedroomNumber=10;
			hero.buttonText=hero.bedroomPanel.gameObject.transform.GetComponentInChildren<Button>().gameObject.transform
				.GetComponentInChildren<Text>();
			bedroom10Hero=hero;
			hero.transform.localScale=hero.bedroomPanel.transform.localScale;
			hero.AddSkillButton();
			setRoomCount();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Build time in seconds for second-town rooms. Room 1 takes 24*3600 = 86400 s, and any other
	/// number takes 259200 s.
	/// </summary>
	public static float town2RoomBuildTime(int roomNumber){
		switch (roomNumber)
		{
		case 1:
			return 24f*3600f;
		default:
			return 24f*3f*3600f;
		}
	}

	/// <summary>
	/// Build time in seconds for main-hall rooms, ranging from 60 s for room 3 to 604800 s for room
	/// 8. Any other number, including 1 and 2, falls through to 30 s.
	/// </summary>
	public static float roomBuildTime(int roomNumber){
		switch (roomNumber)
		{
		case 3:
			return 1f*60f;
		case 4:
			return 4f*3600f;
		case 5:
			return 8f*3600f;
		case 6:
			return 24f*3600f;
		case 7:
			return 24f*3f*3600f;
		case 8:
			return 24f*7f*3600f;
		default:
			return 30f;
		}
	}

	/// <summary>
	/// Gold cost for second-town rooms. Room 1 costs 1000000000, and every other number costs that
	/// amount multiplied by 100.
	/// </summary>
	public static IdleNumber town2RoomGoldCost(int roomNumber){
		switch (roomNumber)
		{
		case 1:
			return new IdleNumber(1000000000);
		default:
			IdleNumber returnNum=new IdleNumber(1000000000);
			returnNum.MultiplyBy(100f);
			return returnNum;
		}
	}

	/// <summary>
	/// Rooms 3 and 4 pass a plain int, while rooms 5 to 8 set threeDigitValues directly. Numbers
	/// outside 3 to 8 cost 0.
	/// </summary>
	public static IdleNumber roomGoldCost(int roomNumber){
		switch (roomNumber)
		{
		case 3:
			return new IdleNumber(200);
		case 4:
			return new IdleNumber(5000);
		case 5:
			return new IdleNumber(0){threeDigitValues=new List<int>(){0,100}};
		case 6:
			return new IdleNumber(0){threeDigitValues=new List<int>(){0,0,1}};
		case 7:
			return new IdleNumber(0){threeDigitValues=new List<int>(){0,0,100}};
		case 8:
			return new IdleNumber(0){threeDigitValues=new List<int>(){0,0,0,10}};
		default:
			return new IdleNumber(0);
		}

	}

	/// <summary>
	/// Acts only for the next room in sequence, roomNumber == heroMax+1. With heroMax 4 only room 5
	/// proceeds, and any other number does nothing and shows no message. heroMax is not changed
	/// here; finishAddRoom raises it.
	/// </summary>
	public void addRoom(int roomNumber){
		if (roomNumber==heroMax+1){
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(roomGoldCost(roomNumber))){
				// Gold is deducted only if PlayerData.AddConstruction accepts the job. If it
				// returns false, the button stays visible and no gold is taken.
				if (PlayerData.AddConstruction("guildHallBedroom"+roomNumber,roomBuildTime(roomNumber))){
					string roomString="guildHallBedroom"+roomNumber;
					GameObject room=GameObject.Find(roomString).gameObject;
					room.transform.Find("buttonAddRoom").gameObject.SetActive(false);
					room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color=new Color(1f,1f,1f,0f);
					PlayerData.GoldPieces.SubtractNumber(roomGoldCost(roomNumber));
				}
			}
			else{
				MessageScript.ShowMessage("You do not have enough gold!",1f);
			}
		}
	}

	/// <summary>
	/// Marks a main-hall room as built. It hides the add button if present, makes the panel
	/// transparent, makes the room image opaque, and raises heroMax to this room.
	/// </summary>
	public static void finishAddRoom(int roomNumber){
		string roomString="guildHallBedroom"+roomNumber;
		string nextString="guildHallBedroom"+(roomNumber+1);
		GameObject room=GameObject.Find("guildHallImage").transform.Find(roomString).gameObject;
		if (room.transform.Find("buttonAddRoom")!=null){
			room.transform.Find("buttonAddRoom").gameObject.SetActive(false);
		}
		room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color=new Color(1f,1f,1f,0f);
		room.transform.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
		// setHeroMax must run after heroMax is assigned so that actualHeroMax includes the new
		// room before setRoomCount writes the label.
		heroMax=roomNumber;
		setHeroMax();
		setRoomCount();
		// Shows the add button on the next room, so rooms unlock one at a time; finishing room 8
		// shows nothing. Rooms are reached through Transform.Find under "guildHallImage", which
		// also finds inactive children, unlike GameObject.Find.
		if (roomNumber<8){
			GameObject nextRoom=GameObject.Find("guildHallImage").transform.Find(nextString).gameObject;
			nextRoom.transform.Find("buttonAddRoom").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Recomputes capacity from heroMax and the built second-town rooms. For example, heroMax 3
	/// with only T2GH1Built set gives 4.
	/// </summary>
	public static void setHeroMax(){
		actualHeroMax=heroMax;
		if (T2GH1Built){
			actualHeroMax++;
		}
		if (T2GH2Built){
			actualHeroMax++;
		}
	}

	/// <summary>
	/// Completes a second-town room. It destroys the upgrade button if present and applies the same
	/// image changes as main-hall rooms. Only 1 and 2 set a flag, but any number still refreshes
	/// capacity and the label.
	/// </summary>
	public static void finishAddTown2Room(int roomNumber){
		string roomString="town2Guildhall"+roomNumber;
		GameObject room=GameObject.Find(roomString).gameObject;
		if (room.transform.Find("buttonUpgrade")!=null){
			Object.Destroy(room.transform.Find("buttonUpgrade").gameObject);
		}
		room.transform.Find("bedroomPanel").transform.GetComponent<Image>().color=new Color(1f,1f,1f,0f);
		room.transform.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
		if (roomNumber==1){
			T2GH1Built=true;
		}
		else if (roomNumber==2){
			T2GH2Built=true;
		}
		setHeroMax();
		setRoomCount();
	}

	/// <summary>
	/// Uses the same tally as HeroCount and writes "count / actualHeroMax", for example "3 / 5". It
	/// runs after every placement and capacity change, and because GameObject.Find returns only
	/// active objects, textRoomCount must be active.
	/// </summary>
	public static void setRoomCount(){
		int count=0;
		if (bedroom1Hero!=null){
			count++;
		}
		if (bedroom2Hero!=null){
			count++;
		}
		if (bedroom3Hero!=null){
			count++;
		}
		if (bedroom4Hero!=null){
			count++;
		}
		if (bedroom5Hero!=null){
			count++;
		}
		if (bedroom6Hero!=null){
			count++;
		}
		if (bedroom7Hero!=null){
			count++;
		}
		if (bedroom8Hero!=null){
			count++;
		}
		if (bedroom9Hero!=null){
			count++;
		}
		if (bedroom10Hero!=null){
			count++;
		}
		Text roomCountText=GameObject.Find("textRoomCount").transform.GetComponent<Text>();
		roomCountText.text=count+" / "+actualHeroMax;
	}

	/// <summary>
	/// Replays finishAddRoom for rooms 3 up to heroMax to restore their scene state. With heroMax 2
	/// the loop does not run, and the final setHeroMax still brings actualHeroMax up to date.
	/// </summary>
	public static void setBuilding(){
		// The limit is copied first because finishAddRoom sets heroMax to i. Testing heroMax in
		// the loop condition would stop after room 3.
		int maxRoom=heroMax;
		for (int i=3;i<=maxRoom;i++){
			// For rooms below 8, each pass shows the next room's add button, and the following
			// pass hides it again. After the loop only the button for heroMax+1 stays visible.
			finishAddRoom(i);
		}
		if (T2GH1Built){
			finishAddTown2Room(1);
		}
		if (T2GH2Built){
			finishAddTown2Room(2);
		}
		setHeroMax();
	}

	/// <summary>
	/// Uses the same search order and conditions as AddHero(HeroObject) but places nothing. It
	/// returns true exactly when that overload would find a room.
	/// </summary>
	public bool RoomAvailable(){
		if (bedroom1Hero==null){
			return true;
		}
		else if (bedroom2Hero==null)
		{
			return true;
		}
		else if (heroMax>=3&&bedroom3Hero==null)
		{
			return true;
		}
		else if (heroMax>=4&&bedroom4Hero==null)
		{
			return true;
		}
		else if (heroMax>=5&&bedroom5Hero==null)
		{
			return true;
		}
		else if (heroMax>=6&&bedroom6Hero==null)
		{
			return true;
		}
		else if (heroMax>=7&&bedroom7Hero==null)
		{
			return true;
		}
		else if (heroMax>=8&&bedroom8Hero==null)
		{
			return true;
		}
		else if (T2GH1Built&&bedroom9Hero==null)
		{
			return true;
		}
		else if (T2GH2Built&&bedroom10Hero==null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Opens the hero detail popup for an occupied room, but only while neither the hero popup nor
	/// the quest popup is open. Rooms 9 and 10 pass without checking the built flags, and an empty
	/// room does nothing.
	/// </summary>
	public void ClickAwayHero(int roomNumber){
		if (false == HeroObject.popupOpen)
		{
			if (false == QuestPopupScript.PopupOpen)
			{
				if (roomNumber <= heroMax || roomNumber == 9 || roomNumber == 10)
				{
					HeroObject hero = null;
					if (roomNumber == 1)
					{
						hero = bedroom1Hero;
					}
					else if (roomNumber == 2)
					{
						hero = bedroom2Hero;
					}
					else if (roomNumber == 3)
					{
						hero = bedroom3Hero;
					}
					else if (roomNumber == 4)
					{
						hero = bedroom4Hero;
					}
					else if (roomNumber == 5)
					{
						hero = bedroom5Hero;
					}
					else if (roomNumber == 6)
					{
						hero = bedroom6Hero;
					}
					else if (roomNumber == 7)
					{
						hero = bedroom7Hero;
					}
					else if (roomNumber == 8)
					{
						hero = bedroom8Hero;
					}
					else if (roomNumber == 9)
					{
						hero = bedroom9Hero;
					}
					else if (roomNumber == 10)
					{
						hero = bedroom10Hero;
					}
					if (hero != null)
					{
						// popupOpen is set before the popup is built, so further clicks are
						// ignored by the first check while it stays true.
						HeroObject.popupOpen = true;
						// Loads "HeroPopupPrefab" from Resources, parents it to MainGameCanvas,
						// then moves it to heroPopupPanel's position. SetData runs after
						// heroObject is assigned so the popup reads this hero.
						GameObject popup = (GameObject)Instantiate(Resources.Load("HeroPopupPrefab"));
						popup.tag = "HeroPopup";
						popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
						popup.transform.position = GameObject.Find("heroPopupPanel").transform.position;
						HeroPopupScript script = popup.GetComponent<HeroPopupScript>();
						script.heroObject = hero;
						script.SetData();
					}
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
