// Stand-in for the Unity engine: only the members this mod calls.
namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() {
      x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
    };
  }

  public static class Mathf
  {
    /// <summary>
    /// A NaN in a gives NaN here, while Unity's Mathf.Max returns b.
    /// </summary>
    public static float Max(float a, float b) => System.Math.Max(a, b);
    public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
  }
}
