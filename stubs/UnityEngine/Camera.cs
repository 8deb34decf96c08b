// Stand-in for Unity's Camera (UnityEngine). Nothing is drawn; the screen <-> world mapping is that of an
// orthographic camera looking down +z from its position: orthographicSize world units from the centre of
// its pixel rect to its top edge.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The camera tagged MainCamera, else the first active camera, else null.
        public static Camera main
        {
            get
            {
                Camera[] all = FindObjectsOfType<Camera>();
                foreach (Camera c in all) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                foreach (Camera c in all) if (c.enabled) return c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; } }

        float PixelsPerUnit { get { return pixelHeight / 2f / orthographicSize; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            Vector2 c = pixelRect.center;
            return new Vector3(c.x + d.x * PixelsPerUnit, c.y + d.y * PixelsPerUnit, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 c = pixelRect.center;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - c.x) / PixelsPerUnit, p.y + (position.y - c.y) / PixelsPerUnit, p.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
        }
    }
}
