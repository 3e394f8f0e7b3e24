// Stand-in for the Unity engine: the members the game calls, and the player that runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> m_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        private static List<Action> m_Posted = new List<Action>();

        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static IEnumerable<GameObject> Objects => m_Objects;

        public static void Frame(float delta)
        {
            frameCount++;
            time += delta;
            List<Coroutine> coroutines = new List<Coroutine>(m_Coroutines);
            List<Action> posted = m_Posted;
            m_Posted = new List<Action>();
            Send("Update");
            foreach (Coroutine coroutine in coroutines)
            {
                if (m_Coroutines.Contains(coroutine) && coroutine.Ready)
                {
                    coroutine.Next();
                }
            }
            posted.ForEach(action => action());
        }

        public static void Pause(bool paused)
        {
            Send("OnApplicationPause", paused);
        }

        // Unloads the scene: every object is destroyed, as on loading a new one.
        public static void Clear()
        {
            foreach (GameObject obj in m_Objects)
            {
                obj.m_Destroyed = true;
                obj.m_Components.ForEach(component => component.m_Destroyed = true);
            }
            m_Objects.Clear();
            m_Coroutines.Clear();
            m_Posted.Clear();
        }

        internal static void Post(Action action)
        {
            m_Posted.Add(action);
        }

        private static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in m_Objects.ToArray().SelectMany(obj => obj.GetComponents<MonoBehaviour>()))
            {
                behaviour.Send(message, args);
            }
        }
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool m_Destroyed;

        // Like Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.m_Destroyed ? b is null || b.m_Destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject prefab = original as GameObject;
            GameObject obj = new GameObject(prefab.name + "(Clone)");
            obj.transform.parent = parent;
            // Each listed type gets a new component with default fields. This is unlike Unity,
            // which copies the prefab's field values and child objects into the clone.
            foreach (Type type in prefab.m_Prefab)
            {
                obj.AddComponent(type);
            }
            return obj as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Type[] m_Prefab;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // The transform is not put in the component list, so GetComponents never returns it
            // here. In Unity it is every object's first component.
            transform = new Transform { gameObject = this };
            Player.m_Objects.Add(this);
        }

        // A template read from a prefab: not in the scene until instantiated.
        internal GameObject(string name, string[] types)
        {
            this.name = name;
            m_Prefab = types.Select(type => AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(type)).First(t => t != null)).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            m_Components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_Components.OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                m_Parent?.m_Children.Add(this);
            }
        }

        public Transform Find(string name)
        {
            // Matches direct children by exact name only, while Unity's Find also takes
            // slash-separated paths to deeper children.
            return m_Children.Find(child => child.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { m_Routine = routine };
            Player.m_Coroutines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            Player.m_Coroutines.Remove(coroutine);
        }

        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator m_Routine;
        private float m_Until;

        internal bool Ready
        {
            get
            {
                AsyncOperation operation = m_Routine.Current as AsyncOperation;
                return operation != null ? operation.isDone : Player.time >= m_Until;
            }
        }

        internal void Next()
        {
            if (!m_Routine.MoveNext())
            {
                Player.m_Coroutines.Remove(this);
                return;
            }
            m_Until = Player.time + ((m_Routine.Current as WaitForSeconds)?.m_Seconds ?? 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // The player has one clock, so real time and game time are the same.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public class AsyncOperation
    {
        private readonly int m_Frame = Player.frameCount;

        /// <summary>
        /// Done on the first frame after creation, whatever the work, while in Unity the time to
        /// finish depends on the load.
        /// </summary>
        public bool isDone => Player.frameCount > m_Frame;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // An asset bundle is a folder; each asset is a file of that name.
    public class AssetBundle : Object
    {
        private string m_Path;

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Never fails here: a missing folder still gives a bundle, and LoadAsset then throws
            // DirectoryNotFoundException. Unity instead gives a null assetBundle for a missing
            // file.
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle { m_Path = path, name = Path.GetFileName(path) } };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string file = Directory.GetFiles(m_Path, name + ".*").FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                return new GameObject(name, File.ReadAllLines(file)) as T;
            }
            return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public enum ThreadPriority
    {
        Low,
        BelowNormal,
        Normal,
        High,
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        ChineseSimplified,
        ChineseTraditional,
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static ThreadPriority backgroundLoadingPriority;
        public static bool runInBackground;
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program")).FullName;
        public static readonly string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Like most devices, gives the Chinese script, not plain Chinese.
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "zh" ? SystemLanguage.English : CultureInfo.CurrentUICulture.Parent.Name == "zh-Hant" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // Unity's rules: public and [SerializeField] fields, never properties.
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings m_Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return JsonConvert.SerializeObject(obj, m_Settings);
        }

        public static T FromJson<T>(string json)
        {
            T obj = JsonConvert.DeserializeObject<T>(json, m_Settings);
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(field => field.IsPublic || field.IsDefined(typeof(SerializeField))).ToList<MemberInfo>();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
