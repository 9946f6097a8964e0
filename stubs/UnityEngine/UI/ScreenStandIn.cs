// Stand-in for the device's screen (the engine's renderer): prints what the loaded scenes show, one line per shown
// thing of each active object, depth-first in child order. PATH is the names from the root, joined with '/'; an object
// whose name an earlier shown sibling has too gets its count among them: NAME[2], NAME[3]... (the input stand-in takes it):
//   PATH: "text"              Text / TMP_Text
//   PATH [button]             Button, with " (disabled)" when not interactable
//   PATH [toggle on|off]      Toggle
//   PATH [slider 0.50]        Slider value
//   PATH [image SPRITE]       Image with a sprite
//   PATH [input "text"]       TMP_InputField
//   PATH [line (x, y, z) ...] LineRenderer with points
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class ScreenStandIn
    {
        public static void Show(TextWriter output)
        {
            foreach (var (root, name) in Named(EngineHost.AllRootObjects())) Show(root, name, output);
        }

        internal static IEnumerable<GameObject> Children(GameObject go)
        {
            for (var i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
        }

        private static void Show(GameObject go, string path, TextWriter output)
        {
            if (!go.activeSelf) return;
            foreach (var c in go.GetComponents<Component>())
            {
                var state = c is Behaviour b && !b.enabled ? null : Describe(c);
                if (state != null) output.WriteLine(path + state);
            }
            foreach (var (child, name) in Named(Children(go))) Show(child, path + "/" + name, output);
        }

        // The shown objects with their names in a path.
        private static IEnumerable<(GameObject, string)> Named(IEnumerable<GameObject> objects)
        {
            var seen = new Dictionary<string, int>();
            foreach (var go in objects)
            {
                if (go == null || !go.activeSelf) continue;
                seen[go.name] = seen.TryGetValue(go.name, out var count) ? count + 1 : 1;
                yield return (go, count > 0 ? go.name + "[" + (count + 1) + "]" : go.name);
            }
        }

        private static string Describe(Component c)
        {
            switch (c)
            {
                case Text t: return ": " + Quote(t.text);
                case TMP_Text t: return ": " + Quote(t.text);
                case Button b: return " [button]" + (b.interactable ? "" : " (disabled)");
                case Toggle t: return " [toggle " + (t.isOn ? "on" : "off") + "]";
                case Slider s: return " [slider " + s.value.ToString("0.00", CultureInfo.InvariantCulture) + "]";
                case Image i when i.sprite != null: return " [image " + i.sprite.name + "]";
                case TMP_InputField f: return " [input " + Quote(f.text) + "]";
                case LineRenderer l when l.Positions.Length > 0:
                    return " [line" + string.Concat(l.Positions.Select(p => string.Format(CultureInfo.InvariantCulture,
                        " ({0:0.00}, {1:0.00}, {2:0.00})", p.x, p.y, p.z))) + "]";
                default: return null;
            }
        }

        private static string Quote(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }
    }
}
