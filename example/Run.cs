/*
 * Loads the plugin as the mod loader would, sets up one planet, a two-orbit swarm and a blocked
 * launcher on orbit 1, then ticks through one check period and prints the orbit before and after.
 */
#:project ../src/RailgunsRetargetMini.csproj
#:property PublishAot=false
// The host's part: starts the plugin, then ticks the game.
using RailgunsRetargetMini;
using UnityEngine;

typeof(Plugin).GetMethod("Awake")!.Invoke(new Plugin(), null);
// A new Quaternion has all fields zero, so setting w = 1 is what makes it the identity rotation.
var I = new Quaternion { w = 1 };
var poses = new AstroData[104];   // star 100 at 0, planet 101
poses[101] = new() { uPos = new(1000, 0, 0), uRot = I };
var swarm = new DysonSwarm { orbitCursor = 3, orbits = [default,
  new() { id = 1, enabled = true, up = new(0, 1, 0), radius = 1000 },  // out of reach
  new() { id = 2, enabled = true, up = new(0, 0, -1), radius = 1000 }] };
var e = new EjectorComponent { id = 1, planetId = 101, orbitId = 1, bulletCount = 10, localAlt = 200,
  localPosN = new(0, 1, 0), localRot = I, targetState = EjectorComponent.ETargetState.Blocked };
System.Console.Write($"{e.targetState} launcher: orbit {e.orbitId}");
for (int tick = 0; tick < Configs.CheckPeriod; ++tick) { GameData.GameTick(); e.InternalUpdate(swarm, poses); }
System.Console.WriteLine($", after {Configs.CheckPeriod} ticks orbit {e.orbitId}");
