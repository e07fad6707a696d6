using UnityEngine;

/// <summary>
/// Keeps the camera with the object that it follows: the camera's rig, its parent, stands at the
/// object plus m_offset, lifted further by moveOffsetMax, which MainGame widens as the crowd grows.
/// </summary>
public class CameraFlow : MonoBehaviour {
    public Vector3 m_offset = new Vector3(0, 20, 0);
    public float moveOffsetMax = 0;
    private Transform m_flowObj;

    public void InitFlowObj(Transform obj) {
        m_flowObj = obj;
    }

    public void ClearFlowObj() {
        m_flowObj = null;
    }

    void LateUpdate() {
        if (m_flowObj) {
            transform.parent.position = m_flowObj.position + m_offset + new Vector3(0, moveOffsetMax, 0);
        }
    }
}
