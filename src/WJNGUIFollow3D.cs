/*
 * Keeps this NGUI element over a 3D object each frame. It projects a world point through the main
 * camera to screen space, adds a dp offset, and maps the result back through the NGUI camera. If
 * both are set, the collider wins and its top centre is used.
 */
using UnityEngine;

/// <summary>
/// 讓 NGUI 的視窗跟隨一個 3D 物體
/// </summary>
public class WJNGUIFollow3D : MonoBehaviour
{
	public Transform Follow3DTransform = null;
    public Collider Follow3DCollider = null;
    public Vector3 Padding3D = Vector3.zero;
    public Vector3 PaddingScreenDp = Vector3.zero;
    private Camera m_mainCamera = null;
    private Camera m_nguiCamera = null;
    private Vector3 m_posScreen = Vector3.zero;
    private Vector3 m_posNgui = Vector3.zero;
    private Transform m_nguiTransform;

    void Start()
    {
        m_mainCamera = Camera.main;
        m_nguiCamera = UICamera.mainCamera;
        m_nguiTransform = transform;
    }
	
	void Update ()
    {
        Follow3D();
	}

    void Follow3D()
    {
        Vector3 follow3DPoint;
        if (Follow3DCollider)
        {
            Bounds b = Follow3DCollider.bounds;
            // Top-centre of the collider's world bounds, so the UI sits above the object rather
            // than at its middle.
            follow3DPoint = b.center + new Vector3(0, b.extents.y, 0);
        }
        else if (Follow3DTransform)
        {
            follow3DPoint = Follow3DTransform.position;
        }
        else
        {
            return;
        }
        m_posScreen = m_mainCamera.WorldToScreenPoint(follow3DPoint + Padding3D) + WJUtils.Dp2Pixel(PaddingScreenDp);
        // Zeroing z places the result on the NGUI camera's near plane.
        m_posScreen.z = 0;
        m_posNgui = m_nguiCamera.ScreenToWorldPoint(m_posScreen);
        m_nguiTransform.position = m_posNgui;
    }

    public void Refresh()
    {
        // Comparing with false uses Unity's object truthiness, so missing or destroyed cameras are
        // looked up again; this lets Refresh run before Start.
        if (m_mainCamera == false)
        {
            m_mainCamera = Camera.main;
        }

        if (m_nguiCamera == false)
        {
            m_nguiCamera = UICamera.mainCamera;
        }
        if (m_nguiTransform == null)
        {
            m_nguiTransform = transform;
        }
        Follow3D();
    }
}
