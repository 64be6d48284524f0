// Plain stand-in for the Unity engine's components (Component, Behaviour, MonoBehaviour, Transform and the
// few built-in components the scripts use). There is no Unity here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; the rest follows on frame time.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            // This runs even on an inactive object, while Unity refuses to start a coroutine there
            // and logs an error.
            Engine.Step(coroutine);
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            // A name that matches no method is dropped silently when due, where Unity logs an
            // error.
            Engine.AddInvoke(this, methodName, time);
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal double resumeTime;
        internal int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Parent and children, local and world position (parent's position plus local; no rotation or scale).</summary>
    public sealed class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                bool wasActive = gameObject.activeInHierarchy;
                SetParentKeepLocal(value);
                position = world;
                Engine.ActiveChanged(gameObject, wasActive);
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = value;
            if (value != null)
                value.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing: it logs what it is asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true once a clip plays, since no clip ever ends here; in Unity it
            // turns false when a non-looping clip finishes.
            isPlaying = clip != null;
            Debug.Log("AudioSource plays " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("AudioSource plays once " + (oneShot == null ? "nothing" : oneShot.name) + (mute ? " (muted)" : ""));
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }
}
