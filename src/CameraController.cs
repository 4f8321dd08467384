using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from the object named "EBoD", captured once at start.
/// </summary>
public class CameraController : MonoBehaviour {
    private GameObject EBoD;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start() {
        EBoD = GameObject.Find("EBoD");
        offset = transform.position - EBoD.transform.position;
    }

    // LateUpdate is called after Update each frame
    void LateUpdate () {
        // Runs in LateUpdate so the ball has already moved this frame.
        transform.position = EBoD.transform.position + offset;
    }
}
