/*
 * Name-keyed registry holding one component per GameObject. Get creates the object on the first
 * request and reuses it afterwards, Destroy removes and destroys it immediately, and Clear
 * destroys every entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JalveTia.Comp {
    public static class Singletons {

        private static Dictionary<string, BaseBehavior> m_singletons = new Dictionary<string, BaseBehavior>();
        public static T Get<T>(string name) where T : BaseBehavior {
            BaseBehavior comp = null;
            m_singletons.TryGetValue(name, out comp);
            // Unity's null check is also true for a destroyed component, so a destroyed entry is
            // recreated here.
            if (comp == null) {
                GameObject go = new GameObject(name);
                comp = go.AddComponent<T>();
                m_singletons[name] = comp;
            }

            // If the stored component is not a T, this returns null.
            return comp as T;
        }

        public static void Destroy(string name) {
            BaseBehavior comp = null;
            m_singletons.TryGetValue(name, out comp);
            if (comp != null) {
                m_singletons.Remove(name);
                MonoBehaviour.DestroyImmediate(comp.gameObject);
            }
        }

        public static void Clear() {
            List<string> remove_list = new List<string>();
            // The keys are copied first because Destroy removes entries, which would break
            // enumeration of the live key collection.
            foreach (var comp in m_singletons.Keys) {
                remove_list.Add(comp);
            }
            foreach (var comp in remove_list) {
                Destroy(comp);
            }
        }
    }
}
