// Stand-in for the Unity engine (UnityEngine): Camera. Nothing is drawn; the camera projects between
// screen, viewport and world, perspective or orthographic, from its transform's position and rotation
// (it looks along its forward), its field of view or orthographic size, and the screen's aspect.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Nothing is drawn.
        public void Render() { }

        // The first enabled camera tagged MainCamera, else the first enabled camera, on an active object.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineLoop.AllObjects())
                {
                    Camera cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (cam == null || !cam.enabled) continue;
                    if (go.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        // Half the view's height and width at distance 1 (perspective) or in all (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = orthographic ? HalfHeight : HalfHeight * local.z;
            return new Vector3(0.5f + 0.5f * local.x / (scale * aspect), 0.5f + 0.5f * local.y / scale, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = orthographic ? HalfHeight : HalfHeight * position.z;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * scale * aspect, (position.y / Screen.height * 2f - 1f) * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        // From the near plane, through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
