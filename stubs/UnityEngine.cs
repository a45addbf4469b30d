// A plain stand-in for the game engine's math types (Vector2, Rect, Color, Mathf), so that the
// library builds and runs without the engine. It holds only the members the project calls and
// hands the arithmetic on to System.Math.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt(((a.x - b.x) * (a.x - b.x)) + ((a.y - b.y) * (a.y - b.y)));
        }
    }

    public struct Rect
    {
        float xMin;
        float yMin;
        float xMax;
        float yMax;

        public Rect(float x, float y, float width, float height)
        {
            xMin = x;
            yMin = y;
            xMax = x + width;
            yMax = y + height;
        }

        public Vector2 center
        {
            get { return new Vector2((xMin + xMax) / 2f, (yMin + yMax) / 2f); }
        }

        /// <summary>
        /// True for xMin <= x < xMax and yMin <= y < yMax, so an empty Rect contains nothing.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }
}
