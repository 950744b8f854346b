using UnityEngine;

/// <summary>
/// R_base turns at Speed degrees per second while F_C.ischanged_BG_C is true, and the opposite way
/// at B_Speed otherwise.
/// </summary>
public class Helix : MonoBehaviour
{    //object for base rotation (Only for visuals)
    public GameObject R_base;
    /// <summary>
    /// F_C must be assigned, because its flag is read every frame.
    /// </summary>
    public Sprite_rend F_C;

    //speed for main rotation
    public float Speed = 10; 
    //base speed for visual movement
    public float B_Speed = 50;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //rotationloop
        rotationloop();

    }
    //void function for rotation
    void rotationloop()
    {
        //if the bool for the sprite renderer says true
        if (F_C.ischanged_BG_C)
        {
            //visual movements goes at the speed of main rotation
            R_base.transform.Rotate(Vector3.up * Speed * Time.deltaTime);
        }
        //if not true
        if(F_C.ischanged_BG_C == false)
        {
            //visual movement rotates in the opposite direction at a different speed to help the visuals
            R_base.transform.Rotate(Vector3.down * B_Speed * Time.deltaTime);
        }


    }
}
