using UnityEngine;

public class DeleteOnPosition : MonoBehaviour {

    public float deleteOnYPosition = -10f;
    public float deleteOnXPosition = -500f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        
        // Either limit alone is enough to remove the object.
        if (transform.position.y < deleteOnYPosition || transform.position.x < deleteOnXPosition) {
            Destroy(gameObject);
        }
    }

}
