/*
 * Creates a named GameObject under an optional parent with an identity local transform.
 */
using UnityEngine;

namespace JalveTia.Comp {
    public static class CompUtil {
        public static Transform Create(Transform _transform, string name) {
            GameObject _gameObject = new GameObject(name);
            Transform result = _gameObject.transform;
            if (_transform != null) {
                result.SetParent(_transform);
            }
            // SetParent keeps the world placement, so these resets are what put the child at
            // identity relative to its parent.
            result.localPosition = Vector3.zero;
            result.localScale = Vector3.one;
            result.localRotation = Quaternion.identity;
            _gameObject.name = name;

            return result;
        }
    }
}
