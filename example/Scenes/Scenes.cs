// The player's scene builders: each scene of the game as Unity's scene files would hold it. Art is
// blank placeholders named after what they show; sounds are silent clips with a length.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace GamesPlayer
{
    public static partial class Scenes
    {
        /// <summary>Registers each scene that has a builder method of its name in a Scenes part.</summary>
        public static void RegisterAll()
        {
            // Tries every name in Player.SceneNames; names with no matching builder, or whose
            // method takes parameters, are skipped because GetMethod returns null.
            foreach (var name in Player.SceneNames)
            {
                // Type.EmptyTypes limits the lookup to parameterless overloads, so helpers such as
                // Obj or Tween never match; NonPublic lets a private builder register too.
                var m = typeof(Scenes).GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, Type.EmptyTypes);
                if (m != null)
                    EngineLoop.RegisterScene(name, (Action)Delegate.CreateDelegate(typeof(Action), m));
            }
        }

        /// <summary>
        /// Creates a named object, parents it without keeping its world position, then sets its
        /// local position to (x, y, 0); every helper below builds on it.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>An object that starts inactive, as a closed window or a hidden popup.</summary>
        public static GameObject Hidden(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = Obj(name, parent, x, y);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Each call makes a new Sprite, so two calls with one name give two distinct objects.
        /// </summary>
        public static Sprite Sprite(string name) { return new Sprite(name); }

        public static Sprite[] Sprites(string prefix, int count)
        {
            // For prefix BoyPhoto and count 4 this gives BoyPhoto0 to BoyPhoto3; a count of 0
            // gives an empty array.
            var list = new Sprite[count];
            for (int i = 0; i < count; i++)
                list[i] = new Sprite(prefix + i);
            return list;
        }

        public static Image Image(string name, GameObject parent, string sprite = null, float x = 0, float y = 0)
        {
            var image = Obj(name, parent, x, y).AddComponent<Image>();
            // A null sprite name leaves the image without a sprite instead of building one.
            image.sprite = sprite == null ? null : new Sprite(sprite);
            return image;
        }

        public static Text Text(string name, GameObject parent, string text = "", float x = 0, float y = 0)
        {
            var t = Obj(name, parent, x, y).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Button(string name, GameObject parent, float x = 0, float y = 0)
        {
            var go = Obj(name, parent, x, y);
            var image = go.AddComponent<Image>();
            // The button's sprite is named after the button.
            image.sprite = new Sprite(name);
            var b = go.AddComponent<Button>();
            // targetGraphic points the button's state tint at its own image.
            b.targetGraphic = image;
            return b;
        }

        public static InputField Field(string name, GameObject parent, string placeholder = "", float x = 0, float y = 0)
        {
            var go = Obj(name, parent, x, y);
            go.AddComponent<Image>();
            var f = go.AddComponent<InputField>();
            // The placeholder is a child Text object named Placeholder holding the hint string.
            f.placeholder = Text("Placeholder", go, placeholder);
            return f;
        }

        public static Toggle Toggle(string name, GameObject parent, ToggleGroup group = null, bool isOn = false, float x = 0, float y = 0)
        {
            var go = Obj(name, parent, x, y);
            go.AddComponent<Image>();
            var t = go.AddComponent<Toggle>();
            t.isOn = isOn;
            t.group = group;
            return t;
        }

        public static Slider Slider(string name, GameObject parent, float min, float max, float value, float x = 0, float y = 0)
        {
            var s = Obj(name, parent, x, y).AddComponent<Slider>();
            s.minValue = min;
            s.maxValue = max;
            // The value is set after minValue and maxValue, so it is taken against the final
            // range, for example 0.5 within 0.1 to 1.
            s.value = value;
            return s;
        }

        public static BoxCollider2D Box(GameObject go, float width, float height)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }

        public static AudioSource Audio(GameObject go, string clip, float length = 1)
        {
            var a = go.AddComponent<AudioSource>();
            // Clips are built with a name and a length, 1 unless given.
            a.clip = new AudioClip(clip, length);
            return a;
        }

        /// <summary>A tween on the object; configure it with its Set* calls.</summary>
        public static PotaTween Tween(GameObject go, float duration = 0.3f, int id = 0)
        {
            // A new component is added on each call, so several tweens can sit on one object; Id,
            // 0 unless given, and Tag tell them apart.
            var t = go.AddComponent<PotaTween>();
            t.Id = id;
            t.Duration = duration;
            return t;
        }

        /// <summary>Fades the object's Graphic in (Play) and out (Reverse).</summary>
        public static PotaTween Fade(GameObject go, float duration = 0.3f, int id = 0)
        {
            return Tween(go, duration, id).SetAlpha(0, 1);
        }

        /// <summary>Scales the object up from nothing (Play) and back (Reverse).</summary>
        public static PotaTween Pop(GameObject go, float duration = 0.3f, int id = 0)
        {
            return Tween(go, duration, id).SetScale(Vector3.zero, Vector3.one);
        }
    }
}
