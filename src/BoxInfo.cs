/*
 * Row type for the box table, filled by position from one string row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoxInfo
{
    public int Index;
    /// <summary> 猫的数量 </summary>
    [Header("猫的数量")]
    public int CatNum;
    /// <summary> 送的钻石的数量 </summary>
    [Header("送的钻石的数量")]
    public int Diamonds;
    /// <summary> 送是角色ID </summary>
    [Header("送是角色ID")]
    public int PlayerID;

    public static BoxInfo Parse(List<string> list)
    {
        BoxInfo result = new BoxInfo();

        // Parse needs at least four cells or the indexing throws. A cell that is not an integer
        // leaves its field at 0, so ["3","5","x","2"] gives Index 3, CatNum 5, Diamonds 0 and
        // PlayerID 2.
        int.TryParse(list[0], out result.Index);
        int.TryParse(list[1], out result.CatNum);
        int.TryParse(list[2], out result.Diamonds);
        int.TryParse(list[3], out result.PlayerID);

        return result;
    }
}
