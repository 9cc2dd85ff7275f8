// Stand-in for the Unity engine: objects, components, behaviours and the frame loop that runs
// Start, Update, coroutines, Invoke and tweens over simulated time. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A deep copy with its components, their field values and its children, at the scene root.
        public static GameObject Instantiate(GameObject original)
        {
            // Unlike Unity, the copy keeps the original's name without a (Clone) suffix, and its
            // behaviours never get Awake, where Unity calls it once the copy is active.
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component component in original.mComponents.Skip(1))
            {
                copy.attach((Component)component.MemberwiseClone());
            }
            foreach (Transform child in original.transform.mChildren)
            {
                Instantiate(child.gameObject).transform.SetParent(copy.transform, false);
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// Takes effect at once in this stub and sends no OnDisable, whereas Unity destroys at the
        /// end of the frame, after which the object compares equal to null, which it never does
        /// here.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            foreach (Transform child in obj.transform.mChildren.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in obj.mComponents.OfType<MonoBehaviour>())
            {
                behaviour.StopAllCoroutines();
                PlayLoop.Behaviours.Remove(behaviour);
                behaviour.message("OnDestroy");
            }
            obj.transform.SetParent(null, false);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        private bool mActive = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)mComponents[0];
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only this object's own behaviours stop their coroutines, and no OnEnable or OnDisable is
        /// sent, whereas Unity also stops the coroutines of children that become inactive in the
        /// hierarchy and sends those messages.
        /// </summary>
        public void SetActive(bool value)
        {
            mActive = value;
            if (!value)
            {
                foreach (MonoBehaviour behaviour in mComponents.OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = attach((Component)Activator.CreateInstance(type));
            (component as MonoBehaviour)?.message("Awake");
            return component;
        }

        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();

        internal Component attach(Component component)
        {
            component.gameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.mStarted = false;
                PlayLoop.Behaviours.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount => mChildren.Count;

        public Transform GetChild(int index) => mChildren[index];

        // The child goes last among its new siblings. No world positions are kept here, so the
        // flag changes nothing.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.mChildren.Remove(this);
            parent = newParent;
            newParent?.mChildren.Add(this);
        }

        public int GetSiblingIndex() => parent == null ? 0 : parent.mChildren.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent != null)
            {
                parent.mChildren.Remove(this);
                parent.mChildren.Insert(Math.Clamp(index, 0, parent.mChildren.Count), this);
            }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Always equal to localPosition in this stub, whereas in Unity it is measured from the
        /// anchor reference point, so the two differ unless that point coincides with the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayLoop.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => PlayLoop.Start(this, (IEnumerator)message(methodName), methodName);

        public void StopCoroutine(string methodName) => PlayLoop.Stop(c => c.mOwner == this && c.mName == methodName);

        public void StopAllCoroutines() => PlayLoop.Stop(c => c.mOwner == this);

        public void Invoke(string methodName, float time) => PlayLoop.Invokes.Add((this, methodName, PlayLoop.time + time));

        internal object message(string methodName) => GetType()
            .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal string mName;
        internal IEnumerator mRoutine;
        internal float mResumeAt;
        internal int mFrame;
        internal bool mDone;
    }

    public sealed class WaitForSeconds
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// <summary>
    /// The engine's frame loop, the one call that Unity has no match for: Run lets the given
    /// seconds of play pass in fixed frames of 20 ms, at least one.
    /// </summary>
    public static class PlayLoop
    {
        public const float FrameTime = 0.02f;
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour, string, float)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<DG.Tweening.Tween> Tweens = new List<DG.Tweening.Tween>();
        internal static float time;
        private static int mFrame;

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--)
            {
                time = ++mFrame * FrameTime;
                foreach (MonoBehaviour behaviour in Behaviours.Where(b => !b.mStarted && b.gameObject.activeInHierarchy).ToArray())
                {
                    behaviour.mStarted = true;
                    behaviour.message("Start");
                }
                foreach (MonoBehaviour behaviour in Behaviours.Where(b => b.mStarted && b.gameObject.activeInHierarchy).ToArray())
                {
                    behaviour.message("Update");
                }
                foreach (Coroutine coroutine in Coroutines.ToArray())
                {
                    if (!coroutine.mDone && coroutine.mFrame < mFrame && time + 0.001f >= coroutine.mResumeAt)
                    {
                        step(coroutine);
                    }
                }
                Coroutines.RemoveAll(c => c.mDone);
                foreach (var invoke in Invokes.Where(invoke => time + 0.001f >= invoke.Item3).ToArray())
                {
                    Invokes.Remove(invoke);
                    invoke.Item1.message(invoke.Item2);
                }
                foreach (DG.Tweening.Tween tween in Tweens.ToArray())
                {
                    if (tween.advance(FrameTime) >= 0)
                    {
                        Tweens.Remove(tween);
                    }
                }
            }
        }

        // A coroutine runs to its first yield when started.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { mOwner = owner, mName = name, mRoutine = routine };
            Coroutines.Add(coroutine);
            step(coroutine);
            return coroutine;
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in Coroutines.FindAll(match))
            {
                coroutine.mDone = true;
            }
        }

        private static void step(Coroutine coroutine)
        {
            coroutine.mFrame = mFrame;
            if (!coroutine.mRoutine.MoveNext())
            {
                coroutine.mDone = true;
            }
            coroutine.mResumeAt = time + ((coroutine.mRoutine.Current as WaitForSeconds)?.mSeconds ?? 0f);
        }
    }
}
