/*
 * Tests of the export through the real plugin, hosted as the example hosts it, with its log read
 * from the console.
 */
using BepInEx;
using Dawn;
using System;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// Tests drive the plugin as the example host does: each gets a fresh registry, a random temp
/// config folder and captured console output, then calls the private Update once per simulated
/// frame.
/// </summary>
public class DungeonIDExporterTests
{
    private readonly DungeonIDExporter plugin = new DungeonIDExporter();
    private readonly StringWriter log = new StringWriter();
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly string file;

    public DungeonIDExporterTests()
    {
        // The registry is static, so replacing it keeps one test's keys and frozen state out of
        // the next.
        LethalContent.Dungeons = new Registry();
        Paths.ConfigPath = folder;
        file = Path.Combine(folder, "DungeonIDs.txt");
        // The stub logger writes to the console, so redirecting it lets tests search the log.
        Console.SetOut(log);
    }

    private void Frame()
    {
        typeof(DungeonIDExporter)
            .GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(plugin, null);
    }

    [Fact]
    public void WritesSortedKeysOnceTheRegistryIsFrozen()
    {
        Directory.CreateDirectory(folder);
        LethalContent.Dungeons.Register("mansion");
        LethalContent.Dungeons.Register("facility");
        Frame();
        Frame();
        Assert.False(File.Exists(file));
        // Splitting on the message yields one more part than matches, so 2 means it was logged
        // once over two frames.
        Assert.Equal(2, log.ToString().Split("Waiting for DawnLib dungeon registry...").Length);

        LethalContent.Dungeons.Freeze();
        Frame();
        Assert.Equal(new[] { "facility", "mansion" }, File.ReadAllLines(file));
        Assert.Contains("Registry count: 2", log.ToString());

        File.Delete(file);
        Frame();
        Assert.False(File.Exists(file));
    }

    [Fact]
    public void StopsForGoodAfterAnError()
    {
        // The folder does not exist yet, so the write fails.
        LethalContent.Dungeons.Freeze();
        Frame();
        Assert.Contains("Dungeon export failed", log.ToString());

        Directory.CreateDirectory(folder);
        Frame();
        Assert.False(File.Exists(file));
    }
}
