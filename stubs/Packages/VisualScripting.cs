// Plain stand-in for Unity Visual Scripting's AddComponent<T> extension (Unity.VisualScripting).
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Component c) where T : Component => c.gameObject.AddComponent<T>();
    }
}
