using UnityEngine;

public class ScreenAdjust : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Forces a 0.6 width-to-height ratio, such as 600 by 1000, whatever the device screen.
        Camera.main.aspect = 0.6f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
