/*
 * Toggles the main camera between a saved third-person pose and a first-person anchor on the
 * player vehicle, and records the choice in GameManager.CameraChanged.
 */
using UnityEngine;

public class ChangeCameraButton : MonoBehaviour {

    public Transform Cam;
    Transform player;
    Transform fpsCam;
    bool isFirstPerson;
    // Use this for initialization
    public Transform defaultCamerPosition;
	void Start () {
        // Copies the starting camera pose so the toggle can return to it.
        defaultCamerPosition.position = Cam.position;
        defaultCamerPosition.rotation = Cam.rotation;
    }

    public void ChangeCamera()
    {
        if (player == null)
        {
            // Looked up once, on the first press; the vehicle's first child is used as the
            // first-person anchor.
            player = GameObject.FindWithTag("PlayerVehicleTag").transform;
            fpsCam = player.GetChild(0).transform;
        }
        if (isFirstPerson == false)
        {
            GameManager.Instance.CameraChanged = true;
            Cam.SetParent(fpsCam);
            Cam.position = fpsCam.position;
            Cam.rotation = fpsCam.rotation;
            isFirstPerson = true;
        }
        else
        {
            GameManager.Instance.CameraChanged = false;
            isFirstPerson = false;
            Cam.SetParent(null);
            Cam.position = defaultCamerPosition.position;
            Cam.rotation = defaultCamerPosition.rotation;

        }
    }
}
