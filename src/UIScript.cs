/*
 * Runs the in-game display for the ball named "RollerBall". Each frame it turns the ball's forward
 * velocity into a speed readout and audio volume, adds z movement to a km/m distance total, and
 * derives a level from that total. The distance is read from PlayerPrefs in Start and saved every
 * frame, so it carries over between sessions. Layouts are switched by setting targetCondition on
 * child MoveableUIComponentScripts: InPause and OutPause set the pause layouts, and Update, when
 * not paused, shows the menu prompt after 3 seconds without ball activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour {

	GameObject rollerBall;
	Rigidbody rollerBallRigidBody;

	MoveableUIComponentScript values, pauseMenu, menuText, menuIcon, backIcon, levelUpImage;

	AudioSource audioSource;

	Text speedText, kmText, mText, showText1, lvText0, lvText1;
	Image lvImage, levelUpImage_Image;

	LevelUpScript levelUpScript;

	float curKm, curM, lastM, lastActionTime;

	bool inPause, adShown;

	int lastLevel = -1;

	public void InPause()
	{
		inPause = true;
		// A time scale of 0 also makes UpdateValues pause the audio.
		Time.timeScale = 0;

		values.targetCondition = 0;
		pauseMenu.targetCondition = 1;
		menuText.targetCondition = 0;
		menuIcon.targetCondition = 0;
		backIcon.targetCondition = 1;
	}

	public void OutPause()
	{
		inPause = false;
		Time.timeScale = 1;

		values.targetCondition = 1;
		pauseMenu.targetCondition = 0;
		menuText.targetCondition = 0;
		menuIcon.targetCondition = 1;
		backIcon.targetCondition = 0;
	}

	int GetCurLevel()
	{
		// A total of zero is handled first because Log10(0) is negative infinity.
		if (curKm*10 + curM/100 == 0)
		{
			return 0;
		}

		// Level is the floor of log2 of the distance in hundreds of meters. For example, 800 m
		// gives 8 and so level 3, while 1 km 600 m gives 16 and so level 4. Totals under 100 m
		// give a negative log, which is clamped to 0.
		return Mathf.Max((int)(Mathf.Log10(curKm*10 + curM/100)/Mathf.Log10(2)), 0);
	}

	// Use this for initialization
	public void Start () {

		rollerBall = GameObject.Find ("RollerBall");
		rollerBallRigidBody = rollerBall.GetComponent<Rigidbody> ();

		// Children are found by index, so these lines depend on the hierarchy's child order.
		values = transform.GetChild (0).gameObject.GetComponent<MoveableUIComponentScript> ();
		pauseMenu = transform.GetChild (1).gameObject.GetComponent<MoveableUIComponentScript> ();
		menuText = transform.GetChild (3).GetChild(0).gameObject.GetComponent<MoveableUIComponentScript> ();
		menuIcon = transform.GetChild (3).GetChild(1).gameObject.GetComponent<MoveableUIComponentScript> ();
		backIcon = transform.GetChild (4).gameObject.GetComponent<MoveableUIComponentScript> ();
		levelUpImage = transform.GetChild (5).gameObject.GetComponent<MoveableUIComponentScript> ();

		mText = transform.GetChild (0).GetChild (0).gameObject.GetComponent<Text> ();
		kmText = transform.GetChild (0).GetChild (1).gameObject.GetComponent<Text> ();
		speedText = transform.GetChild (0).GetChild (2).gameObject.GetComponent<Text> ();
		lvImage = transform.GetChild (6).gameObject.GetComponent<Image> ();
		levelUpImage_Image = transform.GetChild (5).gameObject.GetComponent<Image> ();

		showText1 = transform.GetChild (1).GetChild (1).gameObject.GetComponent<Text> ();
		lvText0 = transform.GetChild (1).GetChild (3).gameObject.GetComponent<Text> ();
		lvText1 = transform.GetChild (1).GetChild (4).gameObject.GetComponent<Text> ();

		audioSource = GetComponent<AudioSource> ();
		curKm = PlayerPrefs.GetFloat ("Km");
		curM = PlayerPrefs.GetFloat ("m");
		lastM = rollerBall.transform.position.z;
		lastActionTime = Time.time;

		levelUpScript = GameObject.Find ("LevelUpImage").GetComponent<LevelUpScript> ();
	}

	void UpdateValues()
	{
		// update speed
		float curSpeed = rollerBallRigidBody.velocity.z*3.59f;
		if (Time.timeScale == 0)
		{
			audioSource.Pause ();
		}
		else
		{
			audioSource.UnPause ();
		}
		// For example, 0 km/h gives a volume of 0.2 and 144 km/h gives 1.0.
		audioSource.volume = curSpeed/180+0.2f;
		speedText.text = ((int)curSpeed).ToString () + "Km/h";

		// update distance
		float curZ = rollerBall.transform.position.z;
		// A jump from above 9000 to below 1000 is treated as the track wrapping at 10000. For
		// example, lastM 9950 and curZ 30 add 80 m.
		if (lastM > 9000 && curZ < 1000)
		{
			curM += 10000-lastM+curZ;
			lastM = curZ;
		}
		else
		{
			curM += curZ - lastM;
			lastM = curZ;
		}
		// At most one kilometre is carried over per frame.
		if (curM > 1000)
		{
			curM -= 1000;
			curKm += 1;
		}
		kmText.text = ((int)curKm).ToString () + "Km";
		mText.text = ((int)curM).ToString () + "m";
	}

	void UpdateLevelValue()
	{
		showText1.text = curKm.ToString () +"Km";
		int curLevel;
		// Because lastLevel starts at -1, the first frame only records the level and does not show
		// the level-up image.
		if (lastLevel!= (curLevel = GetCurLevel ()))
		{
			if (lastLevel != -1)
			{
				levelUpImage_Image.color = new Color (1, 1, 1, 0.6f);
				levelUpScript.activeTrigger = true;
			}
			lastLevel = curLevel;
		}
		lvText0.text = "Current Level: Lv." +  GetCurLevel().ToString();
		// For example, at level 3 with 800 m, 1600 - 800 leaves 800 m to go.
		lvText1.text = "need " + (Mathf.Pow (2, GetCurLevel () + 1) * 100 - curKm * 1000 - curM).ToString () + " more meters to next level";
		Vector2 lvImagePosition = lvImage.rectTransform.anchoredPosition;
		// The bar's x position is the fraction of the current level covered, times 2700. For
		// example, at 1200 m in level 3, (1200 - 800) / 800 * 2700 gives 1350.
		lvImagePosition.x = (curKm * 1000 + curM - Mathf.Pow(2,GetCurLevel())*100)/(Mathf.Pow(2,GetCurLevel())*100)*2700;
		lvImage.rectTransform.anchoredPosition = lvImagePosition;
	}

	// Update is called once per frame
	void Update () {
		UpdateValues ();
		UpdateLevelValue ();

		if (!inPause)
		{
			// The idle check compares the current time against the ball script's lastTimeActive,
			// with a 3-second threshold.
			if (Time.time - 3 > rollerBall.GetComponent<RollerBallScript> ().lastTimeActive)
			{
				values.targetCondition = 0;
				pauseMenu.targetCondition = 0;
				menuText.targetCondition = 1;
				menuIcon.targetCondition = 2;
				backIcon.targetCondition = 0;
			}
			else
			{
				values.targetCondition = 1;
				pauseMenu.targetCondition = 0;
				menuText.targetCondition = 0;
				menuIcon.targetCondition = 1;
				backIcon.targetCondition = 0;
			}
		}

		PlayerPrefs.SetFloat ("Km", curKm);
		PlayerPrefs.SetFloat ("m", curM);
	}
}
