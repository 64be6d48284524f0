// Plain stand-in for the Unity engine's prefab assets: a prefab file is plain text, one line per object of
// the tree, root first: "Root/Child: ComponentType, ComponentType".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Prefab
    {
        internal static GameObject Parse(string[] lines)
        {
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            GameObject root = null;
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                    continue;
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                int slash = path.LastIndexOf('/');
                GameObject go = new GameObject(path.Substring(slash + 1), true);
                if (slash >= 0)
                    go.transform.SetParentKeepLocal(byPath[path.Substring(0, slash)].transform);
                else
                    root = go;
                byPath[path] = go;
                if (colon < 0)
                    continue;
                foreach (string typeName in line.Substring(colon + 1).Split(','))
                {
                    if (typeName.Trim().Length > 0)
                        go.AddComponent(FindType(typeName.Trim()));
                }
            }
            return root;
        }

        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                        return t;
                }
            }
            throw new InvalidOperationException("No component type " + name);
        }
    }
}
