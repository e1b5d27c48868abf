// Stand-in for the Unity engine, not the engine itself: the values, the components as plain data that the
// scripts set and the host reads, and the engine's statics. No physics, rendering or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = MathF.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        // Set by the host
        public static Vector3 mousePosition;
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// This stub only sets the flag that the host reads; Unity would close the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored, so AddComponent adds no required component, unlike Unity, which
        /// adds it.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool freezeRotation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
    }

    public class Collider : Component { }

    public class Light : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // The triggers set, for the host to play the clip that each one starts
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}
