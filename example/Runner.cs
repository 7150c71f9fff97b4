/*
 * Runs a line-based command language against the live game. frames and wait advance Host frames,
 * and mouse, press, hold and release set input. Other commands find a GameObject by name or path,
 * then simulate clicks and pointer enter or exit, set TMP input text, sliders, toggles and
 * dropdowns, or call a public method by reflection. show prints the active texts, buttons,
 * collider objects and playing sounds. Failures, returned or thrown, become one "error: ..." line,
 * so reading continues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

namespace Example
{
    public class Runner
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public void Execute(string line, TextWriter output)
        {
            // Words are split on spaces and empty ones dropped. Blank lines and lines starting
            // with '#' do nothing.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            try
            {
                string error = Run(w, output);
                if (error != null) output.WriteLine("error: " + error);
            }
            catch (Exception e)
            {
                // Reflection wraps a thrown exception in TargetInvocationException, so the inner
                // one is reported instead.
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }

        private string Run(string[] w, TextWriter output)
        {
            string cmd = w[0];
            // show is the only command that needs no argument.
            if (cmd == "show") { Show(output); return null; }
            if (w.Length < 2) return "missing arguments: " + string.Join(" ", w);
            switch (cmd)
            {
                case "frames": Frames(int.Parse(w[1], Inv)); return null;
                // Seconds become frames at 60 per second: 0.5 gives 30 frames, and 0.01 rounds 0.6
                // up to 1 frame.
                case "wait": Frames((int)Math.Round(float.Parse(w[1], Inv) * 60f)); return null;
                case "mouse": Host.SetMouse(float.Parse(w[1], Inv), float.Parse(w[2], Inv)); return null;
                // Key names are parsed into KeyCode ignoring case, so "space" works.
                case "press": Host.Press(Key(w[1])); return null;
                case "hold": Host.Hold(Key(w[1])); return null;
                case "release": Host.Release(Key(w[1])); return null;
            }
            GameObject go = Find(w[1]);
            if (go == null) return "no object " + w[1];
            // Because empty words were dropped, multiple spaces collapse to one in the text passed
            // to type and the other object commands.
            string rest = string.Join(" ", w.Skip(2));
            switch (cmd)
            {
                case "click":
                    if (!go.activeInHierarchy) return "not active " + w[1];
                    // A CanvasGroup that blocks no raycasts lets the pointer pass through, as in Unity.
                    if (go.GetComponentsInParent<CanvasGroup>().Any(g => !g.blocksRaycasts)) return null;
                    // PointerOverUI stays true only during the click, so game code sees the
                    // pointer over UI. finally resets it even if a handler throws.
                    Host.PointerOverUI = true;
                    try
                    {
                        PointerEventData data = new PointerEventData(EventSystem.current);
                        // Buttons are skipped in the handler loops, and their onClick runs once
                        // below, only when enabled and interactable, so a click never fires a
                        // button twice.
                        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) if (!(h is Button)) h.OnPointerDown(data);
                        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) if (!(h is Button)) h.OnPointerClick(data);
                        Button b = go.GetComponent<Button>();
                        if (b != null && b.enabled && b.IsInteractable()) b.onClick.Invoke();
                    }
                    finally { Host.PointerOverUI = false; }
                    return null;
                case "enter":
                    foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData(EventSystem.current));
                    return null;
                case "exit":
                    foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData(EventSystem.current));
                    return null;
                case "type":
                    TMP_InputField input = go.GetComponent<TMP_InputField>();
                    if (input == null) return "no input field on " + w[1];
                    input.text = rest;
                    return null;
                case "slide":
                    Slider slider = go.GetComponent<Slider>();
                    if (slider == null) return "no slider on " + w[1];
                    slider.value = float.Parse(rest, Inv);
                    return null;
                case "toggle":
                    Toggle toggle = go.GetComponent<Toggle>();
                    if (toggle == null) return "no toggle on " + w[1];
                    // Any value other than exactly "on" turns the toggle off.
                    toggle.isOn = rest == "on";
                    return null;
                case "choose":
                    TMP_Dropdown dropdown = go.GetComponent<TMP_Dropdown>();
                    if (dropdown == null) return "no dropdown on " + w[1];
                    // The dropdown takes an option index, not option text.
                    dropdown.value = int.Parse(rest, Inv);
                    return null;
                case "call":
                    return Call(go, w.Skip(2).ToArray(), output);
            }
            return "unknown command " + cmd;
        }

        private static void Frames(int n)
        {
            // Stops early once the game has quit.
            for (int i = 0; i < n && !Host.Quit; i++) Host.Frame();
        }

        private static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        /// <summary>
        /// Names that contain '/' are compared with the object's full path, and other names with
        /// the object name. Active matches win, and an inactive match is returned only when no
        /// active one exists. Returns null when nothing matches.
        /// </summary>
        public static GameObject Find(string name)
        {
            IEnumerable<GameObject> all = Host.AllObjects().Where(g => name.Contains('/') ? Host.PathOf(g) == name : g.name == name);
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }

        /// <summary>
        /// Runs "call OBJECT COMPONENT.METHOD args". The text before the last '.' names the
        /// component type, matched against its own or a base type name, and "GameObject" targets
        /// the object itself. Overloads are tried in turn, and the first whose argument count fits
        /// and whose arguments all convert is invoked. Omitted trailing arguments take their
        /// defaults: with (int a, bool b = true) and args "5", the values are 5 and true.
        /// </summary>
        private static string Call(GameObject go, string[] w, TextWriter output)
        {
            if (w.Length == 0 || !w[0].Contains('.')) return "call needs COMPONENT.METHOD";
            string typeName = w[0].Substring(0, w[0].LastIndexOf('.')), method = w[0].Substring(w[0].LastIndexOf('.') + 1);
            object c = typeName == "GameObject" ? go : go.GetComponents<Component>().FirstOrDefault(x => x != null && IsA(x.GetType(), typeName));
            if (c == null) return "no component " + typeName + " on " + go.name;
            string[] args = w.Skip(1).ToArray();
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method))
            {
                ParameterInfo[] ps = m.GetParameters();
                // An overload is skipped when there are more args than parameters, or when a
                // parameter left unfilled has no default.
                if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                object[] values = new object[ps.Length];
                try { for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue; }
                catch (FormatException) { continue; }
                object result = m.Invoke(c, values);
                if (m.ReturnType != typeof(void)) output.WriteLine("=> " + Format(result));
                return null;
            }
            return "no method " + typeName + "." + method + " taking " + args.Length + " arguments";
        }

        /// <summary>
        /// Walks up the base types, so a base class name such as MonoBehaviour matches any script
        /// deriving from it.
        /// </summary>
        private static bool IsA(Type t, string name) => t != null && (t.Name == name || IsA(t.BaseType, name));

        /// <summary>
        /// Floats and vector or color parts print with two decimals, and a material prints as its
        /// name followed by its color.
        /// </summary>
        private static string Format(object v) => v switch
        {
            float f => F(f),
            Color c => "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")",
            Vector3 p => "(" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")",
            Material m => m.name + " " + Format(m.color),
            null => "null",
            _ => v.ToString()
        };

        /// <summary>
        /// Plain values parse with the invariant culture. Any other argument is an object name or
        /// path resolved with Find, and yields the GameObject or the requested component on it.
        /// FormatException marks every mismatch, so Call moves on to the next overload.
        /// </summary>
        private static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(int)) return int.Parse(s, Inv);
            if (t == typeof(float)) return float.Parse(s, Inv);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            GameObject go = Find(s);
            if (go == null) throw new FormatException();
            if (t == typeof(GameObject)) return go;
            if (typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t) ?? throw new FormatException();
            throw new FormatException();
        }

        private static string F(float v) => v.ToString("F2", Inv);

        private static void Show(TextWriter o)
        {
            o.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            List<GameObject> active = Host.AllObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject g in active)
                foreach (TMP_Text t in g.GetComponents<TMP_Text>())
                    if (t.enabled) o.WriteLine("text " + Host.PathOf(g) + ": " + (t.text ?? "").Replace("\n", "\\n"));
            foreach (GameObject g in active)
                foreach (Button b in g.GetComponents<Button>())
                    o.WriteLine("button " + Host.PathOf(g) + (b.IsInteractable() ? "" : " (off)"));
            Camera cam = Camera.main;
            foreach (GameObject g in active)
            {
                // Only objects with at least one enabled collider are listed. The screen position
                // is added only when a main camera exists.
                if (!g.GetComponents<Collider>().Any(c => c.enabled)) continue;
                Vector3 p = g.transform.position;
                string line = "object " + Host.PathOf(g) + " [" + LayerMask.LayerToName(g.layer) + "] at (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")";
                if (cam != null) { Vector3 s = cam.WorldToScreenPoint(p); line += " screen (" + F(s.x) + ", " + F(s.y) + ")"; }
                o.WriteLine(line);
            }
            foreach (GameObject g in active)
                foreach (AudioSource a in g.GetComponents<AudioSource>())
                    if (a.isPlaying) o.WriteLine("sound " + Host.PathOf(g) + ": " + (a.clip != null ? a.clip.name : ""));
        }
    }
}
