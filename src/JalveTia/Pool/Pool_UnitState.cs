/*
 * Records which pool a unit is in, as a Pool_Type.
 */
using UnityEngine;

namespace JalveTia.Pool
{
    public class Pool_UnitState
    {
        public Pool_UnitState()
        {
        }

        public Pool_Type InPool { get; set; }
    }
}
