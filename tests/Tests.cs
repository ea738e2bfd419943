/*
 * Checks that a blocked launcher with bullets retargets to a later reachable orbit once per check
 * period, and that IsReachable weighs elevation and bodies in the path; the static constructor
 * runs Plugin.Awake once before any fact.
 */
using System.Collections.Generic;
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
  /// <summary>
  /// Slot 0 stays default so each orbit sits at the index of its id, and orbitCursor is one past
  /// the last.
  /// </summary>
  static DysonSwarm Swarm(params SwarmOrbit[] o) => new() { orbits = [default, .. o], orbitCursor = o.Length + 1 };
  static EjectorComponent E(int orbit = 1, S state = S.Blocked, int bullets = 5, int id = 7) =>
    new() { id = id, planetId = 101, orbitId = orbit, bulletCount = bullets, localAlt = 200, localPosN = Low, localRot = I, targetState = state };
  static int Run(EjectorComponent e, DysonSwarm s) {
    // One full period brings the launcher's check slot round exactly once, wherever the tick count
    // starts.
    for (int t = 0; t < Configs.CheckPeriod; ++t) { GameData.GameTick(); e.InternalUpdate(s, Poses); }
    return e.orbitId;
  }

  [Fact]
  public void BlockedLauncherMovesOnItsSlotOncePerPeriod() {
    int p = Configs.CheckPeriod;
    var moved = new List<int>();
    for (int t = 0; t < 2 * p; ++t) {
      GameData.GameTick();
      // A fresh launcher each tick records the tick of the move itself, and ids p apart must share
      // a slot.
      foreach (int id in new[] { 7, 7 + p }) { var e = E(id: id); e.InternalUpdate(Two, Poses); if (e.orbitId == 2) moved.Add(t); }
    }
    Assert.Equal([moved[0], moved[0], moved[0] + p, moved[0] + p], moved);
  }

  [Fact]
  public void RetargetRulesKeepOrPassOver() {
    Assert.Equal(1, Run(E(state: S.OK), Two));
    Assert.Equal(1, Run(E(state: S.None), Two));
    Assert.Equal(1, Run(E(bullets: 0), Two));
    // A disabled target, an id that differs from its index, or only unreachable orbits leave it on
    // orbit 1.
    Assert.Equal(1, Run(E(), Swarm(O(1, Low), O(2, Good, false))));
    Assert.Equal(1, Run(E(), Swarm(O(1, Low), O(5, Good))));
    // The search starts after the current orbit, so from 2 it takes 3.
    Assert.Equal(3, Run(E(2), Swarm(O(1, Low), O(2, Good), O(3, Good))));
    Assert.Equal(1, Run(E(), Swarm(O(1, Low), O(2, Low))));
  }

  [Fact]
  public void ReachabilityChecksElevationAndBodies() {
    bool Reach(float r, float body = 0) {
      var p = new AstroData[104];
      p[102] = new() { uPos = new(1586, -183, -100), uRadius = 2 };  // 100 from the path, behind
      p[103] = new() { uPos = new(414, 583, 100), uRadius = body };  // ahead
      return Patch.IsReachable(E(), Swarm(O(1, Good, r: r)), 100, p, new(1000, 200, 0), I, new(-1000, -200, 0));
    }
    // Body 103 of radius 1 leaves the path clear, while radius 2 blocks it.
    Assert.True(Reach(1000, 1));
    Assert.False(Reach(1000, 2));
    Assert.False(Reach(260));  // 3 degrees
    Assert.False(Reach(4000)); // 64 degrees
  }
}
