/*
 * An obstacle ring that, after being enabled, rises to its local origin. Finishing the rise turns
 * shooting on in BulletAdmin and sets obstacleUpOver. It then spins at the speed configured for
 * the current level and tower. When downBool is set, for example by Bullet.Down, it sinks to local
 * y -0.6 and destroys itself.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    //自动旋转效果
    #region 变量

    [Header("旋转的物体")]
    public Transform moveHuan;

    [Header("是否下降")]
    public bool downBool;

    [Header("转动速度，负数是反方向")]
    public float rotateSpeed = 0.2f;

    [Header("是否上升")]
    public bool upBool = true;

    [Header("上升下降的速度")]
    private float speed = 1f;

    private Vector3 upV3 = new Vector3(0, 0, 0);
    private Vector3 downV3 = new Vector3(0f, -0.6f, 0);
    private float distanceUp = 4;
    private float distanceDown = 4;

    #endregion 变量

    #region 方法

    /// <summary>
    /// 数据更新刷新
    /// </summary>
    private void OnEnable()
    {
        // Flags are reset on every enable, so each obstacle starts by rising.
        distanceUp = 4;
        distanceDown = 4;
        upBool = true;
        downBool = false;

        var cardConfig = ConfigList.Instance.cardConfig;
        // The rotation speed comes from the level the tower was built from, indexed by the current
        // tower, so it depends on PagodaParent.InitInfo having set cardIndex and nowPagodaNum first.
        rotateSpeed = cardConfig.GetInfo(PagodaParent._instance.cardIndex).ObstacSpeed[PagodaParent._instance.nowPagodaNum];
    }

    private void Update()
    {
        //如果障碍物上升下降完毕，重新转动
        if (UserData._instance != null && moveHuan != null && !UserData._instance.die && !upBool && !downBool)
        {
            // The rotation is per frame, not time-scaled; a negative rotateSpeed turns it the
            // other way.
            moveHuan.Rotate(Vector3.up * rotateSpeed);
        }
        if (upBool)
        {
            moveUp();
        }
        if (downBool)
        {
            moveDown();
        }
    }

    /// <summary>
    /// 上升的方法
    /// </summary>
    private void moveUp()
    {
        // MoveTowards at 1 unit per second returns the target exactly once within one step, so the
        // distance reaches exactly 0.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, upV3, speed * Time.deltaTime);
        distanceUp = (transform.localPosition - upV3).magnitude;
        if (distanceUp <= 0)
        {
            upBool = false;
            distanceUp = 4;
            BulletAdmin._instance.shooting = true;
            UserData._instance.obstacleUpOver = true;
        }
    }

    /// <summary>
    /// 下降的方法
    /// </summary>
    private void moveDown()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, downV3, speed * Time.deltaTime);
        // distanceUp is reused to measure the descent.
        distanceUp = (transform.localPosition - downV3).magnitude;
        if (distanceUp <= 0)
        {
            downBool = false;
            distanceDown = 4;
            // The obstacle is destroyed, not pooled, once it reaches the low point.
            Destroy(gameObject);
        }
    }

    #endregion 方法
}
