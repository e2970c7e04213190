// Stand-in for Unity's Camera: its settings, Camera.main / allCameras over the enabled cameras in the scene, and
// the screen/viewport/world conversions computed for real from its transform (orthographic or perspective, no
// lens shift). The screen size comes from Screen. Nothing is rendered.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Enabled cameras on active objects, by depth.
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToArray();
        // The first enabled camera tagged "MainCamera".
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));

        // Half the view's height at distance d.
        float HalfHeight(float d) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0) * d;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hy = HalfHeight(v.z), hx = hy * aspect;
            var local = new Vector3((v.x * 2f - 1f) * hx, (v.y * 2f - 1f) * hy, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect p = pixelRect; return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));

        // From the near plane through the point: along the view for orthographic, away from the eye for perspective.
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}
