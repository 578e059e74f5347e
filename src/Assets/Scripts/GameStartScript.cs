using UnityEngine;
using UnityEngine.UI;

public class GameStartScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	    // Shows the build version; throws if no "textVersion" child exists.
	    transform.transform.Find("textVersion").transform.GetComponent<Text>().text = Application.version;
	}

    // Update is called once per frame
    void Update()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
