// A stand-in for Unity's vectors, turns and maths (Unity is a host these machines lack).
using System;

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

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }
    }

    // Only turns about z, kept as an angle in 0..360.
    public struct Quaternion
    {
        private float z;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, z); }
        }

        /// <summary>
        /// Here x and y are ignored and only the z turn is kept, unlike Unity, whose Euler turns
        /// about all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion turn = new Quaternion();
            turn.z = ((z % 360f) + 360f) % 360f;
            return turn;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return Euler(0f, 0f, a.z + b.z);
        }
    }

    public static class Mathf
    {
        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // max is excluded
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// Here max is never returned, as NextDouble stays below 1; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
