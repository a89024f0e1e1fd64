// Stand-in for the game engine: an orthographic camera looking straight down on a fixed portrait screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 600f;
        internal const float ScreenHeight = 1000f;

        public float orthographicSize = 5f;

        // The enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float PixelsPerUnit { get { return ScreenHeight / (2f * orthographicSize); } }

        // Screen up is world +z; z of a screen point is the depth below the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + ScreenWidth / 2f, (p.z - c.z) * PixelsPerUnit + ScreenHeight / 2f, c.y - p.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - ScreenWidth / 2f) / PixelsPerUnit, c.y - s.z, c.z + (s.y - ScreenHeight / 2f) / PixelsPerUnit);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), new Vector3(0, -1, 0));
        }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            orthographicSize = ((Camera)src).orthographicSize;
        }
    }
}
