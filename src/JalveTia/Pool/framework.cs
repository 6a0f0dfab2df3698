/*
 * Declares pool-related enums, the interface that pooled units implement, and an
 * initialization-stage enum.
 */
using UnityEngine;
namespace JalveTia.Pool {
    public enum Pool_Type { Idle, Work }
    public interface Pool_Unit {
        Pool_UnitState state();
        void setParentList(object parentList);
        void restore();
    }
}
namespace JalveTia.Comp {
    public enum InitState { NothingInited = 0, FirstInited = 1, SecondInited = 2 }
}
