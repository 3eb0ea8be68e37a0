/*
 * Handles scene navigation and the Escape key. LoadScene hides the controls, shows a loading image
 * and loads a scene by build index. In scenes other than 0 it first destroys the banner of the
 * PlayerController on the object named "Sphere". Update makes a repeated Escape quit in scene 0
 * and makes Escape return to scene 0 from scenes 1 to 3. Start sets the static tut flag in scene 0
 * and sets both toggles from the stored "music" and "sound" preferences.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelClick : MonoBehaviour {

    public GameObject loadingImage;
    public GameObject control;
    public GameObject exit;
    public Toggle toggle;
    public Toggle toggle1;
    /// <summary>
    /// Static, so it survives scene loads; LoadingScript.Start reads it and clears it.
    /// </summary>
    public static bool tut;
    /// <summary>
    /// close does not reset this, so once it is set every later Escape quits while this object
    /// lives.
    /// </summary>
    bool escapePressed ;
    public void LoadScene(int level)
    {
        // In any scene but 0, Find must locate an object named Sphere with a PlayerController, or
        // this line throws.
        if (Application.loadedLevel != 0)
        {
            GameObject.Find("Sphere").GetComponent<PlayerController>().bannerView.Destroy();
        }
        control.SetActive(false);
        loadingImage.SetActive(true);
        Application.LoadLevel(level);
    }

    void close()
    {
        exit.SetActive(false);
    }
    void Update()
    {
        // Both branches differ only in scenes 1 to 3, where handheld devices test the held key and
        // other devices test the press.
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            if (Application.loadedLevel == 0)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    exit.SetActive(true);
                    // The first Escape only shows the exit panel and sets escapePressed. A later
                    // press quits. close hides the panel after 3 seconds.
                    if (escapePressed) {
                        Application.Quit();
                    }
                    escapePressed = true;
                    // Invoke finds the method by its name string, so renaming close silently stops
                    // the panel from hiding.
                    Invoke("close", 3);
                }

            }
            if (Application.loadedLevel == 1 || Application.loadedLevel == 2||Application.loadedLevel == 3)
            {
                // GetKey is true on every frame the key is held, not only on the first.
                if (Input.GetKey("escape"))
                {
                    GameObject.Find("Sphere").GetComponent<PlayerController>().bannerView.Destroy();
                    loadingImage.SetActive(true);
                    Application.LoadLevel(0);
                }

            }
            
        }
        else {
            if (Application.loadedLevel == 0)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    exit.SetActive(true);
                    if (escapePressed)
                    {
                        Application.Quit();
                    }
                    escapePressed = true;
                    Invoke("close", 3);
                }

            }
            if (Application.loadedLevel == 1 || Application.loadedLevel == 2 || Application.loadedLevel == 3)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    GameObject.Find("Sphere").GetComponent<PlayerController>().bannerView.Destroy();
                    loadingImage.SetActive(true);
                    Application.LoadLevel(0);
                }

            }
        
        }
    }

    // Use this for initialization
    void Start () {
        // Set each time the menu starts, so the tutorial blink plays on the next level load after
        // a visit to the menu.
        if (Application.loadedLevel == 0) {
            tut = true;
        }
	    if(PlayerPrefs.HasKey("music")){
            // Values above 1 mean off, and 1 or less mean on; for example, music=2 turns the
            // toggle off. A missing key leaves the toggle as set in the scene.
            if (PlayerPrefs.GetInt("music") > 1)
            {
                toggle.isOn = false;
            }
            else {
                toggle.isOn = true;
            }
        }
        // Same rule for the sound toggle.
        if (PlayerPrefs.HasKey("sound"))
        {
            if (PlayerPrefs.GetInt("sound") > 1)
            {
                toggle1.isOn = false;
            }
            else {
                toggle1.isOn = true;
            }
        }
	}
}
