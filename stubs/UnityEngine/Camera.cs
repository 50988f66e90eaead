// Stand-in for the Unity engine's Camera and Screen: a perspective camera that turns pixels into
// rays and back. Nothing is rendered.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera on the active object tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>The vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        Vector3 ViewScale()
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(tan * Screen.width / Screen.height, tan, 1f);
        }

        /// <summary>A ray from the near plane through that pixel.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 scale = ViewScale();
            var view = new Vector3((2f * pos.x / Screen.width - 1f) * scale.x, (2f * pos.y / Screen.height - 1f) * scale.y, 1f);
            Vector3 direction = transform.rotation * view;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }

        /// <summary>The pixel under a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 scale = ViewScale();
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((view.x / (view.z * scale.x) + 1f) * 0.5f * Screen.width, (view.y / (view.z * scale.y) + 1f) * 0.5f * Screen.height, view.z);
        }
    }
}
