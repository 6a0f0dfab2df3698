/*
 * Row type for the Tanke table, parsed by position from four cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TankeInfo
{
    public int Index;

    /// <summary> 名字 </summary>
    [Header("名字")]
    public string Name;

    /// <summary> 价格 </summary>
    [Header("价格")]
    public List<int> Price = new List<int>();

    /// <summary> 是否已经拥有 </summary>
    [Header("是否已经拥有")]
    public int Have;

    public static TankeInfo Parse(List<string> list)
    {
        TankeInfo result = new TankeInfo();

        int.TryParse(list[0], out result.Index);

        // Name is taken as is, without trimming or parsing.
        result.Name = list[1];

        // ";"为配置中价格分割
        string[] PriceNums = list[2].Split(';');
        // The price cell is split on semicolons, so "100;abc;300" gives [100, 0, 300] and an empty
        // cell gives [0].
        for (int i = 0; i < PriceNums.Length; i++)
        {
            int PriceNum = 0;
            int.TryParse(PriceNums[i], out PriceNum);
            result.Price.Add(PriceNum);
        }

        int.TryParse(list[3], out result.Have);

        return result;
    }
}
