using JalveTia.Comp;
using JalveTia.Pool;
using UnityEngine;

/// <summary>
/// 子弹管理
/// </summary>
public class BulletAdmin : BaseBehavior
{
    #region 变量

    public static BulletAdmin _instance;

    [Header("子弹的预制")]
    public GameObject bulletPrefab;

    [Tooltip("组件对象池")]
    private Pool_Comp bulletPool;

    [Header("是否发射子弹")]
    public bool shooting;

    [Header("发射的子弹数量")]
    public int bulletNum;

    #endregion 变量

    #region 基类方法

    protected override void OnInitFirst()
    {
        _instance = this;
        GetPool();
    }

    protected override void OnInitSecond()
    {
    }

    protected override void OnUpdate()
    {
        // Firing pauses while the player moves, after death, or while the main or shop dialog is
        // showing.
        if (shooting && !Player._instance.moveBool1 && !Player._instance.moveBool2 && !UserData._instance.die
           && !UI._instance.DlgList[(int)DlgId.MainDlg].activeInHierarchy && !UI._instance.DlgList[(int)DlgId.ShopDlg].activeInHierarchy)
        {
            time1++;
            // Firing is counted in frames, not seconds, so the fire rate changes with frame rate.
            if (time1%6==0)
            {
                time1 = 0;
                BulletCreate();
            }
        }

        // This runs every frame, so shooting is cleared as soon as the count reaches zero, even if
        // something else turned it on.
        if (bulletNum<=0)
        {
            shooting = false;
        }
    }
    int time1;

    private void OnEnable()
    {
        InitInfo();
    }

    #endregion 基类方法

    #region 自定义方法

    /// <summary>
    /// 初始化信息
    /// </summary>
    public void InitInfo()
    {
    }

    #endregion 自定义方法

    /// <summary>
    /// 显示创建子弹的配置
    /// </summary>
    private void GetPool()
    {
        // Singletons.Get is keyed by this name, so calling GetPool() again in BulletCreate gets the
        // same pool.
        string path = "Pool_Bullet";
        bulletPool = Singletons.Get<Pool_Comp>(path);
        bulletPool.getList<Bullet>().setTemplate(bulletPrefab);
        bulletPool.transform.parent = transform;
        bulletPool.transform.localPosition = new Vector3(0, 0, 0);
        bulletPool.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// 子弹的具体创建
    /// </summary>
    public void BulletCreate()
    {
        bulletNum -= 1;
        GetPool();
        Bullet bullet = bulletPool.takeUnit<Bullet>();
        bullet.transform.localPosition = new Vector3(0, 0, 0);
        bullet.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
