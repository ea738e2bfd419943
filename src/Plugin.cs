/*
 * Reads the check period from the config, with 60 as the default, then applies the Harmony patches
 * in Patch; both the example and the tests call Awake before any tick.
 */
using BepInEx;
using HarmonyLib;

namespace RailgunsRetargetMini
{
  public static class Configs
  {
    // Set from the config by Plugin.Awake
    public static int CheckPeriod = 60;
  }

  [BepInPlugin("RailgunsRetargetMini", "RailgunsRetargetMini", "1.0.0")]
  public class Plugin : BaseUnityPlugin
  {
    // 由加载器按名称调用
    public void Awake()
    {
      Configs.CheckPeriod = Config.Bind("General", "CheckPeriod", Configs.CheckPeriod, "Ticks between two checks of a launcher").Value;
      new Harmony("RailgunsRetargetMini").CreateClassProcessor(typeof(Patch)).Patch();
    }
  }
}
