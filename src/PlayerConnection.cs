/*
 * Draws a line from each player to the body its spring joint connects to. The line's colour shifts
 * from safeColor toward breakingColor as the joint's reaction force nears its break force. A hard
 * collision with anything not named Boat, or any trigger entry, destroys the joint. Once the joint
 * is gone, Update hides the line, disables the component and raises jointBroke.
 */
using UnityEngine;
using UnityEngine.Events;
[RequireComponent(typeof(LineRenderer))]
public class PlayerConnection : MonoBehaviour {
    LineRenderer line;
    SpringJoint2D joint;
    public Renderer[] playerColorMesh;
    Color m_PlayerColor;

    public Color playerColor {
        get { return m_PlayerColor; }
        set {
            m_PlayerColor = value;
            foreach (var renderer in playerColorMesh)
                renderer.material.color = value;
        }
    }


    public float breakImpact = 1;
    public Color safeColor = Color.green;
    public Color breakingColor = Color.red;

    public UnityEvent jointBroke;

    public void Start() {
        joint = GetComponent<SpringJoint2D>();
        line = GetComponent<LineRenderer>();

    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.name == "Boat")
            return;
        if (collision.relativeVelocity.magnitude > breakImpact) {
            print("Impact " + breakImpact);
            var j = GetComponent<SpringJoint2D>();
            if (j)
                Destroy(j);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        print("Impact " + breakImpact);
        var j = GetComponent<SpringJoint2D>();
        if (j)
            Destroy(j);
    }
    void Update() {

        // The joint is cached in Start, and this Unity null check becomes true after Destroy
        // removes it.
        if (joint != null) {
            line.numPositions = 2;
            line.SetPosition(0, transform.position);
            line.SetPosition(1, joint.connectedBody.position);
            // A reaction force at half the break force gives safeness 0.5, a colour midway between
            // the two; Color.Lerp clamps values above 1.
            var safeness = joint.reactionForce.magnitude / joint.breakForce;
            var c = Color.Lerp(safeColor, breakingColor, safeness);
            line.startColor = line.endColor = c;
        } else {
            line.enabled = false;
            enabled = false;
            jointBroke.Invoke();

        }

    }
}
