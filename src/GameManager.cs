using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    public Player_mvmnt P_mvnt;

    //current level int
    public int currentLevel = 1;
    //list for storing levels
    public List<float> bestTimePerLevel = new List<float>();

    //game objects
    public GameObject mButton;
    public GameObject restart;
    public GameObject nButton;
    public GameObject playbtn;
    public GameObject ply_scrn;
    public GameObject LVL;
    //serializefield for the platform gameobject
    [SerializeField] GameObject Platform;
    public GameObject Winscreen;
    public GameObject G_O;
    public GameObject Base;
    public GameObject Player;
    //instantiate gameobjects
    public GameObject B;
    public GameObject P;
    public GameObject O;
    public GameObject T;
    //timer screen start positon
    public GameObject S_P;
    //player start position
    public GameObject P_SP;

    //code for calculating the amount of platforms
    [SerializeField] int platform_amount;
    //also the platforms height
    [SerializeField] float platform_height;

    //timer variable
    public static float Timer;
    //code for getting the angle of the rotation of the instantiated platforms
    [SerializeField] float AngleStep;

    //color change timer from color_change script
    public float CC_T;

    //for the live timer scoreboard main game
    public Text text;
    //text for the winscreen score display
    public Text txt;

    //bool for screens before play button is pressed
    bool play = false;

    //object for bestime text
    public GameObject bsttme;
    //float for best time
    public float besttime;

    //exit button
    public GameObject exit;

    //audio source for background audio
    public AudioSource BG_A;

    // Awake is called when the object is loaded
    void Awake()
    {
        //instantiate the base
        B = Instantiate(Base, S_P.transform.position, Quaternion.identity);

        //instantiate the player
        P = Instantiate(Player, P_SP.transform.position, Quaternion.identity);

        //P_mvnt is a reference to the player_mvmnt script
        P_mvnt = P.GetComponent<Player_mvmnt>();

        //call for platform_generator function
        Platform_Generator();
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // when the game starts add an entry for each of the 7 levels
        for (int q = 0; q < 7; q++)
        {
            // add the best time to get the best times for levels
            bestTimePerLevel.Add(Timer); 
        }
        //call the audiosource component
        BG_A = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //if play is pressed and completed level is false start timer coroutine
        if (play && P_mvnt.Cmpltd_lvl == false)
        {
            // Each new coroutine adds one frame's deltaTime before its first yield, so Timer
            // advances once per frame while the level is played and incomplete.
            StartCoroutine(DisplayTime());
        }
        else
        {
            //else stop the coroutine to prevent countin in game after completing a level
            StopCoroutine(DisplayTime());
        }
        //calls for game over function (game over screen and restart button pop up)
        GM_OVR();
        //calls for next level function (win screen, next level button and times!)
        NEXTLEVEL();
    }
    void Platform_Generator()
    {
        //this is a for loop for generating platforms each platform is at a certain y position from eachother
        for (int q = 0; q <= platform_amount; q++)
        {
            // Platform q sits q*platform_height up, turned q*AngleStep about Y, and the loop makes
            // platform_amount+1 of them: amount 10, height 2, step 15 gives 11 platforms, the top
            // at y=20 turned 150°. O keeps only the last one.
            O = Instantiate(Platform, Vector3.up * platform_height * q, Quaternion.Euler(0f, AngleStep * q, 0f), transform);
        }
    }
    //restart functions with scene manager
    public void Restart_lv1()
    {
        // Scene names must match LEVEL_n in the build settings. Timer is static and survives scene
        // loads, so every load path zeroes it.
        SceneManager.LoadScene("LEVEL_1");
        Timer = 0.0f;
    }
    public void Restart_lv2()
    {
        SceneManager.LoadScene("LEVEL_2");
        Timer = 0.0f;
    }
    public void Restart_lv3()
    {
        SceneManager.LoadScene("LEVEL_3");
        Timer = 0.0f;
    }
    public void Restart_lv4()
    {
        SceneManager.LoadScene("LEVEL_4");
        Timer = 0.0f;
    }
    public void Restart_lv5()
    {
        SceneManager.LoadScene("LEVEL_5");
        Timer = 0.0f;
    }

    IEnumerator DisplayTime()
    {
        //countup timer
        Timer += Time.deltaTime;
        //display timer in UI
        text.text = (Timer.ToString("0"));
        yield return null;
    }
    //function for game over when game over bool is true (game over screen and restart button)
    void GM_OVR()
    {
        // This is checked every frame, so these calls repeat for as long as Gme_ovr stays true.
        if(P_mvnt.Gme_ovr == true)
        {
            BG_A.Stop();
            G_O.SetActive(true);
            restart.SetActive(true);
        }
    }
    //function for level change
    void NEXTLEVEL()
    {
        // This runs every frame while Cmpltd_lvl is true, and Timer no longer advances then, so
        // the same time is saved again until the scene changes.
        if (P_mvnt.Cmpltd_lvl == true)
        {
            //check if playerprefs has a stored time for this level and keep the better one
            if (PlayerPrefs.HasKey("Lvl_" + currentLevel))
            {
                // A stored time is replaced only by a lower one. The key is "Lvl_" plus the level
                // number, e.g. Lvl_1.
                if (PlayerPrefs.GetFloat("Lvl_" + currentLevel) > Timer)
                {
                    // bestTimePerLevel holds 7 entries, so currentLevel must stay within 0..6 or
                    // this index throws.
                    bestTimePerLevel[currentLevel] = Timer;
                    PlayerPrefs.SetFloat("Lvl_" + currentLevel, bestTimePerLevel[currentLevel]);
                }
            }
            else if (PlayerPrefs.GetFloat("Lvl_" + currentLevel) > Timer)
            {
                // With no key, GetFloat returns 0, so without a record both remaining branches
                // save this run as the first time.
                bestTimePerLevel[currentLevel] = Timer;
                PlayerPrefs.SetFloat("Lvl_" + currentLevel, bestTimePerLevel[currentLevel]);
            }
            else
            {
                bestTimePerLevel[currentLevel] = Timer;
                PlayerPrefs.SetFloat("Lvl_" + currentLevel, bestTimePerLevel[currentLevel]);
            }
            //thiss below activates the winscreen next level button and time
            //times are stored and saved
            Winscreen.SetActive(true);
            nButton.SetActive(true);
            exit.SetActive(true);
            // This shows this run's time, not the stored best.
            besttme();
            bsttme.SetActive(true);
            mButton.SetActive(true);
            BG_A.Stop();
        }
    }
    //helper function avoid repetition for the OnNextLevelClick functions
    private void OnLevelChange(bool isFirstLevel = false)
    {
        // currentLevel is incremented before loading, so from 1 the next scene is LEVEL_2.
        // LoadScene completes at the end of the frame, so the objects below still exist.
        Debug.LogError(currentLevel);
        //increment current level when changing level
        currentLevel++;
        //load next level
        SceneManager.LoadScene("LEVEL_" + currentLevel);
        //timer is reset to zero
        Timer = 0.0f;
        if (isFirstLevel)
        {
            // if its the first level the nexxt level button and win screen disables
            Winscreen.SetActive(false);
            nButton.SetActive(false);
            exit.SetActive(false);
        }

        //timer is reset to zero
        Timer = 0.0f;
    }

    public void LVL_T_1()
    {
        // Only this entry point also hides the win screen, next button and exit.
        OnLevelChange(true);
    }
    public void LVL_1_2()
    {
        OnLevelChange();
    }
    public void LVL_2_3()
    {
        OnLevelChange();
    }
    public void LVL_3_4()
    {
        OnLevelChange();
    }
    public void LVL_4_5()
    {
        OnLevelChange();
    }
    public void LVL_all()
    {
        OnLevelChange();
    }

    public void QUITAPK()
    {
        Application.Quit();
    }

    public void start_game()
    {
        play = true;
        playbtn.SetActive(false);
        ply_scrn.SetActive(false);
        exit.SetActive(false);
        mButton.SetActive(false);
        restart.SetActive(false);
    }
    //timer storing and sharing to str for ui
    //time is stored to a str to a text component to display in the ui
    void besttme()
    {
        // The "0" format rounds to whole seconds, so 12.6 shows as 13.
        besttime = Timer;
        txt.text = (besttime.ToString("0"));
    }
}
