/*
 * Drives a drilling player: while a touch is held the body dives downward and spins, and every
 * collision bounces it up. Boxes tagged White or Black are judged against the shared COLOR_CHANGE
 * flag: a matching colour destroys the box, while a mismatch sets game over, hides GM.P and raises
 * TUTORIAL, which Tutorial reads to reload its scene.
 */
using UnityEngine;
public class Player_mvmnt : MonoBehaviour
{
    public GameManager GM;
    public COLOR_CHANGE cc;
    public GameObject Player;
    public Rigidbody rb;
    public float speed = 5.0f, R_speed = 15f , P_speed= 15f;
    public float jump_force = 5.0f , DOWN_force = 25f;
    public bool Drill_up, BOX_D, Cmpltd_lvl;
    Touch touch;
    public bool TUTORIAL;
    public bool Gme_ovr;
    public float P_HP = 5f;
    private void Start()
    {
        GM = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        P_Cntrl();

    }
    private void P_Cntrl()
    {
        // Drill_up still holds last frame's touch state here because it is refreshed only below,
        // so the dive starts and stops one frame late.
        if (Drill_up)
        {
            rb.velocity = Vector3.up * -DOWN_force;
            Player.transform.Rotate(Vector3.forward * P_speed);
        }
        if(!Drill_up)
        {
            // Snaps back to a fixed orientation whenever not drilling, discarding any spin.
            Player.transform.rotation = Quaternion.Euler(-90,0,180);
        }
        if(Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            Drill_up = true;
        }
        else
        {
            Drill_up = false;
        }
    }
    public void OnCollisionEnter(Collision coll)
    {
        // Runs on every collision, before the tag checks; while drilling, the next Update
        // overwrites this upward velocity with the dive.
        Ball_jump();

        if (coll.gameObject.tag == "White" && cc.CLR_CHNG && Drill_up)
        {
            // Enter destroys the grandparent of the hit collider, while OnCollisionStay destroys
            // only the parent.
            Destroy(coll.transform.parent.parent.gameObject);
        }
        if (coll.gameObject.tag == "White" && cc.CLR_CHNG ==false && Drill_up)
        {
            Gme_ovr = true;
            GM.P.SetActive(false);
            TUTORIAL = true;
        }
        if (coll.gameObject.tag == "Black" && cc.CLR_CHNG == false && Drill_up)
        {
            Destroy(coll.transform.parent.parent.gameObject);
        }
        if (coll.gameObject.tag == "Black" && cc.CLR_CHNG  && Drill_up)
        {
            Gme_ovr = true;
            GM.P.SetActive(false);
            TUTORIAL = true;
        }
        // Base counts without drilling or a colour match.
        if (coll.gameObject.tag == "Base")
        {
            Cmpltd_lvl = true;
        }
    }
    public void OnCollisionStay(Collision coll)
    {
        // Applies the same colour rule to contacts that persist, such as a touch that begins while
        // already resting on a box.
        if (coll.gameObject.tag == "White" && cc.CLR_CHNG && Drill_up)
        {
           Destroy(coll.transform.parent.gameObject);
                BOX_D = true;
        }
        if (coll.gameObject.tag == "White" && cc.CLR_CHNG == false && Drill_up)
        {
             Gme_ovr = true;
            GM.P.SetActive(false);
            TUTORIAL = true;
        }
        if (coll.gameObject.tag == "Black" && cc.CLR_CHNG == false&& Drill_up)
        {
          Destroy(coll.transform.parent.gameObject);
                BOX_D = true;
        }
        if (coll.gameObject.tag == "Black" && cc.CLR_CHNG  && Drill_up)
        {
            Gme_ovr = true;
            GM.P.SetActive(false);
            TUTORIAL = true;
        }
    }

    void Ball_jump() {
        rb.velocity = Vector3.up * jump_force;
    }
}
