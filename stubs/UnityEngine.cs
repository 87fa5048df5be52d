// Unity 引擎的替身（stand-in）：只有本项目脚本和宿主用到的成员，不是 Unity 本身。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        //与 Unity 相同，在本帧结束时才销毁
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        //复制整棵物体树和组件，复制品内的引用指向复制品自己
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Cloned behaviours get no Awake or Start call here, and the rotation is ignored.
            // Unity runs Awake on the clone and Start before its first frame.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            Copy(source, null, map).transform.position = position;
            foreach (object clone in map.Values)
            {
                for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(clone);
                        if (value != null && map.TryGetValue(value, out object mapped))
                            f.SetValue(clone, mapped);
                        else if (value is UnityEvent e)
                            f.SetValue(clone, e.Copy(map));
                    }
                }
            }
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.SetParent(parent);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = c.MemberwiseClone();
                copy.components.Add((Component)map[c]);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            // The Transform is not in components, so GetComponent<Transform>() gives null here,
            // while Unity returns the transform.
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default;
        }

        //与 Unity 相同，添加时调用 Awake，第一帧前调用 Start
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.Call(m, "Awake");
                Engine.starting.Add(m);
            }
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        //包括物体自己
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here, unlike Unity, whose GetComponentsInChildren
            // with no arguments skips inactive objects.
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                    list.Add(found);
            }
            foreach (Transform child in transform.children)
                list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field here: setting it moves no children and ignores the parent. Unity's
        /// position is in world space and carries the children along.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { routine = routine };
            Engine.routines.Add(r);
            Engine.Step(r);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.routine == routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Sprite : Object
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This Quaternion has no components, so identity is an empty value, unlike Unity's
        /// (0,0,0,1).
        /// </summary>
        public static Quaternion identity;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Resources
    {
        //空白的占位资源，以路径为名
        public static T Load<T>(string path) where T : Object, new()
        {
            // This always gives a new object, while Unity gives null for a path with no asset.
            return new T { name = path };
        }
    }

    public static class Application
    {
        //存档目录，环境变量 PERSISTENT_DATA_PATH 可改到别处
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XiuXian");
            }
        }
    }

    //引擎替宿主做的事：载入场景、推进帧、转发点击、以文字显示画面
    public static class Engine
    {
        public class Routine
        {
            public IEnumerator routine;
            public float wakeAt;
        }

        private static float time;
        internal static Action<int> sceneLoader;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> destroyed = new List<Object>();

        //清空一切，由宿主搭建场景0
        public static void Play(Action<int> buildScene)
        {
            objects.Clear();
            starting.Clear();
            routines.Clear();
            destroyed.Clear();
            time = 0;
            sceneLoader = buildScene;
            buildScene(0);
        }

        //一帧：时钟前进，调用新组件的 Start，继续等待已到的协程，最后销毁标记的物体
        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (MonoBehaviour m in starting.ToArray())
            {
                starting.Remove(m);
                Call(m, "Start");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.wakeAt <= time)
                    Step(r);
            }
            foreach (Object o in destroyed)
            {
                if (o is GameObject go)
                {
                    go.transform.SetParent(null);
                    objects.Remove(go);
                }
                else if (o is Component c)
                    c.gameObject.components.Remove(c);
            }
            destroyed.Clear();
        }

        //点击画面上名为 name 或显示 name 的物体（或其上层）的按钮或开关
        public static bool Click(string name)
        {
            foreach ((GameObject go, int depth) in Shown())
            {
                if (go.name != name && go.GetComponent<Text>()?.text != name)
                    continue;
                for (Transform t = go.transform; t != null; t = t.parent)
                {
                    Button button = t.gameObject.GetComponent<Button>();
                    Toggle toggle = t.gameObject.GetComponent<Toggle>();
                    if (button != null && button.interactable)
                    {
                        button.onClick.Invoke();
                        return true;
                    }
                    if (toggle != null)
                    {
                        toggle.onValueChanged.Invoke(true);
                        return true;
                    }
                }
            }
            return false;
        }

        //每个显示中的物体一行：名称、文字、图片、按钮能否点击
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach ((GameObject go, int depth) in Shown())
            {
                sb.Append(' ', depth * 2).Append(go.name);
                Text text = go.GetComponent<Text>();
                Image image = go.GetComponent<Image>();
                Button button = go.GetComponent<Button>();
                if (text != null)
                    sb.Append(": ").Append(text.text);
                if (image != null)
                    sb.Append(" <").Append(image.sprite?.name).Append('>');
                if (button != null)
                    sb.Append(button.interactable ? " [按钮]" : " [按钮不可点]");
                if (go.GetComponent<Toggle>() != null)
                    sb.Append(" [开关]");
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private static IEnumerable<(GameObject, int)> Shown()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    foreach ((GameObject, int) shown in Shown(go, 0))
                        yield return shown;
                }
            }
        }

        private static IEnumerable<(GameObject, int)> Shown(GameObject go, int depth)
        {
            if (!go.activeSelf)
                yield break;
            yield return (go, depth);
            foreach (Transform child in go.transform.children)
            {
                foreach ((GameObject, int) shown in Shown(child.gameObject, depth + 1))
                    yield return shown;
            }
        }

        internal static void Call(MonoBehaviour m, string method)
        {
            m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, null);
        }

        //协程执行到下一次等待
        internal static void Step(Routine r)
        {
            if (!r.routine.MoveNext())
                routines.Remove(r);
            else
                r.wakeAt = time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        //与 Unity 相同，卸载当前场景的物体（本帧结束时），再交给宿主搭建该场景
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.transform.parent == null)
                    Object.Destroy(go);
            }
            Engine.sceneLoader(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        public List<Delegate> calls = new List<Delegate>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }

        public void Invoke(params object[] args)
        {
            foreach (Delegate call in calls.ToArray())
                call.DynamicInvoke(args);
        }

        //复制时，指向原物体组件的监听改指复制品
        internal UnityEvent Copy(Dictionary<object, object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (Delegate call in calls)
            {
                copy.calls.Add(call.Target != null && map.TryGetValue(call.Target, out object target)
                    ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call);
            }
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEvent
    {
        public void AddListener(Action<T0> call)
        {
            calls.Add(call);
        }
    }
}
