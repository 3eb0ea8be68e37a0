/*
 * Runs the player ball in game scenes 1 to 3. Start hides the banner and shows the scene's stored
 * best score from "best", "best1" or "best2". It also makes one random object among g1 to g10
 * visible and applies the music and sound preferences. FixedUpdate pushes the rigidbody from the
 * keyboard axes or the accelerometer, but backward input shows the back panel instead.
 * OnTriggerEnter handles two tags. "Pick Up" raises the score, repositions the player and picks a
 * new object. "goaled" ends the game, shows the result and ads, and stores the best score.
 * LevelClick destroys bannerView before leaving the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using  GoogleMobileAds.Api;

public class PlayerController : MonoBehaviour {
	
	private Rigidbody rb;
	private AudioSource music;
	public AudioSource audio;
	public float speed;
	public Text timeText;
	public GameObject g1;
	public Text bestText;
	public Text WinText;
	public GameObject g2;
	public GameObject g3;
	public GameObject g4;
	public GameObject g5;
	public GameObject g6;
	public GameObject g7;
	public GameObject g8;
	public GameObject g9;
	public GameObject g10;
	public GameObject player;
	public GameObject result;
	public BannerView bannerView;
	InterstitialAd interstitial;
	bool b = true;
	public GameObject back;
	public GameObject tutor;


	void Main ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		RequestBanner ();
		RequestInterstitial();
	}
	/// <summary>
	/// Creates a 468x60 banner docked at the bottom and starts loading it; Start hides it until the
	/// game ends.
	/// </summary>
	void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
        AdSize adSize = new AdSize(468, 60);
        bannerView = new BannerView(adUnitId, adSize, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
	void Start()
	{
		rb = GetComponent<Rigidbody>();
		music = GetComponent<AudioSource>();
        // bannerView must already be assigned here, or this throws.
        bannerView.Hide();
        if (Application.loadedLevel == 1)
        {
            if (PlayerPrefs.HasKey("best"))
            {
                bestText.text = "Best:" + PlayerPrefs.GetInt("best");
            }
            else
            {
                bestText.text = "Best:0";
            }
        }

		else if(Application.loadedLevel == 2){
			if (PlayerPrefs.HasKey("best1"))
			{
				bestText.text = "Best:" + PlayerPrefs.GetInt("best1");
			}
			else
			{
				bestText.text = "Best:0";
			}
		}

		else if(Application.loadedLevel == 3){
			if (PlayerPrefs.HasKey("best2"))
			{
				bestText.text = "Best:" + PlayerPrefs.GetInt("best2");
			}
			else
			{
				bestText.text = "Best:0";	
			}
		}
		// After this pair exactly one of g1 to g10 is active.
		switchoff();
		// The integer Random.Range excludes its maximum, so ran is 1 to 10.
		int ran = Random.Range(1, 11);
		switchon(ran);
		// Values above 1 silence the source. For example, music=2 gives volume 0, and a missing
		// key leaves the volume unchanged.
		if (PlayerPrefs.HasKey("music"))
		{
			if (PlayerPrefs.GetInt("music") > 1)
			{
				music.volume = 0;
			}
			else
			{
				music.volume =1;
			}
		}        
		if (PlayerPrefs.HasKey("sound"))
		{
			if (PlayerPrefs.GetInt("sound") > 1)
			{
				audio.volume = 0;
			}
			else
			{
				audio.volume = 1;
			}
		}


	}
    /// <summary>
    /// Runs through Invoke one second after the back panel is shown, and hides it again.
    /// </summary>
    void bac() {
        back.SetActive(false);
        b = false;
    }
	void FixedUpdate()
	{
        if (SystemInfo.deviceType != DeviceType.Handheld)
        {
            float moveHorizontal = Input.GetAxis("Horizontal");
            float moveVertical = Input.GetAxis("Vertical");
            // Backward input while the tutorial and the result are hidden applies no force on this
            // step. It shows the back panel instead, and each such step schedules another bac.
            if (moveVertical < 0 && !tutor.active && !WinText.IsActive())
            {
                back.SetActive(true);
                Invoke("bac", 1);
                return;
            }
            Vector3 movement = new Vector3(moveHorizontal, 0.0f, moveVertical);

            // Force scales with speed and the physics timestep, since deltaTime inside FixedUpdate
            // is the fixed step.
            rb.AddForce(movement * speed * Time.deltaTime);
        }
        else {
            if (Input.acceleration.y < 0 && !tutor.active && !WinText.IsActive())
            {
                back.SetActive(true);
                Invoke("bac", 1);
                return;
            }
                // Device tilt on y drives the ball along world z.
                Vector3 movement = new Vector3(Input.acceleration.x, 0.0f, Input.acceleration.y);

                rb.AddForce(movement * speed * Time.deltaTime);
        }
		
	}
	/// <summary>
	/// Pickups collected in this scene; it starts at 0 with each scene load.
	/// </summary>
	private int count;
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Pick Up"))
		{
			other.gameObject.SetActive(false);
			count += 1;
			timeText.text = "Score:" + count;
            audio.Play();
            switchoff();
			// The draw may repeat the object that was just active.
			int ran = Random.Range(1, 11);
			int pos=0;
			switchon(ran);
			// Scene 1 respawns at x 0, z -8.1. Scenes 2 and 3 use z -11.7 and -25.42 with an
			// integer x from -8 to 7, because Random.Range excludes its maximum.
			float zpos=-8.1f ;
			int p =0;
			if (Application.loadedLevel == 2) {
				zpos = -11.7f;
				if(p%3 == 0)
				{
					pos=Random.Range(-8, 8);
				}
				p++;
			}
			if (Application.loadedLevel == 3) {
				zpos = -25.42f;
				pos=Random.Range(-8, 8);
			}
			player.transform.position = new Vector3(pos, 0.5f, zpos);
		}
		if (other.gameObject.CompareTag("goaled"))
		{
			result.SetActive(true);
			WinText.text = "Game Over: Score "+count;
            audio.Stop();
            bannerView.Show();
            // Each interstitial is shown once, so a fresh one is requested right after showing.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestInterstitial();
            }
			if (Application.loadedLevel == 1) {
				if (PlayerPrefs.HasKey ("best")) {
					int high = PlayerPrefs.GetInt ("best");
					// The key is rewritten with the larger of the stored and current scores. For
					// example, a best of 5 with count 7 stores 7 and shows "New:7", while count 3
					// stores 5 and leaves the text as it is.
					PlayerPrefs.DeleteKey ("best");
					if (count > high) {
						high = count;
						bestText.text = "New:" + high;
					} 				
					PlayerPrefs.SetInt ("best", high);
				} else {
					// The first game in this scene stores its score without the "New:" text.
					PlayerPrefs.SetInt ("best", count);
				}
			}
            else if (Application.loadedLevel == 2)
            {
                if (PlayerPrefs.HasKey("best1"))
                {
                    int high = PlayerPrefs.GetInt("best1");
                    PlayerPrefs.DeleteKey("best1");
                    if (count > high)
                    {
                        high = count;
                        bestText.text = "New:" + high;
                    }
                    PlayerPrefs.SetInt("best1", high);
                }
                else
                {
                    PlayerPrefs.SetInt("best1", count);
                }
            }
            else if (Application.loadedLevel == 3)
            {
                if (PlayerPrefs.HasKey("best2"))
                {
                    int high = PlayerPrefs.GetInt("best2");
                    PlayerPrefs.DeleteKey("best2");
                    if (count > high)
                    {
                        high = count;
                        bestText.text = "New:" + high;
                    }
                    PlayerPrefs.SetInt("best2", high);
                }
                else
                {
                    PlayerPrefs.SetInt("best2", count);
                }
            }
        }
}

/// <summary>
/// Hides all ten objects so that switchon can show a single one.
/// </summary>
void switchoff() {
        g1.SetActive(false);
        g2.SetActive(false);
        g3.SetActive(false);
        g4.SetActive(false);
        g5.SetActive(false);
        g6.SetActive(false);
        g7.SetActive(false);
        g8.SetActive(false);
        g9.SetActive(false);
        g10.SetActive(false);
    }
    
    /// <summary>
    /// Values 1 to 10 show the matching object, and any other value shows none.
    /// </summary>
    void switchon(int ran)
    {
        switch (ran)
        {
            case 1:
                g1.SetActive(true);
                break;
            case 2:
                g2.SetActive(true);
                break;
            case 3:
                g3.SetActive(true);
                break;
            case 4:
                g4.SetActive(true);
                break;
            case 5:
                g5.SetActive(true);
                break;
            case 6:
                g6.SetActive(true);
                break;
            case 7:
                g7.SetActive(true);
                break;
            case 8:
                g8.SetActive(true);
                break;
            case 9:
                g9.SetActive(true);
                break;
            case 10:
                g10.SetActive(true);
                break;
        }
    }
    
}
