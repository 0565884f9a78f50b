/*
 * Runs the built example program as its own dotnet process, each time in a new temporary game
 * folder, and checks what it prints and the config file it leaves behind. GameFolder owns that
 * folder and its helpers: Run starts the program and fails on a nonzero exit, WriteConfig writes
 * local or server config files with one Enable switch changed, and Enables, Drops and Spawners
 * pick values out of a config file or the printed output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MushroomPlusAdditions.Tests
{
    /// <summary>A fresh game folder in which the start runs as its own process, as the game would.</summary>
    internal sealed class GameFolder : IDisposable
    {
        /// <summary>
        /// The list most runs are given, read from the test output folder; a test needing a shorter
        /// list writes a filtered copy into Dir instead.
        /// </summary>
        public static readonly string PrefabList = Path.Combine(AppContext.BaseDirectory, "prefabs.txt");

        /// <summary>
        /// A new, uniquely named folder per GameFolder, so no config file carries over between
        /// tests; Dispose deletes it with everything in it.
        /// </summary>
        public readonly string Dir = Directory.CreateTempSubdirectory("mushroom").FullName;

        /// <summary>
        /// Where the plug-in's config file lands, as Run starts the program with Dir as its working
        /// directory.
        /// </summary>
        public string ConfigPath => Path.Combine(Dir, "BepInEx", "config", "cynerel.mushroomPlusAdditions.cfg");

        public string Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = Dir, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            args.ToList().ForEach(start.ArgumentList.Add);
            using Process process = Process.Start(start);
            // Output is read to its end before waiting for exit, so a full output pipe cannot
            // leave the child blocked while the test waits on it; standard error is not redirected
            // and is not returned.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // A usage error (exit code 2) or a crash fails the calling test here.
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        /// <summary>The config file's Enable values, by section.</summary>
        public static Dictionary<string, string> Enables(string configPath)
        {
            // Only lines beginning exactly with "Enable = " count, the form written for a key
            // named Enable; a second Enable in one section would overwrite the first.
            Dictionary<string, string> values = new Dictionary<string, string>();
            string section = "";
            foreach (string line in File.ReadAllLines(configPath))
            {
                if (line.StartsWith("["))
                {
                    // Trim strips the brackets, so "[World Spawners]" becomes the key "World
                    // Spawners".
                    section = line.Trim('[', ']');
                }
                else if (line.StartsWith("Enable = "))
                {
                    values[section] = line.Substring("Enable = ".Length);
                }
            }
            return values;
        }

        /// <summary>Writes a config file whose Enable is value under the given section and true elsewhere.</summary>
        public void WriteConfig(string path, string section, string value)
        {
            // The plug-in's own file serves as the template, so the first call in a folder runs
            // the program once to create the local config with its defaults.
            if (!File.Exists(ConfigPath))
            {
                Run(PrefabList);
            }
            // Every switch is turned on first, then only the first Enable after the section header
            // is replaced; section "World Spawners" with "false" gives that one switch off and the
            // other three on.
            string text = File.ReadAllText(ConfigPath).Replace("Enable = false", "Enable = true");
            int at = text.IndexOf("Enable = true", text.IndexOf($"[{section}]"));
            // path may be the local config itself or a separate server file, which leaves the
            // local file as it was.
            File.WriteAllText(path, text.Substring(0, at) + "Enable = " + value + text.Substring(at + "Enable = true".Length));
        }

        public static string Drops(string output, string pickable)
        {
            // Single fails the test when the line is missing or doubled; the colon keeps
            // "Pickable_Mushroom" from matching "Pickable_Mushroom_blue".
            string line = output.Split('\n').Single(l => l.StartsWith($"  {pickable}:"));
            // Skipping the name plus three characters drops the two-space indent and the colon;
            // Trim removes the leading space and any carriage return, so "  Pickable_Amanita: A;
            // B" gives "A; B" and no drops gives "".
            return line.Substring(pickable.Length + 3).Trim();
        }

        public static string Spawners(string output) => output.Substring(output.IndexOf("World spawners:"));

        public void Dispose() => Directory.Delete(Dir, true);
    }

    public class SettingsTests
    {
        [Fact]
        public void FirstStartWritesFourSectionsAndFileValuesAreReadOnTheNext()
        {
            using GameFolder game = new GameFolder();
            // This first run finds no config file, so every switch is bound with its default and
            // written out.
            game.Run(GameFolder.PrefabList);
            Dictionary<string, string> enables = GameFolder.Enables(game.ConfigPath);
            // The comparison relies on the sections coming out of Enables in file order.
            Assert.Equal(new[] { "Mushroom Plus Additions", "Mushroom Plus Pickables", "World Spawners", "Valheim Pickables" }, enables.Keys);
            Assert.All(enables.Values, value => Assert.Equal("true", value));

            game.WriteConfig(game.ConfigPath, "World Spawners", "false");
            string output = game.Run(GameFolder.PrefabList);
            Assert.Contains("Spawns Disabled", output);
            // After trimming only the header is left, so no spawner was configured.
            Assert.Equal("World spawners:", GameFolder.Spawners(output).Trim());
            enables = GameFolder.Enables(game.ConfigPath);
            Assert.Equal("false", enables["World Spawners"]);
            // The second run read the file's false and saved it back rather than restoring the
            // default.
            Assert.Equal(3, enables.Values.Count(value => value == "true"));
        }
    }

    public class DropTests
    {
        private static readonly Dictionary<string, string> s_mushroomModSpores = new Dictionary<string, string>
        {
            ["Pickable_Amanita"] = "SporeForest_MP 5", ["Pickable_Parasol"] = "SporeForest_MP 1",
            ["Pickable_Bolete"] = "SporePlains_MP 12", ["Pickable_Chanterelle"] = "SporeForest_MP 1",
            ["Pickable_Russula"] = "SporePlains_MP 12", ["Pickable_Truffle"] = "SporeSwamp_MP 7",
            ["Pickable_Deathcap"] = "SporeForest_MP 5", ["Pickable_Noxus"] = "SporeSwamp_MP 7",
            ["Pickable_Dulcis"] = "SporeForest_MP 5", ["Pickable_Cyan"] = "SporeMountain_MP 10",
            ["Pickable_Foen"] = "SporeMountain_MP 10", ["Pickable_Cinc"] = "SporeMistland_MP 20",
        };

        private static readonly Dictionary<string, string> s_gameSpores = new Dictionary<string, string>
        {
            ["Pickable_Mushroom"] = "SporeForest_MP 5", ["Pickable_Mushroom_blue"] = "SporeMountain_MP 10",
            ["Pickable_Mushroom_JotunPuffs"] = "SporeMistland_MP 15", ["Pickable_Mushroom_Magecap"] = "SporeMistland_MP 15",
            ["Pickable_Mushroom_yellow"] = "SporeMountain_MP 10",
        };

        private static string Expected(string spore)
        {
            // For example "SporeSwamp_MP 7" gives "UnedibleMushroom_MP (stack 1-1, weight 20);
            // SporeSwamp_MP (stack 1-1, weight 7)", the line format the example program prints.
            string[] parts = spore.Split(' ');
            return $"UnedibleMushroom_MP (stack 1-1, weight 20); {parts[0]} (stack 1-1, weight {parts[1]})";
        }

        private static void AssertEdited(string output, Dictionary<string, string> spores, bool edited)
        {
            // An unedited pickable prints an empty drop list, so edited false expects "".
            Assert.All(spores, pair => Assert.Equal(edited ? Expected(pair.Value) : "", GameFolder.Drops(output, pair.Key)));
        }

        [Fact]
        public void MushroomModPickablesGetTheInedibleMushroomAndTheirSpore()
        {
            using GameFolder game = new GameFolder();
            AssertEdited(game.Run(GameFolder.PrefabList), s_mushroomModSpores, true);
        }

        [Fact]
        public void GamePickablesGetTheInedibleMushroomAndTheirSpore()
        {
            using GameFolder game = new GameFolder();
            AssertEdited(game.Run(GameFolder.PrefabList), s_gameSpores, true);
        }

        [Fact]
        public void MissingSporeLeavesOnlyItsMushroomsUnchanged()
        {
            using GameFolder game = new GameFolder();
            string list = Path.Combine(game.Dir, "prefabs.txt");
            File.WriteAllLines(list, File.ReadAllLines(GameFolder.PrefabList).Where(name => name != "SporeSwamp_MP"));
            string output = game.Run(list);
            Assert.Contains("Prefabs not found for Pickable_Truffle additions", output);
            Assert.Contains("Prefabs not found for Pickable_Noxus additions", output);
            // Only the two swamp-spore pickables, Truffle and Noxus, stay without drops.
            AssertEdited(output, s_mushroomModSpores.Where(pair => pair.Value.StartsWith("SporeSwamp")).ToDictionary(), false);
            AssertEdited(output, s_mushroomModSpores.Where(pair => !pair.Value.StartsWith("SporeSwamp")).ToDictionary(), true);
            AssertEdited(output, s_gameSpores, true);
        }

        /// <summary>
        /// Each row turns off one section; the flags say whether the mushroom-mod and the game
        /// pickables still gain drops.
        /// </summary>
        [Theory]
        [InlineData("Mushroom Plus Additions", false, false)]
        [InlineData("Mushroom Plus Pickables", false, true)]
        [InlineData("Valheim Pickables", true, false)]
        public void SwitchesInTheConfigFileChooseWhichPickablesChange(string section, bool mushroomModEdited, bool gameEdited)
        {
            using GameFolder game = new GameFolder();
            game.WriteConfig(game.ConfigPath, section, "false");
            string output = game.Run(GameFolder.PrefabList);
            AssertEdited(output, s_mushroomModSpores, mushroomModEdited);
            AssertEdited(output, s_gameSpores, gameEdited);
            bool modDisabled = section == "Mushroom Plus Additions";
            Assert.Equal(modDisabled, output.Contains("Mod Disabled"));
            // The main switch also keeps the spawners off.
            Assert.Equal(modDisabled, output.Contains("Spawns Disabled"));
            // Spawner ids start at 20500, so that id missing from the listing means no spawner was
            // configured.
            Assert.Equal(modDisabled, !GameFolder.Spawners(output).Contains("20500"));
        }
    }

    public class SpawnerTests
    {
        [Fact]
        public void DefaultSettingsConfigureEightBiomeSpawners()
        {
            using GameFolder game = new GameFolder();
            // Trimming removes indentation and carriage returns; index 0 is the header.
            string[] lines = GameFolder.Spawners(game.Run(GameFolder.PrefabList)).Split('\n').Select(line => line.Trim()).ToArray();
            string[] biomes = { "Meadows", "BlackForest", "Swamp", "Mountain", "Plains", "Mistlands", "AshLands", "DeepNorth" };
            string[] items = { "RawChlorophyllum", "RawDeathCap", "RawNoxus", "RawCyan", "RawRussula", "MushroomMagecap", "SurtlingCore", "RawCinc" };
            string[] prefabs = { "Meadows", "Forest", "Swamp", "Mountain", "Plains", "Mistlands", "AshLands", "DeepNorth" };
            for (int i = 0; i < biomes.Length; i++)
            {
                string[] expected =
                {
                    $"{20500 + i}", $"PrefabName: Mushroom{prefabs[i]}_MP", "TemplateName: Nom Nom", $"ConditionBiomes: {biomes[i]}",
                    "SpawnChance: 25", "SpawnInterval: 00:10:00", "PackSizeMin: 1", "PackSizeMax: 1", "MaxSpawned: 1",
                    "SpawnAtDistanceToPlayerMin: 30", "SpawnAtDistanceToPlayerMax: 60", "MinDistanceToOther: 50",
                    "ConditionDistanceToCenter: 1500", $"ConditionNearbyPlayersCarryItem: {items[i]} within 50", "ConditionAltitudeMin: 5",
                };
                Assert.Equal(expected, lines.Skip(1 + i * expected.Length).Take(expected.Length));
            }
            // Nothing but blank lines may follow the eighth spawner.
            Assert.Equal("", string.Concat(lines.Skip(1 + biomes.Length * 15)));
        }
    }

    public class SyncTests
    {
        [Fact]
        public void EachServerFileSyncsAndTheLastOneStaysInTheLocalFile()
        {
            using GameFolder game = new GameFolder();
            string first = Path.Combine(game.Dir, "server1.cfg");
            string second = Path.Combine(game.Dir, "server2.cfg");
            // The first server file turns off Mushroom Plus Pickables, the second Valheim
            // Pickables; this call also creates the local config.
            game.WriteConfig(first, "Mushroom Plus Pickables", "false");
            game.WriteConfig(second, "Valheim Pickables", "false");
            // Server files sync in the order given, so only the first sync is flagged initial.
            string output = game.Run(GameFolder.PrefabList, first, second);
            int initial = output.IndexOf("Initial Config sync event received for Mushroom Additions");
            // The bracket matches only a message starting right after the log prefix, which the
            // Initial message does not.
            int later = output.IndexOf("] Config sync event received for Mushroom Additions");
            Assert.True(initial >= 0 && later > initial, output);
            // Synced values are set through Value, which saves the local file, so after both syncs
            // it holds the second server's switches.
            Assert.Equal(GameFolder.Enables(second), GameFolder.Enables(game.ConfigPath));
            // The drops were added before the syncs and stay as they were.
            Assert.NotEqual("", GameFolder.Drops(output, "Pickable_Amanita"));
        }
    }
}
