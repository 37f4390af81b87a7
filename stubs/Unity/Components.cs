// Stand-in for the Unity engine's built-in components and assets (UnityEngine): physics with sphere
// colliders, cameras, renderers, audio, particle systems, canvas groups and the script attributes.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Every collider is a sphere of its radius around its transform.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            direction = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 to = c.transform.position - origin;
                float along = Vector3.Dot(to, direction);
                float inside = c.radius * c.radius - (Vector3.Dot(to, to) - along * along);
                float distance = along - (float)Math.Sqrt(Math.Max(inside, 0));
                if (inside >= 0 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = origin + direction * distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        /// <summary>Nothing to do: the stand-in simulates no contacts between bodies, and queries ignore this in Unity too.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
        }

        static Collider[] Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0).ToArray();
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position argument is ignored and isKinematic is not checked, so the velocity
            // changes even on a kinematic body and no spin results; Unity's AddForceAtPosition
            // also adds torque from the offset and leaves kinematic bodies unmoved.
            velocity += force * Time.deltaTime / mass;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = local.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float width = height * Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / width / 2, 0.5f + local.y / height / 2, local.z);
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z > 0 && v.z <= farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }
    }

    /// <summary>Visible while its position lies in the main camera's view; the player loop tells the scripts beside it.</summary>
    public class Renderer : Component
    {
        public Material material;
        public bool isVisible { get; internal set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts a fixed one second here, while in Unity length is read-only and comes
        /// from the clip's audio data.
        /// </summary>
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playedAt = -1;

        public bool isPlaying { get { return playedAt >= 0 && clip && Time.time - playedAt < clip.length; } }

        public void Play()
        {
            playedAt = Time.time;
        }
    }

    /// <summary>Plays on awake; time is the seconds played since the last Clear.</summary>
    public class ParticleSystem : Component
    {
        float playedAt, playedBefore;

        public bool isPlaying { get; private set; }
        public float time { get { return playedBefore + (isPlaying ? Time.time - playedAt : 0); } }

        void Awake()
        {
            Play(false);
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren).Where(p => !p.isPlaying))
            {
                p.isPlaying = true;
                p.playedAt = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren).Where(p => p.isPlaying))
            {
                p.playedBefore = p.time;
                p.isPlaying = false;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.playedBefore = 0;
                p.playedAt = Time.time;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is ignored here, so AddComponent adds nothing extra; Unity adds the
        /// required component when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class Tooltip : Attribute
    {
        public Tooltip(string tooltip) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Image image;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    /// <summary>The navmesh is the scene's baked walkable points, all of the "Walkable" area.</summary>
    public static class NavMesh
    {
        public static NavMeshTriangulation baked;

        public static NavMeshTriangulation CalculateTriangulation()
        {
            return baked;
        }

        public static int GetAreaFromName(string areaName)
        {
            return areaName == "Walkable" ? 0 : -1;
        }

        /// <summary>The nearest walkable point within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default(NavMeshHit);
            // Only the baked vertices are candidates, so the hit is the nearest vertex, not the
            // nearest point on a triangle as Unity's SamplePosition gives.
            foreach (Vector3 v in (areaMask & 1) != 0 && baked.vertices != null ? baked.vertices : new Vector3[0])
            {
                float distance = Vector3.Distance(v, sourcePosition);
                if (distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit = new NavMeshHit { position = v, hit = true };
                }
            }
            return hit.hit;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            // Always true here; Unity's Warp returns false when the position is not on the
            // navmesh.
            return true;
        }
    }
}
