using System.Collections.Generic;

namespace JalveTia.Pool
{
    /// <summary>
    /// Units of one type: takeUnit hands out an idle unit or a new one, restoreUnit takes it back for reuse.
    /// </summary>
    public abstract class Pool_UnitList<T> where T : class, Pool_Unit
    {
        protected object m_template;
        protected int m_createdNum;
        private List<T> m_idleList = new List<T>();

        public void setTemplate(object template)
        {
            m_template = template;
        }

        public UT takeUnit<UT>() where UT : class, T
        {
            T unit;
            if (m_idleList.Count > 0)
            {
                unit = m_idleList[m_idleList.Count - 1];
                m_idleList.RemoveAt(m_idleList.Count - 1);
            }
            else
            {
                unit = createNewUnit<UT>();
                m_createdNum++;
                unit.setParentList(this);
            }
            unit.state().InPool = Pool_Type.Work;
            OnUnitChangePool(unit);
            return unit as UT;
        }

        public void restoreUnit(T unit)
        {
            // A unit already back in the pool is not added twice.
            if (unit.state().InPool != Pool_Type.Work)
            {
                return;
            }
            unit.state().InPool = Pool_Type.Idle;
            m_idleList.Add(unit);
            OnUnitChangePool(unit);
        }

        protected abstract T createNewUnit<UT>() where UT : class, T;

        protected abstract void OnUnitChangePool(T unit);
    }
}
