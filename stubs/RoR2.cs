// Stand-in for the game: its body catalog, languages and skin definitions, with only the members
// that the plug-in and the example use. The game's content itself is built by the example.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace RoR2
{
    public enum BodyIndex { }

    public class ResourceAvailability
    {
        private event Action onAvailable;
        private bool available;

        public void CallWhenAvailable(Action callback)
        {
            if (available)
                callback();
            else
                onAvailable += callback;
        }

        internal void MakeAvailable()
        {
            available = true;
            onAvailable?.Invoke();
            onAvailable = null;
        }
    }

    public static class BodyCatalog
    {
        public static readonly ResourceAvailability availability = new ResourceAvailability();
        private static UnityEngine.GameObject[] bodyPrefabs = Array.Empty<UnityEngine.GameObject>();

        // One array of skins for each body index.
        public static SkinDef[][] skins = Array.Empty<SkinDef[]>();

        // The game's own filling of the catalog: the bodies, then each body's skins from its model,
        // then the catalog is available.
        public static void Init(UnityEngine.GameObject[] newBodyPrefabs)
        {
            bodyPrefabs = newBodyPrefabs;
            skins = Array.ConvertAll(bodyPrefabs,
                prefab => prefab.GetComponent<ModelLocator>().modelTransform.GetComponent<ModelSkinController>().skins);
            availability.MakeAvailable();
        }

        public static UnityEngine.GameObject FindBodyPrefab(string bodyName) => Array.Find(bodyPrefabs, prefab => prefab.name == bodyName);

        public static BodyIndex FindBodyIndex(UnityEngine.GameObject bodyPrefab) => (BodyIndex)Array.IndexOf(bodyPrefabs, bodyPrefab);
    }

    public class Language
    {
        private readonly Dictionary<string, string> gameStrings;
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public Language(string name, Dictionary<string, string> gameStrings)
        {
            this.name = name;
            this.gameStrings = gameStrings;
        }

        public string name { get; }

        // Not inlined, as a detour of it must reach every caller.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadStrings()
        {
            strings.Clear();
            foreach (KeyValuePair<string, string> entry in gameStrings)
                strings[entry.Key] = entry.Value;
        }

        public void SetStringByToken(string token, string localizedString) => strings[token] = localizedString;

        // A token with no string shows as itself.
        public string GetLocalizedStringByToken(string token) => strings.GetValueOrDefault(token, token);
    }

    public class UnlockableDef : UnityEngine.ScriptableObject { }

    public class ModelLocator : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform modelTransform;
    }

    public class ModelSkinController : UnityEngine.MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class CharacterModel
    {
        public struct RendererInfo
        {
            public UnityEngine.Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
            public UnityEngine.Renderer renderer;
        }
    }

    public class SkinDef : UnityEngine.ScriptableObject
    {
        public struct GameObjectActivation { }
        public struct MeshReplacement { }
        public struct MinionSkinReplacement { }
        public struct ProjectileGhostReplacement { }

        public UnityEngine.Sprite icon;
        public string nameToken;
        public UnityEngine.GameObject rootObject;
        public SkinDef[] baseSkins;
        public UnlockableDef unlockableDef;
        public GameObjectActivation[] gameObjectActivations;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;
        public MinionSkinReplacement[] minionSkinReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;

        internal CharacterModel.RendererInfo[] bakedRendererInfos;

        // Bakes the skin from its renderer infos, as the game does when a SkinDef wakes. A fresh
        // SkinDef has none yet, so this throws a NullReferenceException.
        private void Awake()
        {
            bakedRendererInfos = (CharacterModel.RendererInfo[])rendererInfos.Clone();
        }
    }
}
