// A stand-in for the Unity engine: plain values and helpers; Gizmos draw nothing.
using System;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public static float Distance(Vector3 a, Vector3 b)
    {
      Vector3 d = a - b;
      return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistance)
    {
      float distance = Distance(current, target);
      return distance <= maxDistance ? target : current + (target - current) * (maxDistance / distance);
    }
  }

  public struct Quaternion
  {
    /// <summary>
    /// Stores Euler angles as a field, unlike Unity's Quaternion, which holds x, y, z and w and
    /// computes eulerAngles.
    /// </summary>
    public Vector3 eulerAngles;
    public static Quaternion identity { get { return new Quaternion(); } }
    public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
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
  }

  public static class Mathf
  {
    public static int Min(int a, int b) { return Math.Min(a, b); }
    public static int Max(int a, int b) { return Math.Max(a, b); }
    public static float MoveTowards(float current, float target, float maxDelta)
    {
      return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }
  }

  public static class Random
  {
    static System.Random random = new System.Random();
    public static int Range(int min, int max) { return random.Next(min, max); }
  }

  public static class Debug
  {
    public static void LogError(object message) { Console.Error.WriteLine(message); }
  }

  public static class Gizmos
  {
    public static Color color;
    public static void DrawLine(Vector3 from, Vector3 to) { }
  }

  public class WaitForSeconds
  {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class HideInInspector : Attribute { }

  public class RequireComponent : Attribute
  {
    public Type type;
    public RequireComponent(Type type) { this.type = type; }
  }
}
