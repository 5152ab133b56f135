// Part of the Unity engine stand-in: the typed commands, the user's input and the screen.
//   show [NAME]               the active objects as an indented tree, with what their components show
//   call Type.Method [args]   a public method of the first active component of that type (or of a service of that
//                             type that an active component's public property gives)
//   click NAME                fires an active, interactable Button's onClick
//   type NAME TEXT            types TEXT into an InputField and leaves it
//   toggle NAME [on|off]      sets (or flips) a Toggle
//   select NAME INDEX         chooses a Dropdown's option
//   web MESSAGE               hands a uniwebview:// message to the open web view, as its page would
//   wait SECONDS              lets the loop run before the next command
//   quit
// NAME is a GameObject name or the end of its path (A/B); NAME#N takes the N-th active match instead of the first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    static class Commands
    {
        internal static void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] parts = line.Split(new[] { ' ' }, 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "show":
                    Show(rest);
                    break;
                case "call":
                    Call(rest);
                    break;
                case "click":
                    Button button = Find<Button>(rest);
                    if (button == null) return;
                    if (button.IsInteractable()) button.onClick.Invoke();
                    else Player.Out.WriteLine("not interactable: " + rest);
                    break;
                case "type":
                    string[] typed = rest.Split(new[] { ' ' }, 2);
                    InputField field = Find<InputField>(typed[0]);
                    if (field != null && field.IsInteractable()) field.Type(typed.Length > 1 ? typed[1] : "");
                    else if (field != null) Player.Out.WriteLine("not interactable: " + typed[0]);
                    break;
                case "toggle":
                    string[] words = rest.Split(' ');
                    Toggle toggle = Find<Toggle>(words[0]);
                    if (toggle == null) return;
                    if (!toggle.IsInteractable()) Player.Out.WriteLine("not interactable: " + words[0]);
                    else toggle.isOn = words.Length > 1 ? words[1] == "on" : !toggle.isOn;
                    break;
                case "select":
                    string[] choice = rest.Split(' ');
                    Dropdown dropdown = Find<Dropdown>(choice[0]);
                    if (dropdown != null) dropdown.value = int.Parse(choice[1], CultureInfo.InvariantCulture);
                    break;
                case "web":
                    if (!global::UniWebView.HandMessage(rest)) Player.Out.WriteLine("no open web view");
                    break;
                case "wait":
                    Player.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Player.Quit();
                    break;
                default:
                    Player.Out.WriteLine("unknown command: " + verb);
                    break;
            }
        }

        /// <summary>The first active object named <paramref name="name"/> (or ending in that path) carrying a T; with #N
        /// at the end of the name, the Nth of them (the same prefab on two seats).</summary>
        static T Find<T>(string name) where T : Behaviour
        {
            T found = Matches(name, out int nth).Select(g => g.GetComponent<T>()).Where(c => c != null && c.enabled)
                .Skip(nth - 1).FirstOrDefault();
            if (found == null) Player.Out.WriteLine("no active " + typeof(T).Name + ": " + name);
            else Input.Press(found.transform.position);
            return found;
        }

        /// <summary>The active objects at the path of a NAME#N, and N (1 without it).</summary>
        static IEnumerable<GameObject> Matches(string name, out int nth)
        {
            int hash = name.LastIndexOf('#');
            nth = 1;
            string path = hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) ? name.Substring(0, hash) : name;
            nth = Math.Max(nth, 1);
            return GameObject.live.Where(g => g.activeInHierarchy && g.transform.PathEndsWith(path));
        }

        static void Show(string name)
        {
            if (name.Length > 0)
            {
                GameObject found = Matches(name, out int nth).Skip(nth - 1).FirstOrDefault();
                if (found == null) Player.Out.WriteLine("no active object: " + name);
                else Print(found, 0);
                return;
            }
            foreach (GameObject root in GameObject.live.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
                Print(root, 0);
        }

        static void Print(GameObject go, int depth)
        {
            string shown = string.Concat(go.components.Where(c => !(c is Behaviour b) || b.enabled).Select(c => c.Describe()).Where(d => d != null).Select(d => " " + d));
            Player.Out.WriteLine(new string(' ', 2 * depth) + go.name + shown);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1);
        }

        static void Call(string text)
        {
            string[] words = text.Split(new[] { ' ' }, 2);
            int dot = words[0].LastIndexOf('.');
            if (dot < 0)
            {
                Player.Out.WriteLine("call Type.Method [args]");
                return;
            }
            string typeName = words[0].Substring(0, dot), method = words[0].Substring(dot + 1);
            object target = GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => !c.destroyed && Named(c.GetType(), typeName)) ?? Service(typeName);
            if (target == null)
            {
                Player.Out.WriteLine("no active component: " + typeName);
                return;
            }
            string argText = words.Length > 1 ? words[1].Trim() : "";
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == method))
            {
                ParameterInfo[] ps = m.GetParameters();
                string[] args = argText.Length == 0 ? new string[0] : argText.Split(new[] { ' ' }, Math.Max(ps.Length, 1));
                if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) continue;
                object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                m.Invoke(target, values);
                return;
            }
            Player.Out.WriteLine("no method " + method + " taking those arguments on " + typeName);
        }

        /// <summary>A service of that type that an active component hands out through a public property.</summary>
        static object Service(string typeName)
        {
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed)
                .SelectMany(c => c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.GetIndexParameters().Length == 0 && Named(p.PropertyType, typeName)).Select(p => p.GetValue(c)))
                .FirstOrDefault(v => v != null);
        }

        static bool Named(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                if (t.Name == name || t.FullName == name) return true;
            return false;
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
