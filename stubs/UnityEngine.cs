// A plain stand-in for the Unity engine, not Unity itself: only the types and members that src/ calls,
// plus the engine's side that the example host drives (scenes by build index, keys, the frame loop, plain box physics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    }

    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public class Transform {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public enum KeyCode { Space, R, Escape, P, KeypadPlus, KeypadMinus }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Time {
        public static float timeScale = 1;
    }

    public static class Debug {
        /// <summary>
        /// Writes to standard output, not to Unity's console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        /// <summary>
        /// This stub only sets a flag for the host to read, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Engine.HasQuit = true;
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Component {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal bool started;

        internal Component Copy() => (Component)MemberwiseClone();
    }

    // A box: the position plus or minus half of localScale.
    public class Collider : Component {
        public bool isTrigger;
    }

    public class Rigidbody : Component {
        public float mass = 1;
        public Vector3 velocity;
        internal Vector3 force;

        public void AddForce(float x, float y, float z) => force += new Vector3(x, y, z);

        /// <summary>
        /// The stub ignores upwardsModifier, unlike Unity, which uses it to give the explosion's
        /// push an upward lift.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > 0 && distance < explosionRadius) {
                force += away * (explosionForce * (1 - distance / explosionRadius) / distance);
            }
        }
    }

    public class MonoBehaviour : Component {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void Destroy(GameObject obj) => obj.destroyed = true;

        /// <summary>
        /// Only the object's own components are copied here. Unity's Instantiate also copies the
        /// child objects, which this stub leaves behind.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var part in original.components) {
                copy.Attach(part.Copy()).started = false;
            }
            return Engine.Add(copy);
        }
    }

    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public GameObject parent;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name, params Component[] parts) {
            this.name = name;
            foreach (var part in parts) {
                Attach(part);
            }
        }

        // Not active when it or any parent is hidden, or once it is destroyed.
        public bool activeInHierarchy => active && !destroyed && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component part) {
            part.gameObject = this;
            components.Add(part);
            return part;
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the method of that name, public or not, on each of this object's scripts that has one.
        public void SendMessage(string method, params object[] args) {
            // A method name that no script has is passed over silently here. Unity's SendMessage,
            // by default, logs an error when nothing receives it.
            components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Call(s, method, args));
        }

        public static implicit operator bool(GameObject obj) => obj is not null && !obj.destroyed;
    }

    // The engine's side: what Unity itself would do between the scripts' calls.
    public static class Engine {
        public const float Step = 0.02f;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static bool HasQuit;
        internal static int activeScene, pendingScene = -1;
        static double clock;
        static readonly List<(MonoBehaviour owner, IEnumerator steps, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

        public static GameObject Add(GameObject obj) {
            Objects.Add(obj);
            return obj;
        }

        // Runs a coroutine on to its next yield; a WaitForSeconds holds it that long in scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator steps) {
            if (steps.MoveNext()) {
                routines.Add((owner, steps, clock + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Call(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

        static List<MonoBehaviour> Scripts() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame() {
            if (pendingScene >= 0) {
                Objects.Clear();
                routines.Clear();
                activeScene = pendingScene;
                pendingScene = -1;
                Scenes[activeScene]();
            }
            float dt = Step * Time.timeScale;
            clock += dt;
            if (dt > 0) {
                Physics(dt);
            }
            foreach (var script in Scripts().Where(s => !s.started)) {
                script.started = true;
                Call(script, "Start");
            }
            Scripts().ForEach(s => Call(s, "Update"));
            foreach (var routine in routines.ToList()) {
                if (!routine.owner.gameObject.activeInHierarchy) {
                    routines.Remove(routine);
                } else if (clock >= routine.at - 1e-4) {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.steps);
                }
            }
            Scripts().ForEach(s => Call(s, "LateUpdate"));
            Objects.RemoveAll(o => o.destroyed);
            Keys.Clear();
        }

        /// <summary>
        /// This does far less than Unity's physics. Bodies only land on the tops of static boxes,
        /// and nothing blocks sideways movement or contact between bodies. No collision messages
        /// are sent. OnTriggerEnter goes only to the trigger's object, not also to the moving body
        /// as in Unity.
        /// </summary>
        static void Physics(float dt) {
            var boxes = Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            foreach (var body in Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList()) {
                var self = body.gameObject.GetComponent<Collider>();
                body.velocity += body.force * (Step / body.mass);
                body.force = default;
                body.velocity.y -= 9.81f * dt;
                Vector3 from = body.transform.position, to = from + body.velocity * dt;
                float half = body.transform.localScale.y / 2;
                // A body moving down onto the top of a solid box (a collider with no Rigidbody) rests on it.
                foreach (var box in boxes.Where(b => !b.isTrigger && b.gameObject.GetComponent<Rigidbody>() == null)) {
                    float top = box.transform.position.y + box.transform.localScale.y / 2;
                    if (from.y - half >= top - 1e-3f && to.y - half < top && Overlaps(self, new Vector3(to.x, top + half - 1e-3f, to.z), box)) {
                        to.y = top + half;
                        body.velocity.y = 0;
                    }
                }
                body.transform.position = to;
                foreach (var trigger in boxes.Where(b => b.isTrigger && b != self)) {
                    if (!Overlaps(self, from, trigger) && Overlaps(self, to, trigger)) {
                        trigger.gameObject.SendMessage("OnTriggerEnter", self);
                    }
                }
            }
        }

        static bool Overlaps(Collider a, Vector3 at, Collider b) {
            Vector3 reach = (a.transform.localScale + b.transform.localScale) * 0.5f, p = b.transform.position;
            return Math.Abs(at.x - p.x) < reach.x && Math.Abs(at.y - p.y) < reach.y && Math.Abs(at.z - p.z) < reach.z;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        // Loads at the start of the next frame, as Unity does.
        public static void LoadScene(int sceneBuildIndex) {
            if (Engine.Scenes.ContainsKey(sceneBuildIndex)) {
                Engine.pendingScene = sceneBuildIndex;
            } else {
                Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }
}
