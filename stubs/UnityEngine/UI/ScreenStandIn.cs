// Stand-in for the device's screen (the engine's renderer): prints what the loaded scenes show, one line per shown
// thing of each active object, depth-first in child order:
//   PATH: "text"              Text / TMP_Text
//   PATH [button]             Button, with " (disabled)" when not interactable
//   PATH [toggle on|off]      Toggle
//   PATH [slider 0.50]        Slider value
//   PATH [image SPRITE]       Image with a sprite
//   PATH [input "text"]       TMP_InputField
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class ScreenStandIn
    {
        public static void Show(TextWriter output)
        {
            foreach (var root in EngineHost.AllRootObjects())
                if (root != null) Show(root, root.name, output);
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
            foreach (var child in Children(go)) Show(child, path + "/" + child.name, output);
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
                default: return null;
            }
        }

        private static string Quote(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }
    }
}
