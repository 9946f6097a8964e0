// Stand-in for the device's touch screen (UnityEngine Input, Screen and the engine's UI event system): typed
// commands, one a line, reach the pointer and drag handlers, buttons, toggles and sliders as a touch would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public partial class Input
    {
        internal static bool PressedThisFrame;

        static Input()
        {
            EngineHost.EndOfFrame += () => PressedThisFrame = false;
        }

        public static DeviceOrientation deviceOrientation => DeviceOrientation.LandscapeLeft;

        // One pointer: true during the frame that follows a typed press.
        public static bool GetMouseButtonDown(int button) { return button == 0 && PressedThisFrame; }
    }

    // A fixed landscape screen of the size the game's layout code is written for.
    public static partial class Screen
    {
        public static int width => 1334;
        public static int height => 750;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    // Commands: click PATH[#linkId][@X,Y,Z], down PATH, up PATH, drag PATH DX DY, slide PATH VALUE, toggle PATH,
    // type PATH "TEXT", wait SECONDS, wait PATH (until it is shown, 30 s at most), focus on|off, show, quit. PATH is the
    // object's names from its root, joined with '/'; NAME[N] is the Nth active sibling of that name (as `show` prints it).
    // EngineHost.Run runs one frame after each command; drag and slide run their own frames in between.
    // Events go, like the engine's, to the nearest object from PATH up its parents with a handler of that kind;
    // the pointer is at the object's position, or at the world point X,Y,Z that `click` names (the raycast's hit point).
    public static partial class InputStandIn
    {
        private const int DragSteps = 4;
        private const float WaitForLimit = 30f;

        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            var args = rest.Split(' ');
            try
            {
                switch (command)
                {
                    case "quit": return false;
                    case "show": ScreenStandIn.Show(output); break;
                    case "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                        EngineHost.Wait(seconds);
                        break;
                    case "wait":
                        if (!EngineHost.RunUntil(() => Find(rest, TextWriter.Null) != null, WaitForLimit))
                            output.WriteLine("not shown " + rest);
                        break;
                    case "focus": EngineHost.SetFocus(rest == "on"); break;
                    case "click": Click(rest, output); break;
                    case "down": Pointer(rest, output, true); break;
                    case "up": Pointer(rest, output, false); break;
                    case "toggle": Flip(rest, output); break;
                    case "type" when Regex.Match(rest, "^(.+?) \"(.*)\"$") is var typed && typed.Success:
                        Type(typed.Groups[1].Value, typed.Groups[2].Value, output);
                        break;
                    case "drag" when args.Length >= 3:
                        Drag(string.Join(" ", args.Take(args.Length - 2)), Number(args[args.Length - 2]), Number(args[args.Length - 1]), output);
                        break;
                    case "slide" when args.Length >= 2:
                        Slide(string.Join(" ", args.Take(args.Length - 1)), Number(args[args.Length - 1]), output);
                        break;
                    default:
                        if (line.Length > 0) output.WriteLine("unknown command " + line);
                        break;
                }
            }
            catch (FormatException)
            {
                output.WriteLine("bad number in " + line);
            }
            return true;
        }

        private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        private static Vector3 Point(string text)
        {
            var xyz = text.Split(',');
            if (xyz.Length != 3) throw new FormatException();
            return new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
        }

        private static void Click(string path, TextWriter output)
        {
            var at = path.LastIndexOf('@');
            var point = at < 0 ? (Vector3?)null : Point(path.Substring(at + 1));
            if (at >= 0) path = path.Substring(0, at);
            var hash = path.LastIndexOf('#');
            var go = Find(hash < 0 ? path : path.Substring(0, hash), output);
            if (go == null) return;
            if (hash >= 0)
            {
                var link = path.Substring(hash + 1);
                var text = go.GetComponent<TMP_Text>();
                if (text == null || !TMP_TextUtilities.LinkIds(text).Contains(link))
                {
                    output.WriteLine("no link " + path);
                    return;
                }
                TMP_TextUtilities.PointedText = text;
                TMP_TextUtilities.PointedLink = link;
            }
            var e = Press(go, point);
            EngineHost.Frame(); // a touch lasts at least a frame
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
            TMP_TextUtilities.PointedText = null;
            TMP_TextUtilities.PointedLink = null;
        }

        private static void Pointer(string path, TextWriter output, bool down)
        {
            var go = Find(path, output);
            if (go == null) return;
            if (down) Press(go);
            else Send<IPointerUpHandler>(go, h => h.OnPointerUp(NewEvent(go)));
        }

        private static void Flip(string path, TextWriter output)
        {
            var go = Find(path, output);
            var toggle = go == null ? null : go.GetComponent<Toggle>();
            if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable) toggle.isOn = !toggle.isOn;
            else if (go != null) output.WriteLine("no toggle " + path);
        }

        // The input field's text becomes TEXT, as typed.
        private static void Type(string path, string text, TextWriter output)
        {
            var go = Find(path, output);
            var field = go == null ? null : go.GetComponent<TMP_InputField>();
            if (field != null && field.isActiveAndEnabled && field.interactable) field.text = text;
            else if (go != null) output.WriteLine("no input field " + path);
        }

        // Press, begin drag, DragSteps moves with a frame after each, release; the release clicks only when the
        // dragged object is also the one that takes the click, as in the engine.
        private static void Drag(string path, float dx, float dy, TextWriter output)
        {
            var go = Find(path, output);
            if (go == null) return;
            var e = Press(go);
            var dragged = Target<IDragHandler>(go);
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(e), false);
            e.delta = new Vector2(dx / DragSteps, dy / DragSteps);
            for (var i = 0; i < DragSteps; i++)
            {
                e.position += e.delta;
                Send<IDragHandler>(dragged, h => h.OnDrag(e), false);
                EngineHost.Frame();
            }
            e.delta = Vector2.zero;
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            if (dragged == null || Target<IPointerClickHandler>(go) == dragged) Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(e), false);
        }

        // The slider is on PATH or under it; the press and release go to PATH, so a release handler next to or
        // above the slider sees the new value.
        private static void Slide(string path, float value, TextWriter output)
        {
            var go = Find(path, output);
            if (go == null) return;
            var slider = go.GetComponent<Slider>() ?? go.GetComponentInChildren<Slider>();
            if (slider == null)
            {
                output.WriteLine("no slider " + path);
                return;
            }
            var e = Press(go);
            if (slider.isActiveAndEnabled && slider.interactable) slider.value = value;
            EngineHost.Frame();
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
        }

        private static PointerEventData NewEvent(GameObject go, Vector3? point = null)
        {
            var position = point ?? go.transform.position;
            return new PointerEventData
            {
                position = position,
                pressPosition = position,
                pointerCurrentRaycast = new RaycastResult { worldPosition = position }
            };
        }

        private static PointerEventData Press(GameObject go, Vector3? point = null)
        {
            var e = NewEvent(go, point);
            Input.PressedThisFrame = true;
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            return e;
        }

        private static GameObject Target<T>(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (t.GetComponents<Component>().Any(c => c is T && Live(c))) return t.gameObject;
            return null;
        }

        private static bool Live(Component c) { return !(c is Behaviour b) || b.isActiveAndEnabled; }

        // Calls every live T on the target object (the nearest one with a T from go up, when bubbling);
        // a handler's exception is logged and the others still run.
        private static void Send<T>(GameObject go, Action<T> call, bool bubble = true)
        {
            var target = go != null && bubble ? Target<T>(go) : go;
            if (target == null) return;
            foreach (var c in target.GetComponents<Component>())
            {
                if (!(c is T handler) || !Live(c)) continue;
                try { call(handler); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        private static GameObject Find(string path, TextWriter output)
        {
            IEnumerable<GameObject> level = EngineHost.AllRootObjects();
            GameObject found = null;
            foreach (var step in path.Split('/'))
            {
                var indexed = Regex.Match(step, @"^(.*)\[(\d+)\]$");
                var name = indexed.Success ? indexed.Groups[1].Value : step;
                var matches = level.Where(g => g != null && g.name == name).OrderBy(g => !g.activeInHierarchy).ToList();
                found = matches.ElementAtOrDefault(indexed.Success ? int.Parse(indexed.Groups[2].Value) - 1 : 0);
                if (found == null)
                {
                    output.WriteLine("no object " + path);
                    return null;
                }
                level = ScreenStandIn.Children(found);
            }
            if (found.activeInHierarchy) return found;
            output.WriteLine("inactive " + path);
            return null;
        }
    }
}
