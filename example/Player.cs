// The player: plays the engine's part that Unity's player would (scenes built by name, the frame loop,
// typed commands in place of touches). Scenes are built by the builders in Scenes/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamesPlayer
{
    /// <summary>
    /// Every input method below finishes by calling Frame, so the next command, or a Show, sees
    /// what the input changed.
    /// </summary>
    public static class Player
    {
        public static readonly string[] SceneNames =
        {
            "Loader", "Voucher", "Profile", "Register", "MainMenu", "GamesGallery",
            "Game01", "Game02", "Game03", "Game04", "Game05", "Game06", "Game07", "Game08",
            "PaintMode", "PhotoMode", "EiApiValidation",
        };

        /// <summary>A fresh player: no object, the scenes registered; prefs are read again from the file.</summary>
        public static void Reset()
        {
            // The engine is cleared first and the scene builders are registered after it, so a
            // Reset ends with the builders registered on the fresh engine.
            EngineLoop.Reset();
            Scenes.RegisterAll();
        }

        /// <summary>Builds the objects that live across scenes, then opens the scene, as Play in the editor.</summary>
        public static void Start(string scene)
        {
            // The objects that live across scenes are built before the first scene loads, so they
            // already exist when that scene's objects are created.
            EngineLoop.Build(Scenes.Persistent);
            EngineLoop.LoadSceneNow(scene);
            // One frame is run at once, so the opening scene has been stepped before the first
            // typed command arrives.
            Frame();
        }

        public static void Frame(int count = 1)
        {
            // The loop stops as soon as a quit is requested, even partway through a long wait. A
            // count of zero or less runs no frame.
            for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
                EngineLoop.Frame();
        }

        /// <summary>
        /// Time is turned into frames at 30 per second. The 1e-3 keeps float error from adding a
        /// frame: 0.1 s gives 2.999 and rounds up to 3 frames, not 4. One second gives 30 frames,
        /// and zero or a negative time still gives 1.
        /// </summary>
        public static void Wait(float seconds) { Frame(Math.Max(1, (int)Math.Ceiling(seconds * 30 - 1e-3))); }

        /// <summary>A GameObject by name, or by path A/B where names repeat; active objects first.
        /// NAME#N is the N-th (from 1) active object of that name, in the order show lists them.</summary>
        public static GameObject Find(string name)
        {
            // Only a '#' after the first character counts. A name that starts with '#', or whose
            // suffix isn't a number, such as "A#b", falls through to a plain match of the whole
            // name.
            int hash = name.LastIndexOf('#');
            // "Card#3" is the third active object named Card, found with ElementAtOrDefault(2). If
            // there are fewer matches, or N is 0 or negative, the result is null.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
                return EngineLoop.AllObjects().Where(o => o.activeInHierarchy && Matches(o, name.Substring(0, hash))).ElementAtOrDefault(n - 1);
            var all = EngineLoop.AllObjects().Where(o => Matches(o, name)).ToList();
            // An active match wins. Otherwise the first inactive one is returned, so Need still
            // finds hidden objects and Click can report them as not active.
            return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
        }

        /// <summary>
        /// The path is matched from its last part upward through the parents. "A/B" matches an
        /// object named B whose parent is named A, whatever lies above A.
        /// </summary>
        static bool Matches(GameObject o, string path)
        {
            var parts = path.Split('/');
            var t = o.transform;
            // Running out of parents before the parts run out is a failure, so a path longer than
            // the object's chain of parents never matches.
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i])
                    return false;
            return true;
        }

        static GameObject Need(string name)
        {
            var go = Find(name);
            // This ArgumentException is one of the exceptions Execute catches, so a wrong name
            // prints a message instead of ending the player.
            if (go == null)
                throw new ArgumentException("No object named " + name);
            return go;
        }

        public static void Click(string name)
        {
            var go = Need(name);
            // An object that is found but inactive is refused, rather than clicked invisibly.
            if (!go.activeInHierarchy)
                throw new InvalidOperationException(name + " is not active");
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            if (button != null || toggle != null)
            {
                // The cast gives the ?? operator a common type, so the interactable check covers a
                // Button or a Toggle alike.
                var s = (Selectable)button ?? toggle;
                if (!s.IsInteractable())
                    throw new InvalidOperationException(name + " is not interactable");
                // A button's onClick listeners are invoked directly; no pointer events are sent.
                if (button != null)
                    button.onClick.Invoke();
                else
                    toggle.isOn = toggle.group != null || !toggle.isOn;
            }
            else
            {
                // An object without a Button or Toggle gets a tap on a collider object instead.
                // Every MonoBehaviour receives OnMouseDown before any of them receives
                // OnMouseUpAsButton, because these are two separate loops.
                foreach (var m in go.GetComponents<MonoBehaviour>())
                    EngineLoop.Send(m, "OnMouseDown");
                foreach (var m in go.GetComponents<MonoBehaviour>())
                    EngineLoop.Send(m, "OnMouseUpAsButton");
            }
            Frame();
        }

        public static void Type(string name, string text)
        {
            // An object without an InputField makes field null, and the NullReferenceException
            // that follows is caught and printed by Execute.
            var field = Need(name).GetComponent<InputField>();
            // Select handlers run before the text is set, then onEndEdit gets the final text, in
            // the same order as focusing the field, typing and leaving it.
            foreach (var h in field.GetComponents<ISelectHandler>())
                h.OnSelect(new BaseEventData());
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            Frame();
        }

        public static void Drag(string name, string target, int steps = 10)
        {
            var go = Need(name);
            // Both ends are the objects' transform positions.
            Vector2 from = go.transform.position, to = Need(target).transform.position;
            // Every event's raycast names the dragged object itself, at the given point.
            PointerEventData At(Vector2 p) => new PointerEventData { position = p, pointerCurrentRaycast = new RaycastResult { screenPosition = p, gameObject = go } };
            foreach (var h in go.GetComponents<IBeginDragHandler>())
                h.OnBeginDrag(At(from));
            Frame();
            // With 10 steps from (0,0) to (100,0), drag events land at 10, 20, … 100, so the last
            // one is exactly on the target. The whole drag takes steps + 2 frames.
            for (int i = 1; i <= steps; i++)
            {
                var p = from + (to - from) * (i / (float)steps);
                foreach (var h in go.GetComponents<IDragHandler>())
                    h.OnDrag(At(p));
                Frame();
            }
            foreach (var h in go.GetComponents<IEndDragHandler>())
                h.OnEndDrag(At(to));
            Frame();
        }

        public static void Slide(string name, float value)
        {
            // The value is set directly; a missing Slider throws a NullReferenceException, which
            // Execute catches.
            Need(name).GetComponent<Slider>().value = value;
            Frame();
        }

        public static void Paint(float x1, float y1, float x2, float y2, int steps = 10)
        {
            // The button goes down at the start point and a frame runs before any move, so the
            // press is seen at (x1, y1).
            Input.mousePosition = new Vector3(x1, y1);
            Input.SetMouseButton(0, true);
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                // From (0,0) to (100,50) in 10 steps, the first move goes to (10,5) and the tenth
                // to (100,50). The button is released only after the last point has had its frame.
                Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Frame();
        }

        public static void Orient(DeviceOrientation orientation)
        {
            Input.deviceOrientation = orientation;
            Frame();
        }

        /// <summary>The active scene, then each active object with what it shows.</summary>
        public static string Show(string name = null)
        {
            var w = new StringWriter();
            w.WriteLine("Scene: " + EngineLoop.ActiveScene);
            // With a name, the named object and the objects under it are listed. Without one,
            // every active object is listed.
            var objects = name == null ? EngineLoop.AllObjects().Where(o => o.activeInHierarchy) : Need(name).GetComponentsInChildren<Transform>().Select(t => t.gameObject);
            foreach (var o in objects)
            {
                int depth = 0;
                // Depth counts every parent up to the root, so an indented subtree keeps its place
                // within the whole scene.
                for (var t = o.transform.parent; t != null; t = t.parent)
                    depth++;
                w.WriteLine(new string(' ', depth * 2) + o.name + Describe(o));
            }
            // GUI labels have no object, so they are listed after the tree.
            foreach (var label in GUI.Labels)
                w.WriteLine("GUI label: " + label);
            return w.ToString();
        }

        static string Describe(GameObject o)
        {
            var parts = new List<string>();
            // Each component adds at most one entry, from the first case it matches. An Image
            // counts only when it is enabled and has a sprite, and an Animator only when it has a
            // state or parameters to show.
            foreach (var c in o.GetComponents<Component>())
                switch (c)
                {
                    case Text t: parts.Add("text \"" + t.text + "\""); break;
                    case Image i when i.sprite != null && i.enabled: parts.Add("sprite " + i.sprite.name); break;
                    case InputField f: parts.Add("field \"" + f.text + "\""); break;
                    case Toggle t: parts.Add(t.isOn ? "on" : "off"); break;
                    // The invariant culture writes the decimal point as a dot on any machine.
                    case Slider s: parts.Add("value " + s.value.ToString(CultureInfo.InvariantCulture)); break;
                    case PotaTween p when p.IsPlaying: parts.Add("tweening"); break;
                    case AudioSource a when a.isPlaying && a.clip != null: parts.Add("playing " + a.clip.name); break;
                    case LineRenderer l when l.positionCount > 0: parts.Add("line to " + (l.transform.position + l.GetPosition(l.positionCount - 1))); break;
                    case Animator a when a.Parameters.Count > 0 || a.State != "": parts.Add("animator " + a.State + " " + string.Join(",", a.Parameters.Select(p => p.Key + "=" + p.Value))); break;
                }
            var sel = o.GetComponent<Selectable>();
            if (sel != null && !sel.interactable)
                parts.Add("not interactable");
            // A zero scale on x or y marks an object that is waiting, shrunk to nothing, for its
            // pop-in tween.
            if (o.transform.localScale.x == 0 || o.transform.localScale.y == 0)
                parts.Add("scale 0");
            // An object with nothing to report prints its name alone. A non-interactable image
            // with the sprite Popup prints " [sprite Popup; not interactable]".
            return parts.Count == 0 ? "" : " [" + string.Join("; ", parts) + "]";
        }

        /// <summary>Runs one typed command; returns false on quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            // Empty entries are dropped, so repeated spaces count as one. A blank line returns
            // true without running a frame.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            // Numbers are read in the invariant culture, so "0.5" works on any machine.
            float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1]); break;
                    // Everything after the name is joined back into one text, but runs of spaces
                    // have already become single spaces.
                    case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
                    case "drag": Drag(words[1], words[2]); break;
                    case "slide": Slide(words[1], F(2)); break;
                    case "paint": Paint(F(1), F(2), F(3), F(4)); break;
                    // Key and orientation names are parsed ignoring case. An unknown name throws
                    // an ArgumentException, which is caught below.
                    case "key": Key(Enum.Parse<KeyCode>(words[1], true)); break;
                    case "orient": Orient(Enum.Parse<DeviceOrientation>(words[1], true)); break;
                    case "wait": Wait(F(1)); break;
                    case "show": output.Write(Show(words.Length > 1 ? words[1] : null)); break;
                    case "quit": return false;
                    default: output.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
            {
                output.WriteLine("Can't " + line.Trim() + ": " + e.Message);
            }
            // A command that led the game to request a quit also ends the loop, not only the quit
            // command.
            return !EngineLoop.QuitRequested;
        }
    }
}
