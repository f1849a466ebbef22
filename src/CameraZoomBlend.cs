using Cinemachine;
using UnityEngine;

/// <summary>
/// Turning the zoom camera on lets Cinemachine blend to it while something is inside the zone.
/// </summary>
public class CameraZoomBlend : MonoBehaviour
{
    public CinemachineVirtualCamera mainCam;
    public CinemachineVirtualCamera zoomCam;

    // Colliders now in the zone; the zoom camera stays on until the last one leaves.
    private int insideCount;

    void Start()
    {
        // Starts off so the main camera is live at load.
        zoomCam.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        insideCount++;
        zoomCam.enabled = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        insideCount--;
        zoomCam.enabled = insideCount > 0;
    }
}
