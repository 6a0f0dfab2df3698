/*
 * Base UI behaviour whose Awake and OnEnable do nothing until overridden.
 */
using UnityEngine;

namespace JalveTia.UI
{
    public class UIBaseComp : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }
    }
}
