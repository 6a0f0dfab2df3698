/*
 * Base MonoBehaviour declaring empty virtual Awake, Start and Update, so subclasses can override
 * them and call base.
 */
using UnityEngine;
using UnityEngine.Events;

namespace JalveTia.Comp
{
    public abstract class AbstractBehavior : MonoBehaviour
    {
        protected AbstractBehavior() : base() { }
        protected virtual void Awake()
        {

        }
        protected virtual void Start()
        {

        }
        protected virtual void Update()
        {

        }
    }
}
