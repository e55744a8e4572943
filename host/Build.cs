// The host plays Unity's part: these helpers make the objects that Unity's scene and prefab files
// would hold.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, bool ui = false)
        {
            GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            if (tag != null) g.tag = tag;
            if (!active) g.SetActive(false);
            return g;
        }

        public static GameObject At(this GameObject g, float x, float y, float z)
        {
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        public static T Add<T>(this GameObject g, Action<T> setup = null) where T : Component
        {
            T c = g.AddComponent<T>();
            setup?.Invoke(c);
            return c;
        }

        public static Text Label(Transform parent, string name, string text = "") =>
            Obj(name, parent, ui: true).Add<Text>(t => t.text = text);

        /// <summary>A button whose click makes each call (target, method, argument) in turn.</summary>
        public static Button Button(Transform parent, string name, params (UnityEngine.Object target, string method, object arg)[] calls)
        {
            Button b = Obj(name, parent, ui: true).Add<Button>();
            foreach (var c in calls) b.onClick.AddCall(c.target, c.method, c.arg);
            return b;
        }

        /// <summary>A UI panel: inactive, with the Animator that ScreenManager opens it by.</summary>
        public static Animator Panel(Transform canvas, string name) =>
            Obj(name, canvas, active: false, ui: true).Add<Animator>();

        public static BoxCollider Box(this GameObject g, Vector3 center, Vector3 size, bool trigger) =>
            g.Add<BoxCollider>(b => { b.center = center; b.size = size; b.isTrigger = trigger; });

        public static SpriteRenderer Sprite(this GameObject g) => g.Add<SpriteRenderer>(r => r.sprite = Blank);

        public static readonly Sprite Blank = new Sprite { name = "blank" };
    }
}
