using UnityEngine;
using EasyWebCam;


/// <summary>
/// Empty component: Start and Update do nothing.
/// </summary>
public class ScreenCaptureControl : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {

	}
}
