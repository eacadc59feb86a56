// Stand-in for rendering in the headless build: the host's `screen` prints the active hierarchy with each
// label's text and each sprite's name, and `click` finds an object by name or path.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class ScreenDump
    {
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject r in Engine.roots.ToList())
                if (r.activeInHierarchy) Describe(r, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
            {
                if (c.destroyed || (c is Behaviour b && !b.enabled)) continue;
                string text = c.ScreenText();
                if (!string.IsNullOrEmpty(text)) sb.Append("  ").Append(text);
            }
            sb.AppendLine();
            foreach (Transform t in go.transform.children.ToList())
                if (t.gameObject.activeSelf && !t.destroyed) Describe(t.gameObject, depth + 1, sb);
        }

        /// <summary>
        /// An active object by name, by a full path from its root, or by a path's last parts;
        /// NAME#N is the Nth active match, counted from 1.
        /// </summary>
        public static GameObject FindActive(string nameOrPath)
        {
            int hash = nameOrPath.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n))
                return Matches(nameOrPath.Substring(0, hash)).ElementAtOrDefault(n - 1);
            GameObject go = GameObject.Find(nameOrPath);
            if (go != null || !nameOrPath.Contains("/")) return go;
            return Matches(nameOrPath).FirstOrDefault();
        }

        static IEnumerable<GameObject> Matches(string nameOrPath)
        {
            string[] parts = nameOrPath.Split('/');
            foreach (GameObject g in Engine.AllSceneObjects())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) yield return t.gameObject;
            }
        }
    }
}
