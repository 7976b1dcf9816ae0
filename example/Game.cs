// Plays the host's part, which no registry serves: builds the game's content, lets the loader wake
// the plug-in, and starts the game. The tests use this same set-up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Example
{
    public static class Game
    {
        // Each body and its model's renderers, named as the plug-in looks them up. The Huntress's two
        // quads are renderers 5 and 6.
        public static readonly Dictionary<string, string[]> Bodies = new Dictionary<string, string[]>
        {
            ["CommandoBody"] = new[] { "CommandoMesh", "GunMesh", "GunMesh.001" },
            ["HuntressBody"] = new[] { "BowMesh", "BowString", "Flash", "HuntressMesh", "HuntressScarfMesh", "Quad", "Quad" },
            ["MercBody"] = new[] { "MercMesh", "MercSwordMesh" },
            ["ToolbotBody"] = new[] { "RebarMesh", "ToolbotMesh" },
            ["TreebotBody"] = new[] { "TreebotBotMesh", "TreebotFlowerMesh", "TreebotLeafletMesh", "TreebotRootMesh" },
        };

        // English and one other language, each with its own name for the default skins.
        public static readonly RoR2.Language[] Languages =
        {
            new RoR2.Language("en", Bodies.Keys.ToDictionary(DefaultSkinToken, body => "Default")),
            new RoR2.Language("fr", Bodies.Keys.ToDictionary(DefaultSkinToken, body => "Par défaut")),
        };

        public static string DefaultSkinToken(string bodyName) => bodyName.Replace("Body", "").ToUpperInvariant() + "_DEFAULT_SKIN_NAME";

        // Builds the game with the bodies named, wakes the plug-in as the loader does, and starts the
        // game: fills the body catalog, then loads each language's strings.
        public static GalroTra.GalroTraPlugin Start(IEnumerable<string> bodyNames)
        {
            UnityEngine.GameObject[] bodyPrefabs = bodyNames.Select(BuildBody).ToArray();
            UnityEngine.Shader.Load("Hopoo Games/Deferred/Standard");

            GalroTra.GalroTraPlugin plugin = new UnityEngine.GameObject("BepInEx_Manager").AddComponent<GalroTra.GalroTraPlugin>();

            RoR2.BodyCatalog.Init(bodyPrefabs);
            foreach (RoR2.Language language in Languages)
                language.LoadStrings();
            return plugin;
        }

        private static UnityEngine.GameObject BuildBody(string bodyName)
        {
            UnityEngine.GameObject bodyPrefab = new UnityEngine.GameObject(bodyName);
            UnityEngine.GameObject model = new UnityEngine.GameObject("mdl" + bodyName.Replace("Body", ""));
            model.transform.SetParent(bodyPrefab.transform);
            bodyPrefab.AddComponent<RoR2.ModelLocator>().modelTransform = model.transform;
            foreach (string rendererName in Bodies[bodyName])
            {
                UnityEngine.GameObject child = new UnityEngine.GameObject(rendererName);
                child.transform.SetParent(model.transform);
                child.AddComponent<UnityEngine.Renderer>();
            }

            // The default skin is an asset that the game has already loaded and woken.
            RoR2.SkinDef defaultSkin = new RoR2.SkinDef
            {
                name = "skin" + bodyName.Replace("Body", "") + "Default",
                nameToken = DefaultSkinToken(bodyName),
                rendererInfos = Array.Empty<RoR2.CharacterModel.RendererInfo>(),
            };
            model.AddComponent<RoR2.ModelSkinController>().skins = new[] { defaultSkin };
            return bodyPrefab;
        }
    }
}
