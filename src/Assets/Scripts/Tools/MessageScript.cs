/*
 * Creates UI popups from prefabs loaded from Resources, parents them under the object named
 * "MainGameCanvas", and writes the message into their first Text component. The timed message
 * removes itself through DestroyMe. Both dialog variants instead pass an id to PopupOkScript and
 * set its static PopupOpen flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : MonoBehaviour {

    public static void ShowMessage(string message, float time)
    {
        GameObject popup = (GameObject)Instantiate(Resources.Load("PopupMessage"));
        // Passing false keeps the prefab's local position and scale relative to the canvas instead
        // of its world placement.
        popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);        
        popup.GetComponentInChildren<Text>().GetComponentInChildren<Text>().text = message;
        // The popup is ended after the given number of seconds.
        popup.GetComponent<DestroyMe>().FinishAfterXSeconds(time);        
    }

    public static void ShowPopupMessage(string message, int id)
    {
        GameObject popup = (GameObject)Instantiate(Resources.Load("PopupStats"));
        popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        popup.GetComponentInChildren<Text>().GetComponentInChildren<Text>().text = message;
        popup.GetComponentInChildren<PopupOkScript>().id = id;
        PopupOkScript.PopupOpen = true;
    }

    public static void ShowOKMessage(string message, int id = -1)
    {
        // With the default id of -1, the dialog is opened without a caller-specific id.
        GameObject popup = (GameObject)Instantiate(Resources.Load("PopupOKDialog"));
        popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        popup.GetComponentInChildren<Text>().GetComponentInChildren<Text>().text = message;
        popup.GetComponentInChildren<PopupOkScript>().id = id;
        PopupOkScript.PopupOpen = true;
    }

    public void ShowOKMessageInstance(string message)
    {
        // Instance wrapper that lets the dialog be opened through a component reference; it always
        // passes id -1.
        ShowOKMessage(message, -1);
    }

    void Start() {
    }

    void Update() {
    }

}
