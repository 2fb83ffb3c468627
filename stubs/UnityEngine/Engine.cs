// Stand-in for the Unity engine: the scene and the frame it runs. The host builds objects, holds
// buttons and axes on Input, and runs frames of 0.02 s of game time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int resumeFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static int frame;

        // A prefab stays out of the scene; Instantiate puts copies of it in.
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            return obj;
        }

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            Time.time = 0f;
            Input.ReleaseAll();
            Random.InitState(0);
        }

        /// <summary>
        /// Every call advances exactly 0.02 s and runs FixedUpdate exactly once, between Start and
        /// the position step; in Unity FixedUpdate follows its own timestep, zero or more times per
        /// frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            Input.NextFrame();

            foreach (MonoBehaviour behaviour in behaviours().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours().Where(b => b.started).ToList()) send(behaviour, "FixedUpdate");
            physics();
            foreach (MonoBehaviour behaviour in behaviours().Where(b => b.started).ToList()) send(behaviour, "Update");

            foreach (Routine routine in routines.ToList())
            {
                if (routine.resumeFrame <= frame && routines.Remove(routine) && routine.owner.gameObject.activeInHierarchy) step(routine);
            }

            foreach (GameObject obj in objects.Where(o => o.destroyed).ToList()) remove(obj);
        }

        internal static void StartCoroutine(MonoBehaviour owner, string methodName)
        {
            IEnumerator body = (IEnumerator)method(owner, methodName).Invoke(owner, null);
            step(new Routine { owner = owner, body = body });
        }

        // Runs a coroutine to its next yield and puts it back to wait.
        private static void step(Routine routine)
        {
            if (!routine.body.MoveNext()) return;
            int wait = routine.body.Current is WaitForSeconds w ? (int)System.Math.Ceiling(w.seconds / Time.deltaTime - 0.001) : 1;
            routine.resumeFrame = frame + System.Math.Max(wait, 1);
            routines.Add(routine);
        }

        private static List<MonoBehaviour> behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static MethodInfo method(object target, string name) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // Calls the message on the behaviour if it has it and its object is still active.
        private static void send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour.gameObject.activeInHierarchy) method(behaviour, message)?.Invoke(behaviour, args.Length == 0 ? null : args);
        }

        private static void physics()
        {
            foreach (GameObject obj in objects.Where(o => o.activeInHierarchy))
            {
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                Vector3 p = obj.transform.position;
                obj.transform.position = new Vector3(p.x + body.velocity.x * Time.deltaTime, p.y + body.velocity.y * Time.deltaTime, p.z);
            }

            List<Collider2D> colliders = objects.Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
                    float reach = colliders[i].radius + colliders[j].radius;
                    // Any two active circles closer than their summed radii exchange trigger
                    // messages even when neither has a Rigidbody2D, and only an object's first
                    // Collider2D counts; in Unity a pair needs a Rigidbody2D to trigger, and every
                    // collider on an object counts.
                    if ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < reach * reach) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) trigger(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) trigger(pair, "OnTriggerExit2D");
            touching = now;
        }

        // The message goes to every behaviour on each of the two objects, with the other's collider.
        private static void trigger((Collider2D, Collider2D) pair, string message)
        {
            foreach (MonoBehaviour behaviour in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) send(behaviour, message, pair.Item2);
            foreach (MonoBehaviour behaviour in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) send(behaviour, message, pair.Item1);
        }

        // A destroyed object leaves with its children and coroutines.
        private static void remove(GameObject obj)
        {
            objects.Remove(obj);
            routines.RemoveAll(r => r.owner.gameObject == obj);
            touching.RemoveWhere(p => p.Item1.gameObject == obj || p.Item2.gameObject == obj);
            foreach (Transform child in obj.transform.childList.ToList()) remove(child.gameObject);
        }
    }
}
