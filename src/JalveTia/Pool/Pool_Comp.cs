/*
 * Keeps one Pool_UnitList_Comp per unit type, made on first request and told its pool, and moves
 * units in and out of play. When a list reports a change, a working unit is reparented under this
 * object and activated, while any other state only deactivates it.
 */
using System;
using System.Collections.Generic;
using JalveTia.Comp;

namespace JalveTia.Pool
{
    /// <summary>
    /// One unit list per unit type. A taken unit is active under this transform; a restored one is inactive,
    /// kept for reuse.
    /// </summary>
    public class Pool_Comp : BaseBehavior
    {
        private Dictionary<Type, Pool_UnitList_Comp> m_lists = new Dictionary<Type, Pool_UnitList_Comp>();

        protected override void OnInitFirst()
        {
        }

        protected override void OnInitSecond()
        {
        }

        protected override void OnUpdate()
        {
        }

        public Pool_UnitList_Comp getList<T>() where T : Pooled_BehaviorUnit
        {
            Pool_UnitList_Comp list;
            // Types are keys as given, so a subclass gets its own list.
            if (!m_lists.TryGetValue(typeof(T), out list))
            {
                list = new Pool_UnitList_Comp();
                list.setPool(this);
                m_lists.Add(typeof(T), list);
            }
            return list;
        }

        public T takeUnit<T>() where T : Pooled_BehaviorUnit
        {
            return getList<T>().takeUnit<T>();
        }

        public void OnUnitChangePool(Pooled_BehaviorUnit unit)
        {
            if (unit.state().InPool == Pool_Type.Work)
            {
                // With false, the unit keeps its local position, rotation and scale.
                unit.transform.SetParent(transform, false);
                unit.gameObject.SetActive(true);
            }
            else
            {
                unit.gameObject.SetActive(false);
            }
        }
    }
}
