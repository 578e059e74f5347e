/*
 * Loads the requested scene on click. If no save file exists and the intro has not yet been shown
 * this session, it loads scene 2 instead, once only, because of the static flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  //Needed for SceneManager.
using System.IO;

public class LoadOnClick : MonoBehaviour
{
    public GameObject loadingImage;
    public static bool introShown = false;

	public void LoadScene(int sceneIndex)
	{
		loadingImage.SetActive(true);
        string path = Application.persistentDataPath;
        if (!File.Exists(path + "/Saves/save.binary") && introShown == false)
        {
            introShown = true;
            SceneManager.LoadScene(2);
        }
        else
        {
            SceneManager.LoadScene(sceneIndex);
        }
	}
}
