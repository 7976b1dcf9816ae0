/*
 * Starts the example game once through a shared xUnit fixture and checks what the plug-in leaves
 * behind in the stubbed engine, catalog and languages: its bundle materials and their shader, the
 * skins on each body's model, the skin names in every language, and the waking of a new SkinDef.
 * The failure test instead runs the example program as a child dotnet process without the Huntress
 * and reads its console output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Xunit;

namespace GalroTra.Tests
{
    // The plug-in's state is static and it hooks once a load, so these tests share one started game.
    public class StartedGame
    {
        /// <summary>
        /// Start builds all five bodies, loads the game shader, adds the plug-in, then fills the
        /// catalog and loads each language, all when xUnit first creates this fixture.
        /// </summary>
        public readonly GalroTraPlugin Plugin = Example.Game.Start(Example.Game.Bodies.Keys);
    }

    public class PluginTests : IClassFixture<StartedGame>
    {
        private const string GameShader = "Hopoo Games/Deferred/Standard";
        private readonly StartedGame game;

        public PluginTests(StartedGame game)
        {
            this.game = game;
        }

        /// <summary>
        /// Same lookup as the example program: the prefab by name, its catalog index, then that
        /// index's skins. An unknown name gives a null prefab, index -1, and an out-of-range throw.
        /// </summary>
        private static RoR2.SkinDef[] CatalogSkins(string bodyName) =>
            RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(RoR2.BodyCatalog.FindBodyPrefab(bodyName))];

        [Fact]
        public void TheLoaderWakesThePluginWhichGivesEachOfItsMaterialsTheGamesShader()
        {
            Assert.Same(game.Plugin, GalroTraPlugin.Instance);
            // Private static fields read by reflection; if one is renamed, GetField returns null
            // and the test throws instead of asserting.
            var bundle = (UnityEngine.AssetBundle)typeof(GalroTraPlugin).GetField("assetBundle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var materials = (List<UnityEngine.Material>)typeof(GalroTraPlugin).GetField("materialsWithRoRShader", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Duplicate names count once here.
            Assert.Equal(38, materials.Select(material => material.name).Distinct().Count());
            Assert.All(materials, material =>
            {
                // The listed material must be the very object the bundle hands out, so the shader
                // set on it is seen by every later LoadAsset of that name.
                Assert.Same(bundle.LoadAsset<UnityEngine.Material>(material.name), material);
                Assert.Equal(GameShader, material.shader.name);
            });
        }

        [Fact]
        public void EachBodyGetsItsSkinsInCallOrderWithTheirOwnMaterialsOnItsRenderers()
        {
            var skinNames = new Dictionary<string, string[]>
            {
                ["CommandoBody"] = new[] { "Commando - Navy Blue", "Commando - Snow" },
                ["HuntressBody"] = new[] { "Huntress - Dandelion", "Huntress - Obsidian", "Huntress - Plasma" },
                ["MercBody"] = new[] { "Merc - Night Mode" },
                ["ToolbotBody"] = new[] { "Toolbot - Ice Cream", "Toolbot - Red Wine" },
                ["TreebotBody"] = new[] { "Treebot - Glowing Mushroom", "Treebot - Lava Plant" },
            };
            foreach (var (bodyName, names) in skinNames)
            {
                UnityEngine.GameObject model = RoR2.BodyCatalog.FindBodyPrefab(bodyName).GetComponent<RoR2.ModelLocator>().modelTransform.gameObject;
                RoR2.SkinDef[] skins = model.GetComponent<RoR2.ModelSkinController>().skins;
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);
                // Init keeps the controller's array itself, so this passes only if the added skins
                // were in place before Init or both now hold the same new array.
                Assert.Same(skins, CatalogSkins(bodyName));
                // Index 0 is the default skin from BuildBody; for the Huntress, three added skins
                // follow it.
                Assert.Equal(names, skins.Skip(1).Select(skin => skin.name));
                foreach (RoR2.SkinDef skin in skins.Skip(1))
                {
                    Assert.Equal($@"Assets\SkinMods\GalroTra\Icons\{skin.name}Icon.png", skin.icon.name);
                    Assert.Same(model, skin.rootObject);
                    Assert.Same(skins[0], Assert.Single(skin.baseSkins));
                    Assert.Null(skin.unlockableDef);
                    Assert.Empty(skin.gameObjectActivations);
                    Assert.Empty(skin.meshReplacements);
                    Assert.Empty(skin.minionSkinReplacements);
                    Assert.Empty(skin.projectileGhostReplacements);
                    // GetComponentsInChildren gives hierarchy order, so each skin needs one info
                    // per renderer in that order: seven for the Huntress, with the two Quads at
                    // indices 5 and 6.
                    Assert.Equal(renderers, skin.rendererInfos.Select(info => info.renderer));
                    Assert.All(skin.rendererInfos, info =>
                    {
                        Assert.Equal($"Assets/Resources/GalroTra/{skin.name}/{info.renderer.name}/mat{info.renderer.name}.mat", info.defaultMaterial.name);
                        Assert.Equal(GameShader, info.defaultMaterial.shader.name);
                    });
                }
            }
        }

        [Fact]
        public void EachTimeALanguageLoadsTheSkinsGetTheirEnglishNamesBesideTheGamesOwnStrings()
        {
            foreach (RoR2.Language language in Example.Game.Languages)
            {
                // LoadStrings clears the strings and refills them from the game's own, so the skin
                // names pass only if they are set again after each load.
                language.LoadStrings();
                foreach (string bodyName in Example.Game.Bodies.Keys)
                {
                    string defaultSkinToken = Example.Game.DefaultSkinToken(bodyName);
                    // A missing token comes back as itself, so this proves the game's default name
                    // is still there.
                    Assert.NotEqual(defaultSkinToken, language.GetLocalizedStringByToken(defaultSkinToken));
                    foreach (RoR2.SkinDef skin in CatalogSkins(bodyName).Skip(1))
                        Assert.Equal(skin.name.Substring(skin.name.IndexOf(" - ") + 3), language.GetLocalizedStringByToken(skin.nameToken));
                }
            }
        }

        [Fact]
        public void ASkinDefWakesAgainOnceTheSkinsAreBuilt()
        {
            // CreateInstance runs Awake, which clones the null rendererInfos of a fresh SkinDef
            // and throws.
            Assert.Throws<NullReferenceException>(() => UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>());
        }
    }

    public class FailurePathTests
    {
        // Runs in its own process, as the plug-in builds its skins once a load.
        [Fact]
        public void AGameWithoutABodyWarnsForEachOfItsSkinsAndStillAddsTheOthers()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(typeof(Example.Game).Assembly.Location);
            foreach (string bodyName in Example.Game.Bodies.Keys.Where(bodyName => bodyName != "HuntressBody"))
                start.ArgumentList.Add(bodyName);
            using Process example = Process.Start(start);
            // Reading all output before WaitForExit keeps a full pipe from blocking the child.
            string[] lines = example.StandardOutput.ReadToEnd().Split(Environment.NewLine);
            example.WaitForExit();

            Assert.Equal(0, example.ExitCode);
            Assert.Equal(
                new[] { "Dandelion", "Obsidian", "Plasma" }.Select(skin => $"[Warning:GalroTra] Failed to add \"Huntress - {skin}\" skin to \"HuntressBody\""),
                lines.Where(line => line.StartsWith("[Warning:")));
            // Each of the three failures also logs its exception.
            Assert.Equal(3, lines.Count(line => line.StartsWith("[Error:GalroTra] System.NullReferenceException")));
            // Only added skins have an icon, default skins print "none": 2 Commando, 1 Merc, 2
            // Toolbot and 2 Treebot make 7.
            Assert.Equal(7, lines.Count(line => line.Contains("; icon Assets")));
        }
    }
}
