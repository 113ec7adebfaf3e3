// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours, physics, audio and the
// animator, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        const float Deg = (float)(180 / Math.PI);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Unity's order: about z, then x, then y, in degrees.
        public static Quaternion Euler(Vector3 e) => Axis(0, 1, 0, e.y) * Axis(1, 0, 0, e.x) * Axis(0, 0, 1, e.z);

        static Quaternion Axis(float x, float y, float z, float degrees)
        {
            float s = (float)Math.Sin(degrees / Deg / 2);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(degrees / Deg / 2));
        }

        public Vector3 eulerAngles => new Vector3((float)Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1)) * Deg,
            (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * Deg, (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * Deg);

        public static Quaternion LookRotation(Vector3 forward) => Euler(new Vector3((float)-Math.Asin(forward.y / forward.magnitude) * Deg, (float)Math.Atan2(forward.x, forward.z) * Deg, 0));

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static float Angle(Quaternion a, Quaternion b) => (float)Math.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * 2 * Deg;

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = Dot(a, b), sign = dot < 0 ? -1 : 1, angle = (float)Math.Acos(Math.Min(Math.Abs(dot), 1));
            if (angle < 1e-4f)
                return b;
            float wa = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle)), wb = sign * (float)(Math.Sin(t * angle) / Math.Sin(angle));
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color magenta => new Color(1, 0, 1);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>
        /// Only "Ground" has a layer here, 8, and every other name gives -1; Unity looks names up
        /// in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Ground" ? 8 : -1;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    // The one collider that the lines meet: flat ground of the "Ground" layer at height 0.
    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit { point = start + (end - start) * (start.y / (start.y - end.y)) };
            return (layerMask & 1 << LayerMask.NameToLayer("Ground")) != 0 && start.y <= 0 != end.y <= 0;
        }
    }

    public class Collider : Behaviour
    {
    }

    // A trigger.
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    // A body.
    public class CapsuleCollider : Collider
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Records the clip in played instead of sounding it; Unity plays the clip and keeps no
        /// such list.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class ScriptableObject : Object
    {
    }

    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // What Unity keeps in the animator controller asset, set by the scene: how long a state plays,
    // the event it sends and when, the state it goes on to and the behaviours it carries.
    public class AnimatorState
    {
        public string name, eventName, next;
        public float length = 1, eventTime;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    public class Animator : Behaviour
    {
        public AnimatorState[] states = new AnimatorState[0];
        private AnimatorState current;
        private float timer;

        // The controller's transitions by parameter are not played.
        public void SetInteger(string name, int value)
        {
        }

        public void Play(string stateName)
        {
            current = states.FirstOrDefault(s => s.name == stateName);
            timer = 0;
            foreach (StateMachineBehaviour behaviour in current?.behaviours ?? new StateMachineBehaviour[0])
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        internal void Advance(float step)
        {
            if (current == null)
                return;
            timer += step;
            if (current.eventName != null && timer >= current.eventTime && timer - step < current.eventTime)
                gameObject.SendMessage(current.eventName);
            if (timer >= current?.length && current.next != null)
                Play(current.next);
        }
    }
}
