// Stand-in for the Unity engine (UnityEngine): the built-in components and assets that the scripts
// use. Renderers only hold what they would draw; nothing is rendered.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, scale));
            }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material { name = "Default-Material" };
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip that was last faded in.</summary>
        internal string m_playing;

        public void CrossFade(string animation) => m_playing = animation;
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        static Camera s_main;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                if (s_main != null && s_main.isActiveAndEnabled && s_main.tag == "MainCamera")
                {
                    return s_main;
                }
                s_main = null;
                foreach (GameObject go in Engine.s_live)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && cam != null && cam.isActiveAndEnabled)
                    {
                        s_main = cam;
                        break;
                    }
                }
                return s_main;
            }
        }

        /// <summary>
        /// A plain top-down projection around the camera: the ground under it is the screen's
        /// centre, origin bottom-left, y growing with world z; z is the height above the point.
        /// The higher the camera, the more of the ground the screen holds.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float height = cam.y - position.y;
            float pixelsPerUnit = Engine.screenHeight / (2f * height);
            return new Vector3(Engine.screenWidth / 2f + (position.x - cam.x) * pixelsPerUnit,
                Engine.screenHeight / 2f + (position.z - cam.z) * pixelsPerUnit, height);
        }
    }
}
