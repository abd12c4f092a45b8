/*
 * Shows the message when the component is enabled, then hides it and disables the component after
 * switchOffTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashText : MonoBehaviour {
    public Text message;

    float endTime;
    public float flashSpeed = 1;
    public float switchOffTime = 3;

    private void OnEnable() {
        message.enabled = true;
        // Invoke finds OnDisable by its name.
        Invoke("OnDisable", switchOffTime);
    }

    private void OnDisable() {
        message.enabled = false;
        enabled = false;
    }
}
