// Stand-in for the Unity engine, not Unity itself: the value types and built-in components that the
// game's scripts use. Colliders are spheres; a NavMeshAgent drives straight to its destination.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Touches(Vector3 position, float reach) => Vector3.Distance(transform.position, position) <= radius + reach;
    }

    public class NavMeshAgent : Component
    {
        bool stopped;
        public Vector3 destination;
        public float speed = 3.5f;

        public void Stop() => stopped = true;

        public void Resume() => stopped = false;

        internal void Move()
        {
            Vector3 way = destination - transform.position;
            float reach = speed * Time.deltaTime;
            if (!stopped)
            {
                transform.position = way.magnitude <= reach ? destination : transform.position + way.normalized * reach;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only logs the clip's name and ignores volumeScale in this stub, unlike Unity, which
        /// plays the clip's audio.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("Playing " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                {
                    shown = value;
                    // Prints each new text to the console unless a scene is being built, unlike
                    // Unity, which only redraws the label.
                    Engine.Show(name + ": " + value);
                }
            }
        }
    }

    public class Image : Component
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }
}
