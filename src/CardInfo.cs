/*
 * Row type for the card table. Parse reads eight cells by position, and three of them hold
 * semicolon-separated lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CardInfo
{
    public int Index;
    ///<summary> 板的类型 </summary>
    [Header("板的类型")]
    public int PagodaType;
    /// <summary> 道路 </summary>
    [Header("道路")]
    public int Road;
    /// <summary> 每个板的旋转角度 </summary>
    [Header("每个板的旋转角度")]
    public int RotationAngle;
    /// <summary> 每关最后一个笼子的要打多少枪才消失 </summary>
    [Header("每关最后一个笼子的要打多少枪才消失")]
    public int Num;

    /// <summary> 每个台子上的板的数量 </summary>
    [Header("每个台子上的板的数量")]
    public List<int> PagodaNum = new List<int>();
    /// <summary> 每个台子上的障碍物ID </summary>
    [Header("每个台子上的障碍物ID")]
    public List<int> ObstacleId = new List<int>();
    /// <summary> 每个台子上的障碍物速度 </summary>
    [Header("每个台子上的障碍物速度")]
    public List<float> ObstacSpeed = new List<float>();

    /// <summary>
    /// The column order is Index, PagodaType, Road, RotationAngle, the PagodaNum list, the
    /// ObstacleId list, the ObstacSpeed list, then Num, which differs from the field order. Fewer
    /// than eight cells makes the indexing throw.
    /// </summary>
    public static CardInfo Parse(List<string> list)
    {
        CardInfo result = new CardInfo();

        int.TryParse(list[0], out result.Index);
        int.TryParse(list[1], out result.PagodaType);
        int.TryParse(list[2], out result.Road);
        int.TryParse(list[3], out result.RotationAngle);

        // ";"为配置中板子数量分割
        string[] PagodaNums = list[4].Split(';');
        for (int i = 0; i < PagodaNums.Length; i++)
        {
            int PagodaNum = 0;
            // Each piece that is not an integer, including an empty one, adds 0. So "2;;4" gives
            // [2, 0, 4], and an empty cell gives [0].
            int.TryParse(PagodaNums[i], out PagodaNum);
            result.PagodaNum.Add(PagodaNum);
        }
        //";"为配置中障碍物分割
        string[] ObstacleIds = list[5].Split(';');
        for (int i = 0; i < ObstacleIds.Length; i++)
        {
            int ObstacleId = 0;
            int.TryParse(ObstacleIds[i], out ObstacleId);
            result.ObstacleId.Add(ObstacleId);
        }
        //";"为配置中障碍物速度分割
        string[] ObstacSpeed = list[6].Split(';');
        for (int i = 0; i < ObstacSpeed.Length; i++)
        {
            float Speed = 0;
            // An unparsable speed adds 0, and parsing follows the current culture's number format.
            float.TryParse(ObstacSpeed[i], out Speed);
            result.ObstacSpeed.Add(Speed);
        }
        int.TryParse(list[7], out result.Num);
        return result;
    }
};
