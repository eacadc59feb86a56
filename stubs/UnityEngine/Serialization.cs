// Stand-in for the Unity engine's serializer in the headless build: default values of serialized fields,
// field copies for Instantiate, blank placeholder prefabs, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Reflection-based serialization for the headless engine. SerializedFields picks the fields
    /// Unity would serialize: public or [SerializeField], not readonly, [NonSerialized] or
    /// delegate-typed, walking base types until an engine class with a namespace.
    /// InitSerializedFields fills null ones as Unity's loader would, and CloneValue and CopyFields
    /// deep-copy them for Instantiate, remapping engine object references through the given map.
    /// Placeholders builds blank prefab GameObjects from optional JSON descriptions. JsonUtility
    /// reads and writes the same field set as System.Text.Json nodes.
    /// </summary>
    internal static class SerializedData
    {
        /// <summary>The fields Unity serializes: the project's and NGUI's (a script package, here in the global namespace), not the engine's.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && (t.Assembly != typeof(Object).Assembly || t.Namespace == null); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null
                && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        /// <summary>As Unity's serializer: strings "", lists and arrays empty, [Serializable] classes new.</summary>
        internal static void InitSerializedFields(object obj, int depth = 0)
        {
            // Nested [Serializable] classes are filled only down to seven levels (depths 0 through
            // 6), which is shallower than Unity's own serialization depth limit of ten.
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object v = Activator.CreateInstance(t);
                    InitSerializedFields(v, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map, false));
        }

        internal static object CloneValue(object v, Dictionary<Object, Object> map, bool top)
        {
            if (v == null) return null;
            if (v is Object o && !top)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CloneValue(a.GetValue(i), map, false), i);
                return c;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(t);
                foreach (object e in list) c.Add(CloneValue(e, map, false));
                return c;
            }
            if (top || IsSerializableClass(t))
            {
                object c = Activator.CreateInstance(t, true);
                CopyFields(v, c, map);
                return c;
            }
            return v;
        }
    }

    /// <summary>Blank placeholders for prefabs and art this build doesn't have.</summary>
    internal static class Placeholders
    {
        static Dictionary<string, Type> scriptTypes;

        internal static Type ScriptNamed(string name)
        {
            if (scriptTypes == null)
            {
                scriptTypes = new Dictionary<string, Type>();
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in types)
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(Object).Assembly)
                            scriptTypes[t.Name] = t;
                }
            }
            Type found;
            return scriptTypes.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>
        /// A blank prefab named after its path, carrying the script of that name. A prefab file
        /// ({"children": ["a", "a/b"], "inactive": ["a/b"], "tags": {"a": "floor"},
        /// "components": {"a": {"Ball": {"goalSetting": "Configs/PlayerGoalSetting"}}}}) names the
        /// children it holds, which of them start inactive, their tags, and the components that
        /// carry set fields ("" is the prefab itself), as the editor would set them (a delegate's
        /// script is put on its object before the delegate names it); "clicks": {"a/Close":
        /// "OnClickClose"} wires a child's button to a method of the scripts above it.
        /// </summary>
        internal static GameObject MakeAsset(string name, JsonObject prefab)
        {
            GameObject go = new GameObject(name, true, true);
            if (prefab != null)
            {
                foreach (JsonNode path in prefab["children"] as JsonArray ?? new JsonArray()) go.transform.Find(path.ToString());
                foreach (JsonNode path in prefab["inactive"] as JsonArray ?? new JsonArray()) go.transform.Find(path.ToString()).gameObject.activeSelfFlag = false;
                foreach (KeyValuePair<string, JsonNode> tag in prefab["tags"] as JsonObject ?? new JsonObject()) go.transform.Find(tag.Key).gameObject.tag = tag.Value.ToString();
            }
            foreach (KeyValuePair<string, JsonNode> part in prefab?["components"] as JsonObject ?? new JsonObject())
            {
                GameObject holder = At(go, part.Key);
                foreach (KeyValuePair<string, JsonNode> component in (JsonObject)part.Value)
                {
                    Type type = ScriptNamed(component.Key) ?? typeof(Object).Assembly.GetTypes().First(t => t.Name == component.Key && typeof(Component).IsAssignableFrom(t));
                    Action<Component> setFields = c =>
                    {
                        foreach (KeyValuePair<string, JsonNode> field in (JsonObject)component.Value)
                        {
                            FieldInfo f = SerializedData.SerializedFields(type).FirstOrDefault(x => x.Name == field.Key);
                            if (f != null) f.SetValue(c, PrefabValue(go, field.Value, f.FieldType));
                        }
                    };
                    Component existing = holder.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
                    if (existing != null) setFields(existing); else holder.AddComponent(type, setFields);
                }
            }
            foreach (KeyValuePair<string, JsonNode> click in prefab?["clicks"] as JsonObject ?? new JsonObject())
                go.transform.Find(click.Key).GetComponent<UI.Button>().persistentCalls.Add(click.Value.ToString());
            Type script = ScriptNamed(name);
            if (script != null && go.GetComponents<Component>().All(c => c.GetType() != script)) go.AddComponent(script);
            return go;
        }

        static GameObject At(GameObject root, string path) { return path.Length == 0 ? root : root.transform.Find(path).gameObject; }

        /// <summary>
        /// A field value of a prefab file, as JsonUtility reads it, but for a GameObject or Component
        /// "./a/b" is an object of this prefab ("." the prefab itself), also in a list, and an
        /// EventDelegate is a method of a script of the prefab ({"target": "./a", "method": "OnBack",
        /// "parameters": ["./b"]}).
        /// </summary>
        static object PrefabValue(GameObject root, JsonNode v, Type t)
        {
            if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && v.ToString().StartsWith("."))
            {
                GameObject o = At(root, v.ToString().TrimStart('.').TrimStart('/'));
                return t == typeof(GameObject) ? o : o.GetComponent(t);
            }
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e != null && (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) || e == typeof(EventDelegate)))
            {
                JsonArray a = (JsonArray)v;
                IList r = t.IsArray ? (IList)Array.CreateInstance(e, a.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < a.Count; i++)
                {
                    object item = PrefabValue(root, a[i], e);
                    if (t.IsArray) r[i] = item; else r.Add(item);
                }
                return r;
            }
            if (t == typeof(EventDelegate))
            {
                string method = v["method"].ToString();
                MonoBehaviour target = At(root, v["target"].ToString().TrimStart('.').TrimStart('/')).GetComponents<MonoBehaviour>().First(m => Engine.FindMethod(m.GetType(), method) != null);
                EventDelegate d = new EventDelegate(target, method);
                JsonArray args = v["parameters"] as JsonArray;
                if (args != null)
                {
                    ParameterInfo[] types = Engine.FindMethod(target.GetType(), method).GetParameters();
                    d.mParameters = args.Select((p, i) => new EventDelegate.Parameter(PrefabValue(root, p, types[i].ParameterType))).ToArray();
                }
                return d;
            }
            return JsonUtility.Read(v, t);
        }

        /// <summary>A prefab description file, which an untyped Resources.Load gives as the prefab.</summary>
        internal static bool IsPrefabFile(string file)
        {
            if (!file.EndsWith(".json")) return false;
            JsonObject json = JsonNode.Parse(System.IO.File.ReadAllText(file)) as JsonObject;
            return json != null && new[] { "children", "inactive", "tags", "components", "clicks" }.Any(json.ContainsKey);
        }

        internal static GameObject MakeChild(GameObject parent, string name)
        {
            GameObject go = new GameObject(name, parent.isAsset, true);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static int Depth(GameObject go) { int d = 0; for (Transform t = go.transform.parent; t != null; t = t.parent) d++; return d; }

        /// <summary>
        /// A placeholder's null Component and GameObject fields get a child named after the field; a
        /// field hidden from the inspector, which the editor cannot set, stays null.
        /// </summary>
        internal static void FillFields(Component c)
        {
            GameObject go = c.gameObject;
            if (Depth(go) > 8) return;
            foreach (FieldInfo f in SerializedData.SerializedFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) continue;
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                if (t.IsAbstract || f.IsDefined(typeof(HideInInspector), false)) continue;
                if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly)
                {
                    Component same = go.transform.root.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(t.IsInstanceOfType);
                    if (same != null) { f.SetValue(c, same); continue; }
                }
                Transform existing = go.transform.children.FirstOrDefault(x => x.gameObject.name == f.Name && !x.destroyed);
                GameObject child = existing != null ? existing.gameObject : MakeChild(go, f.Name);
                f.SetValue(c, t == typeof(GameObject) ? (object)child : child.GetComponent(t));
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            // Unity's FromJson rejects MonoBehaviour and ScriptableObject types. Here any type
            // with a parameterless constructor, public or not, is simply created, engine objects
            // included.
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object obj)
        {
            if (!(obj is Object)) SerializedData.InitSerializedFields(obj);
            Fill(obj, JsonNode.Parse(json) as JsonObject);
        }
        internal static void Fill(object obj, JsonObject node)
        {
            if (node == null) return;
            Type type = obj.GetType();
            // The engine's own values (colours, vectors) are read by their public fields.
            IEnumerable<FieldInfo> fields = type.IsValueType && type.Assembly == typeof(Object).Assembly
                ? type.GetFields(BindingFlags.Instance | BindingFlags.Public) : SerializedData.SerializedFields(type);
            foreach (FieldInfo f in fields)
            {
                JsonNode v;
                if (node.TryGetPropertyValue(f.Name, out v)) f.SetValue(obj, Read(v, f.FieldType));
            }
        }
        internal static object Read(JsonNode v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ToString();
            if (t == typeof(int)) return (int)v.GetValue<double>();
            if (t == typeof(long)) return (long)v.GetValue<double>();
            if (t == typeof(float)) return (float)v.GetValue<double>();
            if (t == typeof(double)) return v.GetValue<double>();
            if (t == typeof(bool)) return v.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (int)v.GetValue<double>());
            if (t.IsArray)
            {
                JsonArray a = (JsonArray)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) r.SetValue(Read(a[i], t.GetElementType()), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (JsonNode e in (JsonArray)v) r.Add(Read(e, t.GetGenericArguments()[0]));
                return r;
            }
            // Unity's JsonUtility does not resolve engine object references from JSON. Here a
            // string value is taken as a Resources path and loaded, and any other JSON shape gives
            // null.
            if (typeof(Object).IsAssignableFrom(t)) return v is JsonValue ? Resources.Load(v.ToString(), t) : null;
            object o = Activator.CreateInstance(t, true);
            if (!t.IsValueType) SerializedData.InitSerializedFields(o);
            Fill(o, v as JsonObject);
            return o;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool pretty)
        {
            return Write(obj).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = pretty });
        }
        static JsonNode Write(object v)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is string s) return JsonValue.Create(s);
            if (v is bool b) return JsonValue.Create(b);
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
            if (t.IsPrimitive) return JsonValue.Create(Convert.ToDouble(v));
            if (v is IList list)
            {
                JsonArray a = new JsonArray();
                foreach (object e in list) a.Add(Write(e));
                return a;
            }
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in SerializedData.SerializedFields(t))
                if (!typeof(Object).IsAssignableFrom(f.FieldType)) o[f.Name] = Write(f.GetValue(v));
            return o;
        }
    }
}
