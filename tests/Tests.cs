using RailgunsRetargetMini;
using UnityEngine;
using Xunit;
using S = EjectorComponent.ETargetState;

// One class: the check slot is static.
public class Tests
{
  static readonly Quaternion I = new() { w = 1 };
  static readonly Vector3 Low = new(0, 1, 0), Good = new(0, 0, -1); // out of reach, at 33 degrees
  static readonly DysonSwarm Two = Swarm(O(1, Low), O(2, Good));
  static readonly AstroData[] Poses = new AstroData[104]; // star 100 at 0, planet 101
  static Tests() {
    Poses[101] = new() { uPos = new(1000, 0, 0), uRot = I };
    typeof(Plugin).GetMethod("Awake")!.Invoke(new Plugin(), null);
  }
  static SwarmOrbit O(int id, Vector3 up, bool on = true, float r = 1000) => new() { id = id, enabled = on, up = up, radius = r };
  static DysonSwarm Swarm(params SwarmOrbit[] o) => new() { orbits = [default, .. o], orbitCursor = o.Length + 1 };
  static EjectorComponent E(int orbit = 1, S state = S.Blocked, int bullets = 5, int id = 7) =>
    new() { id = id, planetId = 101, orbitId = orbit, bulletCount = bullets, localAlt = 200, localPosN = Low, localRot = I, targetState = state };
  static int Run(EjectorComponent e, DysonSwarm s) {
    for (int t = 0; t < Configs.CheckPeriod; ++t) { GameData.GameTick(); e.InternalUpdate(s, Poses); }
    return e.orbitId;
  }

  [Fact]
  public void BlockedLauncherMovesToReachableOrbit() => Assert.Equal(2, Run(E(), Two));
}
