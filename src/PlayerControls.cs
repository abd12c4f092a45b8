/*
 * On each physics step, sets horizontal velocity from the two assigned keys and leaves vertical
 * velocity unchanged; a gizmo draws the velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerControls : MonoBehaviour {
    public KeyCode left;
    public KeyCode right;
    Rigidbody2D rb;
    public float strength = 1;
    // Start is called before the first frame update
    void Start() {

        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate() {

        var speed = rb.velocity;
        speed.x = Input.GetKey(right) ? strength : 0;
        // Holding both keys gives zero, and holding only left gives -strength.
        speed.x -= Input.GetKey(left) ? strength : 0;
        rb.velocity = speed;
    }

    private void OnDrawGizmos() {
        if (rb == null)
            return;
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, rb.velocity * 2);
    }
}
