/*
 * Cycles the background on a 20-second loop, swapping the sprite and the colour of GameManager's
 * text, and of the Tutorial's four texts when present, at each half.
 */
using UnityEngine;

public class Sprite_rend : MonoBehaviour
{
    public Tutorial tu_;
    public GameManager GM;
    public float duration = 3.0f;
    public SpriteRenderer S_P;

    public Sprite SP1;
    public Sprite SP2;
    public float CC_BG;
    public Color color1 = Color.black;
    public Color color2 = Color.white;
    public bool ischanged_BG_C;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Cam_BACKGROUND_CC();
    }

    void Cam_BACKGROUND_CC()
    {
        CC_BG += Time.deltaTime;
        // Resetting to 0 drops any overshoot: a timer at 20.02 restarts at 0, not 0.02.
        if (CC_BG >= 20f)
        {
            CC_BG = 0;
        }
        if (CC_BG >= 0f && CC_BG < 10f)
        {
            S_P.sprite = SP1;
            ischanged_BG_C = false;

            GM.text.color = color2;
            // tu_ may be unset in scenes without a tutorial, so its texts are recoloured only when
            // it is present.
            if (tu_ != null)
            {
                tu_.T_text1.color = color2;
                tu_.T_text2.color = color2;
                tu_.T_text3.color = color2;
                tu_.T_text4.color = color2;
            }
        }
    
        // From 10 up to 20 seconds SP2 and color1 are used and ischanged_BG_C is true.
        if (CC_BG >= 10f)
        {
            S_P.sprite = SP2;
            ischanged_BG_C = true;
            GM.text.color = color1;
            if (tu_ != null)
            {
                tu_.T_text1.color = color1;
                tu_.T_text2.color = color1;
                tu_.T_text3.color = color1;
                tu_.T_text4.color = color1;
            }
        }
    }
}
