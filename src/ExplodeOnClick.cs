using UnityEngine;

public class ExplodeOnClick : MonoBehaviour {

    public GameObject explosionParticles;
    public float explosionForce = 1f;
    public float explosionRadius = 10f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Needs a Rigidbody on this object; the explosion only pushes this body, centred on itself,
    /// with no upward modifier.
    /// </summary>
    void OnMouseUpAsButton() {
        Debug.Log("clicked");

        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        rb.AddExplosionForce(explosionForce, transform.position, explosionRadius, 0);

        // The particle object is spawned but never destroyed here.
        Instantiate(explosionParticles, transform.position, transform.rotation);
    }

   
}
