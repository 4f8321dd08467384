/*
 * Waits SecondsUntilFall seconds, then adds a Rigidbody of mass 100, handing the object to physics
 * so it falls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallDownAfterX : MonoBehaviour {

    private Rigidbody rb;
    public float SecondsUntilFall = 20f;

    // Start is called before the first frame update
    void Start() {
        StartCoroutine(FallDown(SecondsUntilFall));
    }

    IEnumerator FallDown(float secondsToWait) {
        // Scaled time, so pausing through a timeScale of 0 also delays the fall.
        yield return new WaitForSeconds(secondsToWait);
        rb = gameObject.AddComponent<Rigidbody>();
        rb.mass = 100f;
    }
}
