using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Builds objects the way a scene file holds them: names, tags, layers, components, fields.</summary>
    public static class Kit
    {
        /// <summary>A plain object, under a parent when given.</summary>
        public static GameObject Obj(string name, GameObject parent = null, string tag = null, Vector3? position = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            if (position.HasValue)
            {
                go.transform.position = position.Value;
            }
            return go;
        }

        /// <summary>A UI object (RectTransform), under a parent when given.</summary>
        public static GameObject Ui(string name, GameObject parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>An asset object (a prefab): it gets no messages until instantiated.</summary>
        public static GameObject Prefab(string name, bool ui = false)
        {
            return Engine.Prefab(ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name));
        }

        /// <summary>Adds a component and sets its serialized fields, name then value.</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T c = go.GetComponent<T>();
            if (c == null || typeof(T) != c.GetType())
            {
                c = go.AddComponent<T>();
            }
            return Set(c, fields);
        }

        public static T Set<T>(T c, params object[] fields)
        {
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                Engine.Set(c, (string)fields[i], fields[i + 1]);
            }
            return c;
        }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, GameObject parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        public static AudioClip Clip(string name, float length = 3f)
        {
            return AudioClip.Create(name, length);
        }

        public static Sprite Sprite(string name)
        {
            return UnityEngine.Sprite.Blank(name);
        }

        /// <summary>A box collider of a size, trigger or not.</summary>
        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            BoxCollider b = go.AddComponent<BoxCollider>();
            b.size = size;
            b.isTrigger = trigger;
            return b;
        }
    }
}
