// Unity 引擎 UI 的替身（stand-in）：只有本项目脚本和宿主用到的成员，不是 Unity 本身。
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// This Toggle has no isOn state or group, unlike Unity's; only its onValueChanged event
    /// exists.
    /// </summary>
    public class Toggle : Component
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    }
}
