using JalveTia.Comp;
using JalveTia.Pool;
using UnityEngine;

/// <summary>
///对象池的类
/// </summary>
public class Pagoda : Pooled_BehaviorUnit
{
    #region 基类方法

    /// <summary>
    /// 初始
    /// </summary>
    protected override void OnInitFirst()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnInitSecond()
    {
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// 执行
    /// </summary>
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 回收
    /// </summary>
    public override void restore()
    {
        base.restore();
    }

    #endregion 基类方法

    #region 自定义方法

    /// <summary>
    /// 塔的膨胀效果
    /// </summary>
    private void SizeEffect()
    {
    }

    #endregion 自定义方法
}
