// Stand-in for the Unity engine: only the objects, components and assets that the plug-in and the
// example use. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // The engine calls an object's Awake, public or not, when the object is created.
        internal void Wake()
        {
            GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            instance.Wake();
            return instance;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        // A component is named after its GameObject.
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            component.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Every object here is active, so includeInactive changes nothing. The order is the
        // hierarchy's: this object's own components, then each child's, depth first.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }
    }

    public class Renderer : Component { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();

        // Stands for the game loading one of its shaders, which Find can then give.
        public static Shader Load(string name) => loaded[name] = new Shader { name = name };

        public static Shader Find(string name) => loaded.GetValueOrDefault(name);
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Reads the blank placeholder bundle: one asset path a line, after comment lines that start
        // with '#'. Each path gets one blank asset named by its path: a Material for a .mat, else a
        // Sprite.
        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            using (StreamReader reader = new StreamReader(stream))
            {
                for (string path = reader.ReadLine(); path != null; path = reader.ReadLine())
                {
                    if (path.StartsWith("#"))
                        continue;
                    bundle.assets[path] = path.EndsWith(".mat") ? new Material { name = path } : new Sprite { name = path };
                }
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.GetValueOrDefault(name) as T;
    }

    namespace Rendering
    {
        public enum ShadowCastingMode { Off, On }
    }
}
