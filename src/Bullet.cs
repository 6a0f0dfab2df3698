/*
 * A pooled bullet that flies forward along its local z axis each frame until local z reaches 23.
 * After hitting an obstacle it instead flies back along a random rebound direction while its speed
 * decays, and it goes back to the pool in both cases. On trigger contact it reacts by the other
 * collider's layer: tower blocks add score and pop the lowest block through PagodaParent, and
 * diamond or box items play the Item cage animation and finish in DiamondsBank or BoxBack.
 * Obstacles mark the run as lost and give one shot back to BulletAdmin.
 */
using JalveTia.Comp;
using JalveTia.Pool;
using LitJson;
using UnityEngine;

public class Bullet : Pooled_BehaviorUnit
{
    #region 变量

    /// <summary>
    /// When true, OnUpdate swaps forward flight for the decaying rebound; an obstacle hit sets it
    /// and OnEnable clears it.
    /// </summary>
    [Header("是否碰到障碍物反弹")] public bool rebound;

    /// <summary>
    /// Holds the item collider that was hit, so DiamondsBank and BoxBack can hide it once the item
    /// animation ends.
    /// </summary>
    private Collider _other;

    [Header("子弹向前运动的速度")] public int bulletSpeed = 10;

    /// <summary>
    /// Starts at 30 and loses 0.3 per frame while rebounding; at 20 or below the bullet is
    /// recycled, which takes 34 frames (30 - 34 × 0.3 = 19.8).
    /// </summary>
    [Header("反弹的速度")] private float reboundSpeed = 30f;

    /// <summary>
    /// Defaults to straight back along -z and is overwritten with random x and y drift on each
    /// obstacle hit.
    /// </summary>
    [Header("反弹的角度")] private Vector3 reboundAngle = new Vector3(0, 0, -1);

    [Header("声音")]
    public AudioSource shootingAud;

    private Vector3 v3_y = new Vector3(0f, 0.4f, 0f);

    private Vector3 v3_x = new Vector3(0.4f, 0f, 0f);

    #endregion 变量

    #region 基类的方法

    /// <summary>
    /// 初始交互
    /// </summary>
    protected override void OnInitFirst()
    {
        // Resets the rebound direction to straight back for the first initialisation.
        reboundAngle = new Vector3(0f, 0f, -1f);
    }

    /// <summary>
    /// 更新交互
    /// </summary>
    protected override void OnInitSecond()
    {
    }

    /// <summary>
    /// 执行交互
    /// </summary>
    protected override void OnUpdate()
    {
        if (!rebound)
        {
            // x and y are forced to zero each frame, so only local z advances and the bullet stays
            // on its pool parent's axis.
            transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
            // Local-space step of bulletSpeed units per second; at 10 units/s and 60 fps that is
            // about 0.17 per frame.
            transform.Translate(Vector3.forward * bulletSpeed * Time.deltaTime);
            // Past local z 23 a bullet that hit nothing is recycled.
            if (transform.localPosition.z >= 23)
            {
                restore();
            }
        }
        else
        {
            // The decay is per frame, not scaled by Time.deltaTime, so the rebound lasts a fixed
            // 34 frames.
            reboundSpeed -= 0.3f;
            transform.Translate(reboundAngle * reboundSpeed * Time.deltaTime);
            if (reboundSpeed <= 20)
            {
                restore();
            }
        }
    }

    /// <summary>
    /// Pooled bullets are re-enabled on reuse, so the rebound flag and speed are reset here, and
    /// the shot sound plays only when soundBool is false.
    /// </summary>
    private void OnEnable()
    {
        if (!UserData._instance.soundBool)
        {
            shootingAud.Play();
        }
        rebound = false;
        reboundSpeed = 30;
    }

    /// <summary>
    /// 回收
    /// </summary>
    public override void restore()
    {
        base.restore();
    }

    #endregion 基类的方法

    #region 碰撞

    /// <summary>
    /// Each layer is tested with its own if, using the layer numbers in Layer.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // The device vibrates only when vibrateBool is false.
        if (!UserData._instance.vibrateBool)
        {
            ShowAdTool._instance.Vibrate();
        }
        if (other.gameObject.layer == Layer.Pagoda)
        {
            Down();
            // The score gain is nowCard + 1; for example, nowCard 2 adds 3.
            UserData._instance.nowScore += UserData._instance.nowCard + 1;
            PagodaParent._instance.restoreObj();
            restore();
        }

        //宝石
        if (other.gameObject.layer == Layer.Diamonds)
        {
            Down();
            _other = other;
            // The int overload of Random.Range excludes its upper bound, so rand is 0..99 and rand
            // <= 9 gives a 10% chance of the extra diamond burst.
            int rand = Random.Range(0, 100);
            if (rand <= 9)
            {
                other.transform.parent.gameObject.GetComponent<Item>().PlayDiamonds();
            }
            // The bullet is not recycled here; DiamondsBank recycles it once both item animations
            // finish.
            other.transform.parent.gameObject.GetComponent<Item>().PlayAnim(DiamondsBank);
        }
        //遇到了宝箱
        if (other.gameObject.layer == Layer.Box)
        {
            Down();
            _other = other;
            // The box opens only on the last shot (bulletNum is 0 after BulletCreate's decrement),
            // and only if its cage animation is not already running; any other shot is recycled.
            if (BulletAdmin._instance.bulletNum == 0)
            {
                if(!other.transform.parent.gameObject.GetComponent<Item>().longziAnin.isPlaying)
                {
                    other.transform.parent.gameObject.GetComponent<Item>().PlayDiamonds();
                    other.transform.parent.gameObject.GetComponent<Item>().PlayAnim(BoxBack);
                }
            }
            else
            {
               restore();
            }
        }
        //遇到了障碍物
        if (other.gameObject.layer == Layer.Obstacle)
        {
            // des is set to "1" here and back to "0" in BoxBack.
            UserData._instance.des = "1";
            AudioManager.Instance.PlayAudioEffect("Obstacle");
            UserData._instance.die = true;
            // vx lies between -0.2 and 0.2 and vy between 0.1 and 0.4, so the bullet flies back
            // with a small sideways drift and always upward.
            float vx = Random.Range(-0.2f, 0.2f);
            float vy = Random.Range(0.1f, 0.4f);
            reboundAngle = new Vector3(vx, vy, -1);
            rebound = true;

            if (!UserData._instance.showResultDlg)
            {
                UserData._instance.showResultDlg = true;
            }
            // Adds one back to bulletNum, so this bullet's shot is not counted as spent.
            BulletAdmin._instance.bulletNum += 1;

        }
    }

    #endregion 碰撞

    #region 获取道具的方法

    /// <summary>
    /// 获取到宝石
    /// </summary>
    private void DiamondsBank()
    {
        // With no remembered item, this only lets the player start moving.
        if (_other != null)
        {
            UserData._instance.nowScore += UserData._instance.nowCard + 1;
            // Stops firing, hides the item, and lets the running dialog move the cat and the
            // player if that dialog exists.
            BulletAdmin._instance.shooting = false;
            _other.gameObject.SetActive(false);
            if (RunIngDlg._instance != null)
            {
                RunIngDlg._instance.moveCatBool = true;
                RunIngDlg._instance.playerMove = true;
            }
        }
        else
        {
            Player._instance.moveBool1 = true;
        }
        // Recycles the bullet whichever branch ran.
        restore();
    }

    /// <summary>
    /// 宝箱的动画
    /// </summary>
    private void BoxBack()
    {
        if (_other != null)
        {
            // Same reward as a diamond, then clears des, refreshes the user data and tells the
            // running dialog to show the result.
            UserData._instance.nowScore += UserData._instance.nowCard + 1;
            UserData._instance.des = "0";
            UserData._instance.Refresh();
            BulletAdmin._instance.shooting = false;
            _other.gameObject.SetActive(false);
            if (RunIngDlg._instance != null)
            {
                RunIngDlg._instance.moveCatBool = true;
                RunIngDlg._instance.playerMove = true;
                RunIngDlg._instance.resultDlg = true;
            }
        }
        else
        {

        }
        restore();
    }

    /// <summary>
    /// 下降
    /// </summary>
    private void Down()
    {
        // 判断是否到达最终，如果到达了最终直接下降，
        if (PagodaParent._instance.objList.Count == 1)
        {
            // Needs at least one road with at least one obstacle; setting downBool makes
            // Obstacle.Update sink and destroy that obstacle.
            RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList[0].GetComponent<Obstacle>().downBool = true;
        }
    }

    #endregion 获取道具的方法
}
