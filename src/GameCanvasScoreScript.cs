using UnityEngine;
using UnityEngine.UI;

public class GameCanvasScoreScript : MonoBehaviour {

    private GameObject playerBall;
    private GameObject scoreText;
    private Text score;
    private int pscore;
    // Start is called before the first frame update
    void Start() {
        scoreText = GameObject.Find("ScoreText");
        score = scoreText.GetComponent<Text>();
        playerBall = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update() {
        // Score is the ball's x position truncated toward zero, so 12.9 shows as 12.
        pscore = (int) playerBall.transform.position.x;
        score.text = "Score: " + pscore;
    }
}
