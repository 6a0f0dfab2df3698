/*
 * Pool list whose new units come from a GameObject cloned from the template, or from an empty one
 * when the template is not a GameObject. It forwards pool changes to an optional Pool_Comp.
 */
using UnityEngine;
using JalveTia.Comp;

namespace JalveTia.Pool {
    public class Pool_UnitList_Comp : Pool_UnitList<Pooled_BehaviorUnit> {
        protected Pool_Comp m_pool;
        public Pool_UnitList_Comp() {

        }

        public void setPool(Pool_Comp pool) {
            m_pool = pool;
        }

        protected override Pooled_BehaviorUnit createNewUnit<UT>() {
            GameObject obj = null;
            if (m_template != null && m_template is GameObject) {
                obj = GameObject.Instantiate(m_template as GameObject);
            } else {
                obj = new GameObject();
                obj.name = typeof(UT).Name;
            }
            // 名字 _+序号
            obj.name = obj.name + "_" + m_createdNum;
            UT recycle = obj.GetComponent<UT>();
            if (recycle == null) {
                recycle = obj.AddComponent<UT>();
            }
            recycle.DoInit(InitState.SecondInited);
            return recycle;
        }

        protected override void OnUnitChangePool(Pooled_BehaviorUnit unit) {
            // Without a prior setPool call, pool changes are ignored.
            if (m_pool != null) {
                m_pool.OnUnitChangePool(unit);
            }
        }
    }
}
