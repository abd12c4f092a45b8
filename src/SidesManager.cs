using UnityEngine;

/// <summary>
/// Start and Update are empty; the component adds no behaviour.
/// </summary>
public class SidesManager : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
