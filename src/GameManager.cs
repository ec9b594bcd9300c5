/*
 * Holds the game scene's shared state: a singleton with the card dictionary, the active card
 * count, and the seed and number used for the first reveal. Start applies the table material and
 * starts a timer that advances a seconds counter shown after the real hour and minute. The first
 * click picks a seed digit by screen quadrant, freezes the number at the counter's value and hides
 * the clock. A press held over 3 s either returns to the intro scene or reshuffles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
     public static GameManager instance = null;
    public static Boolean GameActive = true;
    public static int activeCards;
	int cardNumber;
	int seed;
    public bool seedAndNumberAreSetted;
    public bool gameOver;
    public Dictionary<string,GameObject> cards;

   public float durationThreshold = 1.0f;
   bool longPressTriggered;
   float timePressStarted;
    public float t0;
    public bool timeSetted;
    public bool releaseTrigger;
    public UnityEngine.Events.UnityEvent onLongPress = new UnityEngine.Events.UnityEvent();

    public Text hour;
    
    Vector3 hourPos;
    int fakeSec = 11;
    public Canvas canvas;
    public Button reload;

    void Awake()
    { if (instance == null)
        {
            instance = this;
        }
     else if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    void Start()
    {
        string table = PlayerPrefs.GetString("table");
      
        if (table == string.Empty)
        {
            table = "dark/m_dark";
        }
      Material mat = Resources.Load<Material>("Materials/"+ table);
        GameObject Table = GameObject.FindGameObjectsWithTag("Table")[0];
        Renderer rend = Table.GetComponent<Renderer>();
        rend.material = mat;
        setTimer();
    }
    
    
    
    public void reloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public static void checkCardNumbers()
    {
        if (activeCards == 0)
        {
            instance.reload.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        float format = PlayerPrefs.GetFloat("hourFormat");

        string rightFormat = "";
        // An hourFormat of 0, which is also the value when the preference is unset, selects
        // 24-hour HH; any other value selects 12-hour hh.
        if (format == 0)
        {
            rightFormat = "HH";
            
        }
        else
        {
            rightFormat = "hh";
        }
        
        // The hour and minutes come from the clock but the seconds are the counter, so 14:05 with
        // a counter of 17 shows 14:05:17.
        string hours= System.DateTime.Now.ToString(rightFormat + ":mm");
        hours += ":";
        string sec = fakeSec.ToString();
        hour.text = hours + sec;


        if (Input.GetMouseButtonUp(0))
        {
            releaseTrigger = false;
            timeSetted = false;
        }

        // A press records its start time once and a release clears it, so only an unbroken press
        // of more than 3 s calls checkHiddenNav.
        if (Input.GetMouseButtonDown(0) && timeSetted == false)
        {
            t0 = Time.time;
            timeSetted = true;
            releaseTrigger = true;
        }

        if(releaseTrigger && Time.time - t0 > 3f)
        {
            timeSetted = false;
            releaseTrigger = false;
            checkHiddenNav(Input.mousePosition);
        }
		
		if (Input.GetMouseButtonDown(0) && seedAndNumberAreSetted == false)
		{
			setSeed();
		}
	}

    public void checkHiddenNav(Vector3 mousepos)
    {
        longPressTriggered = true;
        

        float cursorY = mousepos.y;

        float screenMiddleH = Screen.height / 2;

        // Screen y grows upward, so a press in the lower half loads the intro scene and a press in
        // the upper half reinitialises the cards.
        if (cursorY < screenMiddleH)
        {
            SceneManager.LoadScene("IntroScene");
        }
        else
        {
            ShuffleManager.instance.ReinitCards();
        }

    }
	void setSeed()
	{
		Vector3 cursorPoint = Input.mousePosition;
		float cursorX = cursorPoint.x;
		float cursorY = cursorPoint.y;

		float screenMiddleW = Screen.width / 2;
		float screenMiddleH = Screen.height / 2;
        string seedPrefs = PlayerPrefs.GetString("seeds");
        if(seedPrefs == string.Empty)
        {
            seedPrefs = "1234";
        }
		// Quadrants map to characters of the seeds string: top-left 0, top-right 1, bottom-left 2,
		// bottom-right 3, so with the default 1234 a bottom-left press gives seed 3. A cursor
		// exactly on a middle line falls through to a later branch.
		if (cursorX < screenMiddleW && cursorY < screenMiddleH)
		{
			seed = int.Parse( seedPrefs[2].ToString());
		}
		else if (cursorX < screenMiddleW && cursorY > screenMiddleH)
		{
			seed = int.Parse(seedPrefs[0].ToString());
		}
		else if (cursorX > screenMiddleW && cursorY < screenMiddleH)
		{
			seed = int.Parse(seedPrefs[3].ToString());
		}
		else
		{
			seed = int.Parse(seedPrefs[1].ToString());
		}
		// The number is whatever the counter shows at the click, and the clock text is then made
		// fully transparent.
		cardNumber = fakeSec;
		seedAndNumberAreSetted = true;
        hour.color = new Color(1f, 1f, 1f, 0f);

    }

    private void IncrementeFakeSec()
    {
        fakeSec++;
        int wrapSec = 24;

        float jokerStatus = PlayerPrefs.GetFloat("joker");
       

        // The counter runs from 11 to 23 before wrapping to 11, or to 24 when the joker preference
        // is nonzero.
        if(jokerStatus != 0)
        {
            wrapSec = 25;
        }

        if (fakeSec == wrapSec)
        {
            fakeSec = 11;
        }
    }

    public void setTimer()
    {
        hourPos = hour.transform.position;
        int timegap = (int)PlayerPrefs.GetFloat("timegap");
        if(timegap == 0)
        {
            timegap = 2;
        }
        // A timegap of 1, 2 or 3 ticks every 0.75, 1 or 1.25 s; an unset value of 0 becomes 2, and
        // any other value starts no timer.
        switch (timegap)
        {
            case 1:
                InvokeRepeating("IncrementeFakeSec", 0.75f, 0.75f);
                break;
            case 2:
                InvokeRepeating("IncrementeFakeSec", 1f, 1f);
                break;
            case 3:
                InvokeRepeating("IncrementeFakeSec", 1.25f, 1.25f);
                break;
            default:
                break;
        }
    }
    
    public void SetFakeSec(int sec) {

        // Cancelling before setTimer keeps a second repeating call from running, and the clock is
        // shown again at full alpha.
        CancelInvoke("IncrementeFakeSec");
        hour.color = new Color(1f, 1f, 1f, 1f);
        setTimer();
        fakeSec = sec;
    }
    
    
    
    public int GetNumber()
    {
        return this.cardNumber;
    }
    
    public int GetSeed()
    {
        return this.seed;
    }
}
