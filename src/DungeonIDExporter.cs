/*
 * Polls every Unity frame until a loaded assembly exposes a frozen dungeon registry, then dumps
 * that registry's keys to a config text file. All access goes through reflection, so nothing is
 * bound at compile time. Two flags carry state between frames: one ends all work, the other keeps
 * the waiting message to a single line.
 */
using BepInEx;
using BepInEx.Logging;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

[BepInPlugin("local.dungeonidexporter", "Dungeon ID Exporter", "1.6.0")]
public class DungeonIDExporter : BaseUnityPlugin
{
    /// <summary>
    /// Set after a successful write or after any exception; once true, Update returns at once on
    /// every later frame.
    /// </summary>
    private bool exported = false;
    private bool waitingLogged = false;

    void Update()
    {
        if (exported) return;

        try
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // Null until the library's assembly is loaded, so the method simply retries on the
            // next frame.
            var dawn = assemblies.FirstOrDefault(a => a.GetName().Name == "com.github.teamxiaolan.dawnlib");

            if (dawn == null) return;

            var lethalContentType = dawn.GetType("Dawn.LethalContent");
            var dungeonsField = lethalContentType.GetField(
                "Dungeons",
                BindingFlags.Public | BindingFlags.Static
            );

            var namedRegistry = dungeonsField.GetValue(null);
            var registryType = namedRegistry.GetType();

            // A missing field or property here throws, which the catch block turns into a
            // permanent stop.
            var isFrozen = (bool)registryType
                .GetProperty("IsFrozen")
                .GetValue(namedRegistry);

            if (!isFrozen)
            {
                // Only log this once so we don't spam the console every frame
                if (!waitingLogged)
                {
                    Logger.LogInfo("Waiting for DawnLib dungeon registry...");
                    waitingLogged = true;
                }
                return;
            }

            // Count is logged next to the number of exported keys, so a mismatch between the two
            // shows up in the log.
            int count = (int)registryType
                .GetProperty("Count")
                .GetValue(namedRegistry);

            var keys = registryType
                .GetProperty("Keys")
                .GetValue(namedRegistry);

            // Keys become strings through ToString and are sorted, so the file's order doesn't
            // depend on the registry's order.
            var stringKeys = ((System.Collections.IEnumerable)keys)
                .Cast<object>()
                .Select(key => key.ToString())
                .OrderBy(key => key)
                .ToArray();

            string filePath = Path.Combine(Paths.ConfigPath, "DungeonIDs.txt");
            // Replaces any earlier file, writing one key per line.
            File.WriteAllLines(filePath, stringKeys);

            Logger.LogInfo("Dungeon export complete!");
            Logger.LogInfo($"Registry count: {count}");
            Logger.LogInfo($"Exported keys: {stringKeys.Length}");
            Logger.LogInfo($"File: {filePath}");

            exported = true;
        }
        catch (Exception e)
        {
            Logger.LogError("Dungeon export failed: " + e);
            exported = true; // Stop trying if we hit a hard error
        }
    }
}
