using UnityEngine;

public class PlayerAnimator : MonoBehaviour {
    public Rigidbody2D rb;
    public Animator animator;
    public SpringJoint2D joint;
    int leanValueHash;
    int deadHash;

    // Start is called before the first frame update
    void Start() {
        leanValueHash = Animator.StringToHash("LeanValue");
        deadHash = Animator.StringToHash("isDead");
    }

    // Update is called once per frame
    void Update() {
        // The joint becomes null once a hit destroys it. The dead flag is then set once and this
        // component stops updating.
        if (joint != null) {
            animator.SetFloat(leanValueHash, rb.velocity.x);
        } else {
            animator.SetBool(deadHash, true);
            enabled = false;
        }
    }
}
