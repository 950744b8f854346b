/*
 * Keeps tutorial hints in step with the player's colour and reacts to the player's state each
 * frame. Start looks up COLOR_CHANGE and Player_mvmnt, but G_M is not looked up, so it must be
 * assigned in the Inspector. Each frame the hint pairs swap with CLR_CHNG, a failed drill reloads
 * the Tutorial scene and a finished level shows the level screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Player_mvmnt P_M;
    public COLOR_CHANGE c_c;
    public GameManager G_M;
    public Text T_text1,T_text2,T_text3,T_text4;
    public GameObject TU1,TU2, TU3,TU4;

    // Start is called before the first frame update
    void Start()
    {
        c_c = FindObjectOfType<COLOR_CHANGE>();
        P_M = FindObjectOfType<Player_mvmnt>();
    }
    // Update is called once per frame
    void Update()
    {
        tutorial_();
        LEVEL_1();

    }

    void tutorial_()
    {
        // CLR_CHNG true shows TU2 and TU4; false shows TU1 and TU3.
        if (c_c.CLR_CHNG)
        {
            TU1.SetActive(false);
            TU2.SetActive(true);
            T_text2.text = "Drill the White Box when player is Black";
        }
        if (c_c.CLR_CHNG == false)
        {
            TU1.SetActive(true);
            TU2.SetActive(false);
            T_text1.text = "Drill the Black Box when player is White";
        }
        if (c_c.CLR_CHNG == false)
        {
            TU3.SetActive(true);
            TU4.SetActive(false);
            T_text3.text = "Drill will break, if player try to drill black box when player is black";
        }
        if (c_c.CLR_CHNG)
        {
            TU3.SetActive(false);
            TU4.SetActive(true);
            T_text4.text = "Drill will break, if player try to drill White box when player is White";
        }
        // TUTORIAL is raised by Player_mvmnt on a wrong-colour drill, and this check repeats every
        // frame until the load takes effect.
        if (P_M.TUTORIAL)
        {
            SceneManager.LoadScene("Tutorial");
        }
    }

    void LEVEL_1()
    {
        // Cmpltd_lvl is never cleared here, so these objects are activated again on every frame.
        if (P_M.Cmpltd_lvl)
        {
            G_M.playbtn.SetActive(false);
            G_M.ply_scrn.SetActive(true);
            G_M.LVL.SetActive(true);
        }
    }
}
