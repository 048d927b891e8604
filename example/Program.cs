/*
 * Does the host's part: sets the config folder, creates the plugin, registers each given dungeon
 * id with a frame after it, as loading goes on, then freezes the registry and runs one more frame.
 */
using BepInEx;
using Dawn;
using System.Linq;
using System.Reflection;

Paths.ConfigPath = args[0];
var plugin = new DungeonIDExporter();
// Unity finds Update by name, so it is found the same way here.
var update = typeof(DungeonIDExporter).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);

foreach (var id in args.Skip(1))
{
    LethalContent.Dungeons.Register(id);
    update.Invoke(plugin, null);
}

LethalContent.Dungeons.Freeze();
update.Invoke(plugin, null);
