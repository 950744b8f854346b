using UnityEngine;


public class COLOR_CHANGE : MonoBehaviour
{
    Follow_Cam F_C;
    GameManager GM;
    //array of materials for sprite change
    public Material[] _maerial;

    Renderer _rend;
    //color change timer
    public float CC_T;

    //bool for color change false if not changed true if changed
    public bool CLR_CHNG;

    // Start is called before the first frame update
    void Start()
    {
        //call the Renderer component
        _rend = GetComponent<Renderer>();

        //Renderer is enabled
        _rend.enabled = true;

        //set to the first material
        _rend.sharedMaterial = _maerial[0];

    }

    // Update is called once per frame
    void Update()
    {
        //call color change
        Color_Chng();

    }

    /// <summary>
    /// Five-second cycle: material 0 and CLR_CHNG false for the first 2.5 s, then material 1 and
    /// true; CC_T 3.1 gives material 1.
    /// </summary>
    public void Color_Chng()
    {
        //color change timer countup
        CC_T += Time.deltaTime;
        //loop the animation by reseting timer once it reaches 5
        if (CC_T >= 5)
        {
            // Resetting before the checks keeps CC_T within 0..5, so exactly one branch applies
            // each frame.
            CC_T = 0;
        }
       
        //if CC_T bigger than or equals to zero and smaller than 2.5 set material 0 bool change is false 
        if (CC_T >= 0 && CC_T < 2.5)
        {
            _rend.sharedMaterial = _maerial[0];

            CLR_CHNG = false; 
        }
        // if CC_T bigger than or equal to 2.5 set material 1 and bool to true
        if (CC_T >= 2.5f)
        {
            // _maerial needs at least two entries, or this index throws.
            _rend.sharedMaterial = _maerial[1];
            CLR_CHNG =true;

        }

    }
}
