// Stand-in for Unity's vectors, colours, camera and physics: box colliders, rigidbodies that move by
// their velocity, trigger messages and rays. The camera looks straight down the y axis. Only what the
// scripts and the example call.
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

        public static Vector3 zero
        {
            get { return new Vector3(); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// A vector too short to have a direction becomes zero.
        /// </summary>
        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this / length : zero;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>
    /// An orthographic camera looking straight down: screen x follows world x, screen y world z, and a
    /// screen point's z is its depth below the camera.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        float PixelsPerUnit
        {
            get { return Screen.height / (2 * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - eye.x) * PixelsPerUnit, Screen.height / 2f + (position.z - eye.z) * PixelsPerUnit, eye.y - position.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit, eye.y - position.z, eye.z + (position.y - Screen.height / 2f) / PixelsPerUnit);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, -1, 0));
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force / mass;
        }
    }

    /// <summary>
    /// A box of the given size centred on its object.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
        }
    }

    public static class Physics
    {
        static HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

        /// <summary>
        /// Rays here look straight down, as the camera does: the hit is the highest box under the origin.
        /// They pass through triggers, as with Physics.queriesHitTriggers off.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.NegativeInfinity;
            foreach (Collider box in Object.FindObjectsOfType<Collider>())
            {
                Vector3 centre = box.transform.position;
                float top = centre.y + box.size.y / 2;
                if (!box.isTrigger && Math.Abs(origin.x - centre.x) * 2 <= box.size.x && Math.Abs(origin.z - centre.z) * 2 <= box.size.z && top <= origin.y && top > best)
                {
                    best = top;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves each non-kinematic body by its velocity, then sends OnTriggerEnter when its box
        /// begins to overlap a trigger and OnTriggerStay on each step while it does.
        /// </summary>
        internal static void Step()
        {
            Collider[] triggers = Object.FindObjectsOfType<Collider>().Where(c => c.isTrigger).ToArray();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                }
                Collider own = body.GetComponent<Collider>();
                foreach (Collider trigger in triggers.Where(t => own != null && t != own))
                {
                    if (!own.Overlaps(trigger))
                    {
                        touching.Remove((body, trigger));
                        continue;
                    }
                    if (touching.Add((body, trigger)))
                    {
                        body.gameObject.SendMessage("OnTriggerEnter", trigger);
                    }
                    body.gameObject.SendMessage("OnTriggerStay", trigger);
                }
            }
        }
    }
}
