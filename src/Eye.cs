using UnityEngine;

/// <summary>
/// Both methods are empty, so this component adds no per-frame behaviour.
/// </summary>
public class Eye : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
