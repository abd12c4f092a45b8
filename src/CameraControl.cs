/*
 * Each Update moves the camera to the mean of its targets' positions, keeping its own depth, then
 * fits the orthographic size around them; with no targets it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Centres the camera on its targets and sizes it so that every target stays in view.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraControl : MonoBehaviour {
    public List<Transform> m_Targets;
    public float m_MinSize = 5;
    public float m_ScreenEdgeBuffer = 2;
    Camera m_Camera;

    void Start() {
        m_Camera = GetComponent<Camera>();
    }

    void Update() {
        if (m_Targets.Count == 0)
            return;
        var centre = new Vector3();
        foreach (var target in m_Targets)
            centre += target.position;
        centre /= m_Targets.Count;
        centre.z = transform.position.z;
        transform.position = centre;

        var size = 0f;
        foreach (var target in m_Targets) {
            var offset = target.position - centre;
            // Horizontal offsets are divided by the aspect to compare with half-heights: 16 units
            // across at 16:9 needs 9, and 9 plus the buffer of 2 gives a size of 11.
            size = Mathf.Max(size, Mathf.Abs(offset.y), Mathf.Abs(offset.x) / m_Camera.aspect);
        }
        m_Camera.orthographicSize = Mathf.Max(m_MinSize, size + m_ScreenEdgeBuffer);
    }
}
