/*
 * Thin wrappers over Unity's Debug log calls, with one variant that prefixes the frame count.
 */
using UnityEngine;

namespace JalveTia.Util {
    public static class Debugger {
        public static void LogAtFrame(string infor) {
            // Frame 120 with "spawn" prints as [120]spawn, with no space.
            Debug.Log("[" + Time.frameCount + "]" + infor);
        }

        public static void Log(string infor) {
            Debug.Log(infor);
        }

        public static void LogWarning(string infor) {
            Debug.LogWarning(infor);
        }

        public static void LogError(string infor) {
            Debug.LogError(infor);
        }
    }
}
