using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EBoDController : MonoBehaviour {

    public int deathPositionY = -10;
    public int deathPositionX = -200;
    public int startingForceX = 1;
    public int jumpForceX = 10;
    public int jumpForceY = 20;
    public float jumpCooldDownInSeconds = 1f;
    public float forwardPushInterval = 1f;
    private GameObject gameManagerObject;
    private GameManagerScript gameManagerScript;
    private Rigidbody rb;
    private bool hasJumped;
    
    // Start is called before the first frame update
    void Start() {
        gameManagerObject = GameObject.Find("GameManagerObject");
        gameManagerScript = gameManagerObject.GetComponent<GameManagerScript>();
        rb = gameObject.GetComponent<Rigidbody>();
        rb.AddForce(startingForceX, 0 ,0);
        hasJumped = false;
        StartCoroutine(RampUpTheSpeed(forwardPushInterval));
    }

    // Update is called once per frame
    void Update() {
        
        // Checked every frame while below the limit; LooseGame ignores repeat calls once the game
        // is over.
        if (transform.position.y < deathPositionY || transform.position.x < deathPositionX) {
            gameManagerScript.LooseGame();
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            JumpUp();
        }
    }

    /// <summary>
    /// Clicking the ball itself triggers a jump, like pressing space.
    /// </summary>
    void OnMouseUpAsButton() {
        JumpUp();
    }

    void JumpUp() {
        // Blocks further jumps until the cooldown coroutine clears the flag.
        if (!hasJumped) {
            hasJumped = true;
            rb.AddForce(jumpForceX, jumpForceY, 0);
            StartCoroutine(JumpCoolDown(jumpCooldDownInSeconds));
        }
    }

    IEnumerator JumpCoolDown(float jumpCD) {
        yield return new WaitForSeconds(jumpCD);
        hasJumped = false;
    }

    /// <summary>
    /// Runs for as long as the ball lives: after each interval it pushes forward by the current x
    /// position, so the push grows with distance travelled.
    /// </summary>
    IEnumerator RampUpTheSpeed(float pushInterval) {
        while (true) {
            yield return new WaitForSeconds(pushInterval);
            rb.AddForce(gameObject.transform.position.x, 0, 0);
        }
    }

  
}
