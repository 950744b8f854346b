using UnityEngine;

public class Follow_Cam : MonoBehaviour
{
    public GameManager GM;
    float minY;
    Vector3 offset;

    /// <summary>
    /// GM.P is created in the manager's Awake, which runs before this Start, so the offset is taken
    /// once and then kept.
    /// </summary>
    void Start()
    {
        //my offset = my position - position of the object i need to follow
        offset = transform.position - GM.P.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        flw_cam();
    }
    void flw_cam()
    {
        //adding the players position and their offset and adding that to the cameras position
        transform.position = GM.P.transform.position + offset;
    }
}
