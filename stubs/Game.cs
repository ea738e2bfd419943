// Stand-in for the game: the members this mod calls; GameTick and InternalUpdate do none of its work.
using UnityEngine;

public class GameData { public static void GameTick() { } }

public struct EjectorComponent
{
  public enum ETargetState { None, OK, Blocked }
  public int id, planetId, orbitId, bulletCount;
  public ETargetState targetState;
  public float localAlt, pivotY, muzzleY;
  public Vector3 localPosN, localDir;
  public Quaternion localRot;
  public void SetOrbit(int orbit) => orbitId = orbit;
  public void InternalUpdate(DysonSwarm swarm, AstroData[] astroPoses) { }
}

public struct SwarmOrbit { public int id; public bool enabled; public Vector3 up; public float radius; }

public class DysonSwarm { public SwarmOrbit[] orbits; public int orbitCursor; }

public struct AstroData { public VectorLF3 uPos; public Quaternion uRot; public float uRadius; }

public struct VectorLF3
{
  public double x, y, z;
  public VectorLF3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
  public static implicit operator VectorLF3(Vector3 v) => new(v.x, v.y, v.z);
  public static VectorLF3 operator +(VectorLF3 a, VectorLF3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  public static VectorLF3 operator -(VectorLF3 a, VectorLF3 b) => a + b * -1.0;
  public static VectorLF3 operator *(VectorLF3 a, double d) => new(a.x * d, a.y * d, a.z * d);
  public static VectorLF3 Cross(VectorLF3 a, VectorLF3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
  public double magnitude => System.Math.Sqrt(x * x + y * y + z * z);
  public VectorLF3 normalized => this * (1.0 / magnitude);
}

public static class Maths
{
  public static VectorLF3 QRotateLF(Quaternion q, VectorLF3 v)
  {
    var u = new VectorLF3(q.x, q.y, q.z);
    var t = VectorLF3.Cross(u, v) * 2.0;
    return v + t * q.w + VectorLF3.Cross(u, t);
  }
  public static VectorLF3 QInvRotate(Quaternion q, VectorLF3 v) => QRotateLF(new() { x = -q.x, y = -q.y, z = -q.z, w = q.w }, v);
}
