using UnityEngine;

/// <summary>
/// Attached to the camera object. Both callbacks are empty, so it adds no behaviour.
/// </summary>
public class cCamCtrl : MonoBehaviour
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
