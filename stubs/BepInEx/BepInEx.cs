/*
 * Stand-in for BepInEx, the mod loader that hosts the plugin inside a Unity game: only what the
 * plugin uses. Log lines go to the console; the host's part sets the config folder.
 */
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    public abstract class BaseUnityPlugin
    {
        protected Logging.ManualLogSource Logger = new Logging.ManualLogSource();
    }

    public static class Paths
    {
        public static string ConfigPath;
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public void LogInfo(object data)
        {
            Console.WriteLine("[Info] " + data);
        }

        public void LogError(object data)
        {
            Console.WriteLine("[Error] " + data);
        }
    }
}
