// Stand-in for the BepInEx mod loader; a new config file gives each setting its default.
namespace BepInEx
{
  public class BepInPlugin : System.Attribute { public BepInPlugin(string guid, string name, string version) { } }
  public class BaseUnityPlugin { public Configuration.ConfigFile Config { get; } = new(); }
}

namespace BepInEx.Configuration
{
  public class ConfigEntry<T> { public T Value; }
  public class ConfigFile
  {
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) => new() { Value = defaultValue };
  }
}
