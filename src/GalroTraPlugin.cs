/*
 * Adds ten extra character skins to five existing bodies and registers their display names, all
 * drawn from one asset bundle embedded in the plugin assembly. Awake loads that bundle into a
 * static field, schedules BodyCatalogInit for when the body catalog is available, hooks
 * Language.LoadStrings to write the skin name tokens, and swaps the shader on 38 bundled
 * materials. BodyCatalogInit detours SkinDef.Awake to an empty method, runs one builder per skin,
 * then removes the detour. Each builder reads a body prefab, builds a SkinDef whose renderer infos
 * point at bundled materials, appends it to the model's skin array and copies that array into
 * BodyCatalog.skins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using MonoMod.RuntimeDetour;
using MonoMod.RuntimeDetour.HookGen;

namespace GalroTra
{
    /// <summary>
    /// BepInEx finds and loads the plugin through this attribute. The first string is the unique
    /// plugin id, the second the display name and the third the version string.
    /// </summary>
    [BepInPlugin("com.PELVATOR.GalroTra", "GalroTra", "1.0.0")]
    public class GalroTraPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Set at the very start of Awake and read only through InstanceLogger. It is static so
        /// that the static hook and builder methods below can reach the plugin's logger without
        /// holding an instance of their own.
        /// </summary>
        internal static GalroTraPlugin Instance { get; private set; }
        /// <summary>
        /// The null-conditional makes this yield null rather than throw until Awake has assigned
        /// Instance. Every catch block in the skin builders logs through it, so those builders rely
        /// on Awake having already run.
        /// </summary>
        internal static BepInEx.Logging.ManualLogSource InstanceLogger { get => Instance?.Logger; }

        /// <summary>
        /// Holds the bundle loaded in Awake. The shader pass, every icon lookup and every material
        /// lookup in the skin builders read from it, so it must be assigned before any of them run.
        /// </summary>
        private static UnityEngine.AssetBundle assetBundle;

        /// <summary>
        /// Order matters here. Instance is set first so later logging can resolve, and the bundle
        /// is loaded before ReplaceShaders, which reads from it straight away. The catalog callback
        /// and the language hook only register work at this point; their bodies run later, when the
        /// game triggers them.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            //loading the assetbundle
            using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GalroTra.mavrigalrotra"))
            {
                // Builds the bundle from the assembly's embedded resource with this name. The
                // using block disposes the resource stream once LoadFromStream has returned.
                assetBundle = UnityEngine.AssetBundle.LoadFromStream(assetStream);
            }

            //adding skins
            RoR2.BodyCatalog.availability.CallWhenAvailable(BodyCatalogInit);

            //language tokens
            HookEndpointManager.Add(typeof(RoR2.Language).GetMethod("LoadStrings"), (Action<Action<RoR2.Language>, RoR2.Language>)LanguageLoadStrings);

            //changes all shaders to Hopoo Games/Deferred/Standard
            ReplaceShaders();

        }
        /// <summary>
        /// Collects every material returned by the shader pass, so the plugin keeps a static
        /// reference to each material whose shader it changed.
        /// </summary>
        private static readonly List<UnityEngine.Material> materialsWithRoRShader = new List<UnityEngine.Material>();
        /// <summary>
        /// Runs LoadMaterialWithReplacedShader over 38 material paths, passing the same shader name
        /// each time. These paths are exactly the ones the skin builders pass to
        /// assetBundle.LoadAsset for their renderer infos, grouped by skin: 3 for each Commando
        /// skin, 6 for each Huntress skin, 2 for Merc, 2 for each Toolbot skin and 4 for each
        /// Treebot skin. A material added to a skin builder without a matching line here would not
        /// pass through this shader swap.
        /// </summary>
        private static void ReplaceShaders()
        {
            // First of the three Commando Navy Blue materials. They match the CommandoMesh,
            // GunMesh and GunMesh.001 renderer infos in AddCommandoBodyCommandoNavyBlueSkin, in
            // the same order.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Navy Blue/CommandoMesh/matCommandoMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Navy Blue/GunMesh/matGunMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Navy Blue/GunMesh.001/matGunMesh.001.mat", "Hopoo Games/Deferred/Standard"));
            // Commando Snow uses the same three mesh names, each under its own Snow folder.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Snow/CommandoMesh/matCommandoMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Snow/GunMesh/matGunMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Commando - Snow/GunMesh.001/matGunMesh.001.mat", "Hopoo Games/Deferred/Standard"));
            // Each Huntress skin lists six materials here. matQuad is listed only once, although
            // the builder assigns it to two renderers, the ones at indexes 5 and 6.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/BowMesh/matBowMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/BowString/matBowString.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/Flash/matFlash.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/HuntressMesh/matHuntressMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/HuntressScarfMesh/matHuntressScarfMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Dandelion/Quad/matQuad.mat", "Hopoo Games/Deferred/Standard"));
            // Huntress Obsidian follows the same six-file layout as Dandelion.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/BowMesh/matBowMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/BowString/matBowString.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/Flash/matFlash.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/HuntressMesh/matHuntressMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/HuntressScarfMesh/matHuntressScarfMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Obsidian/Quad/matQuad.mat", "Hopoo Games/Deferred/Standard"));
            // Huntress Plasma follows the same six-file layout again.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/BowMesh/matBowMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/BowString/matBowString.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/Flash/matFlash.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/HuntressMesh/matHuntressMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/HuntressScarfMesh/matHuntressScarfMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Huntress - Plasma/Quad/matQuad.mat", "Hopoo Games/Deferred/Standard"));
            // Merc Night Mode has only two materials, one for the body mesh and one for the sword
            // mesh.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Merc - Night Mode/MercMesh/matMercMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Merc - Night Mode/MercSwordMesh/matMercSwordMesh.mat", "Hopoo Games/Deferred/Standard"));
            // Each Toolbot skin pairs a rebar mesh material with a body mesh material.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Toolbot - Ice Cream/RebarMesh/matRebarMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Toolbot - Ice Cream/ToolbotMesh/matToolbotMesh.mat", "Hopoo Games/Deferred/Standard"));
            // Toolbot Red Wine mirrors the Ice Cream pair under its own folder.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Toolbot - Red Wine/RebarMesh/matRebarMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Toolbot - Red Wine/ToolbotMesh/matToolbotMesh.mat", "Hopoo Games/Deferred/Standard"));
            // Each Treebot skin covers four meshes: bot, flower, leaflet and root.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotBotMesh/matTreebotBotMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotFlowerMesh/matTreebotFlowerMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotLeafletMesh/matTreebotLeafletMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotRootMesh/matTreebotRootMesh.mat", "Hopoo Games/Deferred/Standard"));
            // Treebot Lava Plant uses the same four meshes as Glowing Mushroom.
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotBotMesh/matTreebotBotMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotFlowerMesh/matTreebotFlowerMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotLeafletMesh/matTreebotLeafletMesh.mat", "Hopoo Games/Deferred/Standard"));
            materialsWithRoRShader.Add(LoadMaterialWithReplacedShader("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotRootMesh/matTreebotRootMesh.mat", "Hopoo Games/Deferred/Standard"));
        }

        /// <summary>
        /// Loads one material from the bundle by its full asset path, sets its shader to the one
        /// Shader.Find returns for shaderName, and hands the material back so the caller can keep
        /// it. The path must exist in the bundle. The load result is used with no null check, so a
        /// missing asset throws here. ReplaceShaders has no try block, so the exception would end
        /// the rest of the shader pass and leave Awake.
        /// </summary>
        private static UnityEngine.Material LoadMaterialWithReplacedShader(string materialPath, string shaderName)
        {
            UnityEngine.Material material = assetBundle.LoadAsset<UnityEngine.Material>(materialPath);

            // Shader.Find looks the shader up by name among the shaders the game has loaded, so
            // the material's bundled shader reference is replaced by the game's shader of that
            // name.
            material.shader = UnityEngine.Shader.Find(shaderName);

            return material;
        }

        /// <summary>
        /// Hook body for Language.LoadStrings, installed in Awake through HookEndpointManager. orig
        /// is the original method and self is the language instance being loaded. It runs each time
        /// LoadStrings is called, not only once.
        /// </summary>
        private static void LanguageLoadStrings(Action<RoR2.Language> orig, RoR2.Language self)
        {
            // The original load runs first. The ten SetStringByToken calls below therefore come
            // after it, and their values are the last ones this call writes for these tokens.
            orig(self);

            // Each token here must match, character for character, the nameToken set in one skin
            // builder. The pattern is a shared prefix, the skin name in upper case with spaces
            // turned into underscores, and a _NAME suffix. For example, 'Commando - Navy Blue'
            // becomes ..._COMMANDO_-_NAVY_BLUE_NAME, shown as 'Navy Blue'.
            self.SetStringByToken("PELVATOR_SKIN_COMMANDO_-_NAVY_BLUE_NAME", "Navy Blue");
            self.SetStringByToken("PELVATOR_SKIN_COMMANDO_-_SNOW_NAME", "Snow");
            self.SetStringByToken("PELVATOR_SKIN_HUNTRESS_-_DANDELION_NAME", "Dandelion");
            self.SetStringByToken("PELVATOR_SKIN_HUNTRESS_-_OBSIDIAN_NAME", "Obsidian");
            self.SetStringByToken("PELVATOR_SKIN_HUNTRESS_-_PLASMA_NAME", "Plasma");
            // Merc has one skin, so it has one token. As with the others, the display text keeps
            // only the part of the skin name after the dash.
            self.SetStringByToken("PELVATOR_SKIN_MERC_-_NIGHT_MODE_NAME", "Night Mode");
            // The two Toolbot tokens pair with the Ice Cream and Red Wine builders.
            self.SetStringByToken("PELVATOR_SKIN_TOOLBOT_-_ICE_CREAM_NAME", "Ice Cream");
            self.SetStringByToken("PELVATOR_SKIN_TOOLBOT_-_RED_WINE_NAME", "Red Wine");
            // The two Treebot tokens pair with the Glowing Mushroom and Lava Plant builders, the
            // last two skins built.
            self.SetStringByToken("PELVATOR_SKIN_TREEBOT_-_GLOWING_MUSHROOM_NAME", "Glowing Mushroom");
            self.SetStringByToken("PELVATOR_SKIN_TREEBOT_-_LAVA_PLANT_NAME", "Lava Plant");
        }

        /// <summary>
        /// Empty detour body for SkinDef.Awake. It never calls orig, so while BodyCatalogInit has
        /// this hook installed, a SkinDef.Awake call runs none of the original method.
        /// ScriptableObject.CreateInstance invokes Awake on the new object immediately, which is
        /// before each builder fills in the skin's fields.
        /// </summary>
        private static void Nothing(Action<RoR2.SkinDef> orig, RoR2.SkinDef self)
        {
            //does nothing :)
        }

        /// <summary>
        /// Registered in Awake to run once the body catalog is available. It places all ten skin
        /// builders between adding and removing the empty SkinDef.Awake detour, so the Awake that
        /// CreateInstance triggers inside each builder is skipped. The builders run in a fixed
        /// order. Builders for the same body append to the same skins array, so this order decides
        /// each new skin's index.
        /// </summary>
        private static void BodyCatalogInit()
        {
            //grabs methodinfo of SkinDef.Awake
            var awakeMI = typeof(RoR2.SkinDef).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance);

            //adds Nothing as a detour for SkingDef.Awake
            HookEndpointManager.Add(awakeMI, (Action<Action<RoR2.SkinDef>, RoR2.SkinDef>)Nothing);



            // Commando's skin is appended before Snow. Worked example: if CommandoBody's skins
            // array starts with 2 entries, Navy Blue lands at index 2 and Snow at index 3.
            AddCommandoBodyCommandoNavyBlueSkin();

            // Snow runs second, so it appends to the array that the Navy Blue builder has already
            // grown and stored back.
            AddCommandoBodyCommandoSnowSkin();

            // The three Huntress skins are appended after the body's existing skins, in the order
            // Dandelion, Obsidian, Plasma.
            AddHuntressBodyHuntressDandelionSkin();

            AddHuntressBodyHuntressObsidianSkin();

            AddHuntressBodyHuntressPlasmaSkin();

            // Merc receives its single skin here, at the end of its existing list.
            AddMercBodyMercNightModeSkin();

            // Toolbot skins are appended in the order Ice Cream, then Red Wine.
            AddToolbotBodyToolbotIceCreamSkin();

            AddToolbotBodyToolbotRedWineSkin();

            // Treebot skins are appended in the order Glowing Mushroom, then Lava Plant.
            AddTreebotBodyTreebotGlowingMushroomSkin();

            // Last builder. Each builder catches its own exceptions, so a skin that fails inside
            // its try block is logged and the sequence continues here. It then carries on to the
            // detour removal that follows.
            AddTreebotBodyTreebotLavaPlantSkin();



            //undoes our changes from before so that if we enter and exit multiple times, we dont double-tap our awake hook and break everything
            HookEndpointManager.Remove(awakeMI, (Action<Action<RoR2.SkinDef>, RoR2.SkinDef>)Nothing);
        }

        /// <summary>
        /// Builds the Navy Blue SkinDef for CommandoBody and appends it. All the work sits in one
        /// try block, and every lookup and asset load comes before the array is resized. A failure
        /// before the resize therefore leaves the body's skin list as it was and only logs a
        /// warning plus the exception.
        /// </summary>
        private static void AddCommandoBodyCommandoNavyBlueSkin()
        {
            // bodyName is the catalog key passed to FindBodyPrefab. skinName becomes the SkinDef's
            // object name and also appears in the failure warning.
            string bodyName = "CommandoBody";
            string skinName = "Commando - Navy Blue";
            try
            {
                // Walks from the prefab to its ModelLocator, then to the model GameObject, then to
                // its ModelSkinController. If a component is missing, GetComponent yields null and
                // the next member access throws, which the catch logs.
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                // The true argument also collects renderers on inactive children, so the name
                // lookups below can find meshes that are switched off on the prefab.
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                // CreateInstance runs SkinDef.Awake at once, while the fields below are still
                // unset. Because BodyCatalogInit has the empty detour installed, that call does
                // nothing.
                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                // The icon is read from the bundle's Icons folder under skinName plus 'Icon.png'.
                // The string must match the asset name stored in the bundle.
                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Commando - Navy BlueIcon.png");
                skin.name = skinName;
                // Must equal the token that LanguageLoadStrings sets to 'Navy Blue'.
                skin.nameToken = "PELVATOR_SKIN_COMMANDO_-_NAVY_BLUE_NAME";
                // rootObject is the same model object that holds the ModelSkinController and the
                // renderers listed below.
                skin.rootObject = model;
                // Uses the body's first existing skin as the only base skin. If the skins array is
                // empty, indexing [0] throws IndexOutOfRangeException and the catch logs it.
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                // No unlockable is attached to this skin.
                skin.unlockableDef = null;
                // The skin toggles no child objects. The field holds an empty array rather than
                // null.
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // One entry for each renderer the skin recolours, pairing a named renderer with a
                // bundled material. Enumerable.First throws InvalidOperationException if no
                // renderer has the given name, which sends the method to the catch before anything
                // is appended.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        // This path is also one of the ReplaceShaders entries, which loads it from
                        // the same bundle and sets its shader. Shadows stay on and overlays are
                        // not ignored for all three renderers.
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Navy Blue/CommandoMesh/matCommandoMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "CommandoMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Navy Blue/GunMesh/matGunMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "GunMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Navy Blue/GunMesh.001/matGunMesh.001.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "GunMesh.001")
                    }
                };
                // Only materials change. There are no mesh swaps, minion skins or projectile ghost
                // replacements, and each of these fields is an empty array.
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Array.Resize allocates a new array one element longer, copies the old entries
                // into it and writes it back to the skins field through ref. The new last slot is
                // then filled. Example: a length-2 array becomes length 3, and this skin goes to
                // index 2.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Resize replaced the array object, so the catalog's entry for this body is
                // pointed at the new array. Without this, the catalog slot would still reference
                // the old, shorter array. The slot is found by casting the prefab's body index to
                // int.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                // The warning names the skin and the body, and the exception itself follows as an
                // error. A failed skin is therefore visible in the log while BodyCatalogInit moves
                // on.
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Follows the same steps as the Navy Blue builder, using the Snow folder, icon and token.
        /// It runs after Navy Blue and appends to the array Navy Blue already grew, so both skins
        /// stay in the list.
        /// </summary>
        private static void AddCommandoBodyCommandoSnowSkin()
        {
            string bodyName = "CommandoBody";
            string skinName = "Commando - Snow";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                // The icon name follows the same skinName plus 'Icon.png' pattern.
                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Commando - SnowIcon.png");
                skin.name = skinName;
                skin.nameToken = "PELVATOR_SKIN_COMMANDO_-_SNOW_NAME";
                skin.rootObject = model;
                // baseSkins still takes skins[0], the body's first skin, not the Navy Blue skin
                // appended just before.
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        // The renderer names match the Navy Blue skin's. Only the material folder
                        // differs.
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Snow/CommandoMesh/matCommandoMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "CommandoMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Snow/GunMesh/matGunMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "GunMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Commando - Snow/GunMesh.001/matGunMesh.001.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "GunMesh.001")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // The array grows again here. With the example start of 2 skins, Snow ends up at
                // index 3 and the length becomes 4.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Points the catalog at the array once more, since this Resize produced yet
                // another new array.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Huntress Dandelion builder, following the same pattern with seven renderer infos. Five
        /// renderers are found by name. The last two are taken by their position in the renderers
        /// array, and both receive the same matQuad material.
        /// </summary>
        private static void AddHuntressBodyHuntressDandelionSkin()
        {
            string bodyName = "HuntressBody";
            string skinName = "Huntress - Dandelion";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                // The icon name follows the same skinName plus 'Icon.png' pattern.
                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Huntress - DandelionIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Dandelion' in LanguageLoadStrings.
                skin.nameToken = "PELVATOR_SKIN_HUNTRESS_-_DANDELION_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // The entries run in this order: bow, bow string, flash, body, scarf, then two
                // quads. renderers[5] and renderers[6] depend on the order GetComponentsInChildren
                // returns, which follows the model hierarchy. A model with fewer than seven
                // renderers throws IndexOutOfRangeException into the catch.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        // Each material path here also appears among the Dandelion entries in
                        // ReplaceShaders.
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/BowMesh/matBowMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/BowString/matBowString.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowString")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/Flash/matFlash.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "Flash")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/HuntressMesh/matHuntressMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/HuntressScarfMesh/matHuntressScarfMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressScarfMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Dandelion/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                    }
                };
                // As with Commando, this skin changes only materials.
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // The three Huntress builders each add one slot here, in the order Dandelion,
                // Obsidian, Plasma.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Keeps the catalog entry in step with the freshly resized array.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Obsidian matches Dandelion except for its folder, icon and token, and it keeps the
        /// positional picks at indexes 5 and 6.
        /// </summary>
        private static void AddHuntressBodyHuntressObsidianSkin()
        {
            string bodyName = "HuntressBody";
            string skinName = "Huntress - Obsidian";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Huntress - ObsidianIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Obsidian'.
                skin.nameToken = "PELVATOR_SKIN_HUNTRESS_-_OBSIDIAN_NAME";
                skin.rootObject = model;
                // The base skin is again the body's first skin, not Dandelion.
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Same seven-entry order as Dandelion. The two quad entries both load Obsidian's
                // matQuad.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/BowMesh/matBowMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/BowString/matBowString.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowString")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/Flash/matFlash.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "Flash")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/HuntressMesh/matHuntressMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/HuntressScarfMesh/matHuntressScarfMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressScarfMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Obsidian/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Obsidian's slot comes after Dandelion's in the shared Huntress array.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Writes the grown Huntress array back to the catalog.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Plasma builder, the last of the three Huntress skins, laid out the same way as Dandelion
        /// and Obsidian.
        /// </summary>
        private static void AddHuntressBodyHuntressPlasmaSkin()
        {
            string bodyName = "HuntressBody";
            string skinName = "Huntress - Plasma";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Huntress - PlasmaIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Plasma'.
                skin.nameToken = "PELVATOR_SKIN_HUNTRESS_-_PLASMA_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Seven entries again. Indexes 5 and 6 get the Plasma matQuad.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/BowMesh/matBowMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/BowString/matBowString.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "BowString")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/Flash/matFlash.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "Flash")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/HuntressMesh/matHuntressMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/HuntressScarfMesh/matHuntressScarfMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "HuntressScarfMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Huntress - Plasma/Quad/matQuad.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Plasma's slot follows Obsidian's. With a Huntress array that started at 2 skins,
                // Dandelion, Obsidian and Plasma sit at indexes 2, 3 and 4.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Keeps the catalog entry pointing at the latest Huntress array.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Merc Night Mode builder, the only Merc skin. It has two renderer infos, and both are
        /// found by name.
        /// </summary>
        private static void AddMercBodyMercNightModeSkin()
        {
            string bodyName = "MercBody";
            string skinName = "Merc - Night Mode";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Merc - Night ModeIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Night Mode'.
                skin.nameToken = "PELVATOR_SKIN_MERC_-_NIGHT_MODE_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Body mesh first, then sword mesh. A missing name throws in First before the
                // array changes.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Merc - Night Mode/MercMesh/matMercMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "MercMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Merc - Night Mode/MercSwordMesh/matMercSwordMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "MercSwordMesh")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Appends the single Merc skin after the body's existing ones.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Writes the grown Merc array back to the catalog.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Toolbot Ice Cream builder, with two renderer infos found by name: rebar, then body.
        /// </summary>
        private static void AddToolbotBodyToolbotIceCreamSkin()
        {
            string bodyName = "ToolbotBody";
            string skinName = "Toolbot - Ice Cream";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Toolbot - Ice CreamIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Ice Cream'.
                skin.nameToken = "PELVATOR_SKIN_TOOLBOT_-_ICE_CREAM_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Both materials come from the Ice Cream folder.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Toolbot - Ice Cream/RebarMesh/matRebarMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "RebarMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Toolbot - Ice Cream/ToolbotMesh/matToolbotMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "ToolbotMesh")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Ice Cream is appended before Red Wine.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Writes the grown Toolbot array back to the catalog.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Toolbot Red Wine builder. It matches Ice Cream apart from its folder, icon and token.
        /// </summary>
        private static void AddToolbotBodyToolbotRedWineSkin()
        {
            string bodyName = "ToolbotBody";
            string skinName = "Toolbot - Red Wine";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Toolbot - Red WineIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Red Wine'.
                skin.nameToken = "PELVATOR_SKIN_TOOLBOT_-_RED_WINE_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Uses the same rebar and body renderer names as Ice Cream.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Toolbot - Red Wine/RebarMesh/matRebarMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "RebarMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Toolbot - Red Wine/ToolbotMesh/matToolbotMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "ToolbotMesh")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Red Wine lands one slot after Ice Cream in the same Toolbot array.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Points the catalog at the array that now holds both Toolbot skins.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Treebot Glowing Mushroom builder, with four renderer infos, all found by name: bot,
        /// flower, leaflet, root.
        /// </summary>
        private static void AddTreebotBodyTreebotGlowingMushroomSkin()
        {
            string bodyName = "TreebotBody";
            string skinName = "Treebot - Glowing Mushroom";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Treebot - Glowing MushroomIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Glowing Mushroom'.
                skin.nameToken = "PELVATOR_SKIN_TREEBOT_-_GLOWING_MUSHROOM_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Each of the four names must exist among the model's renderers, or First throws
                // and nothing is appended.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotBotMesh/matTreebotBotMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotBotMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotFlowerMesh/matTreebotFlowerMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotFlowerMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotLeafletMesh/matTreebotLeafletMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotLeafletMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Glowing Mushroom/TreebotRootMesh/matTreebotRootMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotRootMesh")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Glowing Mushroom is appended before Lava Plant.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Writes the grown Treebot array back to the catalog.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
        /// <summary>
        /// Treebot Lava Plant builder, the last one BodyCatalogInit calls. Once it returns, the
        /// SkinDef.Awake detour is removed.
        /// </summary>
        private static void AddTreebotBodyTreebotLavaPlantSkin()
        {
            string bodyName = "TreebotBody";
            string skinName = "Treebot - Lava Plant";
            try
            {
                UnityEngine.GameObject bodyPrefab = RoR2.BodyCatalog.FindBodyPrefab(bodyName);
                RoR2.ModelLocator modelLocator = bodyPrefab.GetComponent<RoR2.ModelLocator>();
                UnityEngine.GameObject model = modelLocator.modelTransform.gameObject;
                RoR2.ModelSkinController skinController = model.GetComponent<RoR2.ModelSkinController>();
                UnityEngine.Renderer[] renderers = model.GetComponentsInChildren<UnityEngine.Renderer>(true);

                RoR2.SkinDef skin = UnityEngine.ScriptableObject.CreateInstance<RoR2.SkinDef>();

                skin.icon = assetBundle.LoadAsset<UnityEngine.Sprite>(@"Assets\SkinMods\GalroTra\Icons\Treebot - Lava PlantIcon.png");
                skin.name = skinName;
                // Pairs with the token set to 'Lava Plant'.
                skin.nameToken = "PELVATOR_SKIN_TREEBOT_-_LAVA_PLANT_NAME";
                skin.rootObject = model;
                skin.baseSkins = new RoR2.SkinDef[]
                {
                    skinController.skins[0]
                };
                skin.unlockableDef = null;
                skin.gameObjectActivations = Array.Empty<RoR2.SkinDef.GameObjectActivation>();
                // Uses the same four renderer names as Glowing Mushroom, with materials from the
                // Lava Plant folder.
                skin.rendererInfos = new RoR2.CharacterModel.RendererInfo[]
                {
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotBotMesh/matTreebotBotMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotBotMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotFlowerMesh/matTreebotFlowerMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotFlowerMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotLeafletMesh/matTreebotLeafletMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotLeafletMesh")
                    },
                    new RoR2.CharacterModel.RendererInfo()
                    {
                        defaultMaterial = assetBundle.LoadAsset<UnityEngine.Material>("Assets/Resources/GalroTra/Treebot - Lava Plant/TreebotRootMesh/matTreebotRootMesh.mat"),
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers.First(r => r.name == "TreebotRootMesh")
                    }
                };
                skin.meshReplacements = Array.Empty<RoR2.SkinDef.MeshReplacement>();
                skin.minionSkinReplacements = Array.Empty<RoR2.SkinDef.MinionSkinReplacement>();
                skin.projectileGhostReplacements = Array.Empty<RoR2.SkinDef.ProjectileGhostReplacement>();

                // Lava Plant takes the slot after Glowing Mushroom in the Treebot array.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Final catalog update, pointing the Treebot entry at the array that holds both
                // new skins.
                RoR2.BodyCatalog.skins[(int)RoR2.BodyCatalog.FindBodyIndex(bodyPrefab)] = skinController.skins;
            }
            catch (Exception e)
            {
                // As in every builder, a failure logs a warning naming the skin and body, then the
                // exception.
                InstanceLogger.LogWarning($"Failed to add \"{skinName}\" skin to \"{bodyName}\"");
                InstanceLogger.LogError(e);
            }
        }
    }
}
