/*
 * Base for pooled components. Each keeps its own state and the list it came from, and restore
 * hands it back to that list.
 */
using UnityEngine;
using JalveTia.Comp;

namespace JalveTia.Pool
{
    public abstract class Pooled_BehaviorUnit : BaseBehavior, Pool_Unit
    {
        private Pool_UnitList<Pooled_BehaviorUnit> m_parentList;
        protected Pool_UnitState m_unitState = new Pool_UnitState();
        protected Pooled_BehaviorUnit() : base()
        {
        }

        public virtual Pool_UnitState state()
        {
            return m_unitState;
        }

        public virtual void setParentList(object parentList)
        {
            // A list of any other type becomes null here, and restore then does nothing.
            m_parentList = parentList as Pool_UnitList<Pooled_BehaviorUnit>;
        }

        public virtual void restore()
        {
            if (m_parentList != null)
            {
                m_parentList.restoreUnit(this);
            }
        }
    }
}
