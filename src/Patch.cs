/*
 * Harmony patches that spread ejector retargeting across game ticks. The GameTick prefix steps the
 * shared checkIndex through 0 to CheckPeriod-1. The InternalUpdate postfix acts only for an
 * ejector whose id matches that slot, that holds bullets and whose target state is neither OK nor
 * None. It then tries each enabled orbit other than the current one, commits the first that
 * IsReachable accepts with SetOrbit, or else restores the old orbit.
 */
using HarmonyLib;
using UnityEngine;

namespace RailgunsRetargetMini
{
  public class Patch
  {
    /// <summary>
    /// Increment then wrap: with CheckPeriod 3, checkIndex runs 0, 1, 2, 0.
    /// </summary>
    [HarmonyPrefix]
    [HarmonyPatch(typeof(GameData), nameof(GameData.GameTick))]
    public static void GameData_GameTick() =>
      checkIndex = (++checkIndex) >= Configs.CheckPeriod ? 0 : checkIndex;

    // 初始化检查位
    private static int checkIndex = 0;

    [HarmonyPostfix]
    [HarmonyPatch(typeof(EjectorComponent), nameof(EjectorComponent.InternalUpdate))]
    public static void EjectorComponent_InternalUpdate_Postfix(
      ref EjectorComponent __instance, 
      DysonSwarm swarm, 
      AstroData[] astroPoses
    )
    {
      // Each ejector is checked once per CheckPeriod ticks; with period 3, id 7 runs only when
      // checkIndex is 1.
      if (__instance.id % Configs.CheckPeriod != checkIndex || __instance.bulletCount == 0)
        return;
      // 目标状态为 OK 或 None 时，保持当前轨道
      if (__instance.targetState == EjectorComponent.ETargetState.OK ||
          __instance.targetState == EjectorComponent.ETargetState.None) {
        return;
      }

      int initOrbitId     = __instance.orbitId;
      int planetId        = __instance.planetId;
      // The star's entry is planetId rounded down to a hundred, e.g. 305 gives 300.
      int starId          = planetId / 100 * 100;

      // The muzzle offset is divided by sqrt(1 - y²), floored at 0.1, so a near-vertical direction
      // cannot inflate the radius without bound.
      float r             = __instance.localAlt + __instance.pivotY + (__instance.muzzleY - __instance.pivotY) / Mathf.Max(
                              0.1f,
                              Mathf.Sqrt(1f - __instance.localDir.y * __instance.localDir.y)
                            );
      Vector3 localPosN   = new Vector3(__instance.localPosN.x * r, __instance.localPosN.y * r, __instance.localPosN.z * r);
      var muzzle          = astroPoses[planetId].uPos + Maths.QRotateLF(astroPoses[planetId].uRot, localPosN);
      var quaternion      = astroPoses[planetId].uRot * __instance.localRot;
      var muzzleToStar    = astroPoses[starId].uPos - muzzle;

      for (int checkedOrbitId = 1; checkedOrbitId < swarm.orbitCursor; ++checkedOrbitId) {
        if (swarm.orbits[checkedOrbitId].id == checkedOrbitId && swarm.orbits[checkedOrbitId].enabled && checkedOrbitId != initOrbitId) {
          // orbitId is written before the test because IsReachable reads the orbit through it; it
          // is restored below if no orbit passes.
          __instance.orbitId = checkedOrbitId;
          if (IsReachable(in __instance, swarm, starId, astroPoses, in muzzle, in quaternion, in muzzleToStar)) {
            __instance.SetOrbit(checkedOrbitId);
            return;
          }
        }
      }
      __instance.orbitId = initOrbitId;
    }

    public static bool IsReachable(
      in EjectorComponent ejector,
      DysonSwarm swarm, 
      int starId,
      AstroData[] astroPoses,
      in VectorLF3 muzzle,
      in Quaternion q,
      in VectorLF3 muzzleToStar
    ) {
      // Aim point is on the orbit's radius along the cross of its up axis and the muzzle-to-star
      // vector.
      var direction = astroPoses[starId].uPos + VectorLF3.Cross(swarm.orbits[ejector.orbitId].up, muzzleToStar).normalized * swarm.orbits[ejector.orbitId].radius - muzzle;
      double magnitude = direction.magnitude;
      direction.x /= magnitude;
      direction.y /= magnitude;
      direction.z /= magnitude;
      // The aim in the ejector's local frame, whose y must fall between the fixed bounds below.
      var localDir = Maths.QInvRotate(q, direction);

      // 线路检查
      if (localDir.y < 0.08715574 || localDir.y > 0.86602540f) return false;
      for (var index = starId + 1; index <= ejector.planetId + 2; ++index) {
        if (index != ejector.planetId) {
          double radius = astroPoses[index].uRadius;
          if (radius > 1.0) {
            VectorLF3 toPlanet = astroPoses[index].uPos - muzzle;
            double distSq = toPlanet.x*toPlanet.x + toPlanet.y*toPlanet.y + toPlanet.z*toPlanet.z;
            double projection = toPlanet.x*direction.x + toPlanet.y*direction.y + toPlanet.z*direction.z;
            if (projection > 0.0) {
              // Direction is unit length, so this is the squared perpendicular distance: distSq
              // 100 and projection 6 give 64.
              double perpSq = distSq - projection * projection;
              radius += 120.0;
              if (perpSq < radius * radius)
                return false;
            }
          }
        }
      }

      return true;
    }
  }
}
