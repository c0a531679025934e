// Stand-in for Unity, written to run this game's scripts here; not Unity's code.
// Art, sound, camera and 2D physics components. Nothing is drawn or heard: the host reads them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class AudioSource : Component
    {
        /// <summary>The names of the clips played since the host last took them.</summary>
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;

        public void Play() => played.Add(clip?.name);

        public void PlayOneShot(AudioClip clip) => played.Add(clip?.name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>A screen point is the world point of the same x and y.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);

        /// <summary>Stops the body; nothing here moves it but MovePosition, so waking has nothing to undo.</summary>
        public void Sleep() => linearVelocity = Vector2.zero;

        public void WakeUp() { }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector3 point) =>
            System.Math.Abs(point.x - transform.position.x) < size.x / 2 && System.Math.Abs(point.y - transform.position.y) < size.y / 2;

        internal bool Overlaps(BoxCollider2D other) =>
            System.Math.Abs(other.transform.position.x - transform.position.x) < (size.x + other.size.x) / 2
            && System.Math.Abs(other.transform.position.y - transform.position.y) < (size.y + other.size.y) / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The enabled collider under the ray's point on an active object, nearest the camera (lowest z).</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray) => new RaycastHit2D
        {
            collider = Engine.Colliders().Where(c => c.Contains(ray.origin)).OrderBy(c => c.transform.position.z).FirstOrDefault()
        };
    }
}
