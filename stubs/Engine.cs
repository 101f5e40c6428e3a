// Stand-in for the Unity engine: transforms, time, input, physics, camera and the components the scripts
// drive. Sounds, sprites and textures are blank placeholder objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Transforms have no parents: every position and rotation is in world space.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Vector3 eulerAngles
        {
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            set => eulerAngles = value;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            var direction = (target.position - position).normalized;
            double toDegrees = 180 / Math.PI;
            rotation = Quaternion.Euler((float)(-Math.Asin(direction.y) * toDegrees), (float)(Math.Atan2(direction.x, direction.z) * toDegrees), 0);
        }
    }

    /// <summary>
    /// deltaTime is the frame's length times timeScale; time adds it up.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static float GetAxisRaw(string axisName)
        {
            return Host.axes.TryGetValue(axisName, out var value) ? value : 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Host.down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Host.up.Contains(KeyCode.Mouse0 + button);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Hits the nearest sphere collider within maxDistance. A ray that starts inside a sphere does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var ray = direction.normalized;
            foreach (var sphere in Host.Live<SphereCollider>())
            {
                var offset = origin - sphere.transform.position;
                float along = Vector3.Dot(offset, ray);
                float outside = Vector3.Dot(offset, offset) - sphere.radius * sphere.radius;
                float discriminant = along * along - outside;
                if (outside <= 0 || discriminant < 0)
                    continue;
                float distance = -along - (float)Math.Sqrt(discriminant);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    /// <summary>
    /// Mass 1 and no gravity. A non-kinematic body moves by its velocity after the Updates.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>
        /// Force acts for one fixed step of 0.02 s; VelocityChange adds to the velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.VelocityChange ? force : force * 0.02f;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Live<Camera>().FirstOrDefault(camera => camera.enabled && camera.CompareTag("MainCamera"));

        /// <summary>
        /// A perspective projection with a 60 degree vertical field of view over a 1920 x 1080 screen; z is
        /// the depth in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(Math.PI / 6);
            var local = new Vector3((position.x / 1920 - 0.5f) * 2 * halfHeight * 1920 / 1080, (position.y / 1080 - 0.5f) * 2 * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Color color;
    }

    /// <summary>
    /// Plays from the start. Pause keeps it alive, Stop ends it.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }

        public void Stop(bool withChildren)
        {
            isPlaying = isPaused = false;
        }

        public bool IsAlive(bool withChildren)
        {
            return isPlaying || isPaused;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// Keeps its bool parameters; the clips they would start are not played.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var value) && value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Tells the host to stop.
        /// </summary>
        public static void Quit()
        {
            Host.quit = true;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight to its destination at its speed; there is no NavMesh.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Walk()
        {
            if (destination == null)
                return;
            var way = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination.Value : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Ends the current scene, whose objects leave the loop, and makes the index the loaded scene, which
        /// the host then builds.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in Host.objects.ToList())
                Object.Destroy(gameObject);
            Host.scene = sceneBuildIndex;
        }
    }
}

namespace Cinemachine
{
    /// <summary>
    /// Only its enabled flag: the camera blend and noise it drives are not rendered.
    /// </summary>
    public class CinemachineVirtualCamera : UnityEngine.Behaviour
    {
    }
}
