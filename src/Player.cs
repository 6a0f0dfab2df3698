/*
 * Drives the player tank along _routePoint and _rotationPoint in phases. moveBool1 drives straight
 * to route point 1; on arrival rotateBool turns it in place toward rotation 1, which then sets
 * moveBool2. moveBool2 drives to the next point while turning, and its arrival calls
 * PagodaParent.NextPagoda. The track texture scrolls while the tank moves or turns, and the body
 * shakes while BulletAdmin is shooting.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

// 记录玩家角色
public class Player : MonoBehaviour
{
    #region 变量

    public static Player _instance;

    [Header("跑台")]
    public GameObject playerCube;

    [Header("跑台动画")]
    public Animation playerCubeAnim;

    [Header("路径的点坐标")]
    public List<Vector3> _routePoint;

    [Header("路径角度")]
    public List<Quaternion> _rotationPoint;

    [Header("角色移动的速度")]
    public int playerSpeed = 10;

    [Header("是否可以移动1")]
    public bool moveBool1;

    [Header("是否可以移动2")]
    public bool moveBool2;

    [Header("是否旋转")]
    public bool rotateBool;

    [Header("坦克的履带材质列表")]
    public List<Material> tankeMaterialList;

    [Header("坦克的履带材质")]
    private Material tankeMaterial;

    [Header("坦克履带转动的速度")]
    public float tankeSpeedRotate = 0.4f;

    /// <summary>
    /// Starts at 3 and is reset to 3 on arrival; it is only compared with 0.
    /// </summary>
    private float distance = 3;

    private float offset;

    public bool vibrateBool;
    private int time1;
    private int time2;

    [Header("坦克的动画")]
    public Animation tankeAmin;

    [Header("猫的动画")]
    public Animation maoAmin;

    [Header("显示对应的坦克")]
    public List<GameObject> showTanKe;

    #endregion 变量

    #region 基类方法

    private void Awake()
    {
        // The instance is set in Awake, so other components can reach it from their own Start or
        // update code.
        _instance = this;
    }

    private void OnEnable()
    {
        Recover();
        RefreshShowTanke();
    }

    private void Start()
    {
    }

    //初始化
    public void Recover()
    {
        // Fixed starting position and facing, reapplied on every enable.
        transform.position = new Vector3(0, 0, -9.78f);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    private void Update()
    {
        // Picked every frame from nowPlayerID, which must index tankeMaterialList.
        tankeMaterial = tankeMaterialList[UserData._instance.nowPlayerID];
        if (moveBool1)
        {
            onMove1();
        }
        // moveBool1 takes precedence when both move flags are set.
        if (!moveBool1 && moveBool2)
        {
            onMove2();
        }
        //攻击的同时晃动
        if (BulletAdmin._instance.shooting)
        {
            PlayShake();
        }
        else
        {
            StopShake();
        }
        if (rotateBool)
        {
            Rotate();
        }
    }

    #endregion 基类方法

    #region 自定义方法

    /// <summary>
    /// 移动1
    /// </summary>
    public void onMove1()
    {
        if (_routePoint.Count > 1)
        {
            // The offset is based on Time.time, so the track keeps scrolling; at 10 s with speed
            // 0.4 the offset is -4.
            offset = -Time.time * tankeSpeedRotate;
            tankeMaterial.mainTextureOffset = new Vector2(offset, 0);
            // Needs at least two route points; index 1 is the current target.
            transform.position = Vector3.MoveTowards(transform.position, _routePoint[1], playerSpeed * Time.deltaTime);
            distance = (transform.position - _routePoint[1]).magnitude;
            if (distance <= 0)
            {
                moveBool1 = false;
                distance = 3;
                // Dropping route point 0 and rotation 1 shifts the next target into index 1 of
                // each list.
                _routePoint.Remove(_routePoint[0]);
                _rotationPoint.Remove(_rotationPoint[1]);
                rotateBool = true;
            }
        }
    }

    /// <summary>
    /// 移动2
    /// </summary>
    public void onMove2()
    {
        if (_routePoint.Count > 1)
        {
            offset = -Time.time * tankeSpeedRotate;
            tankeMaterial.mainTextureOffset = new Vector2(offset, 0);
            transform.position = Vector3.MoveTowards(transform.position, _routePoint[1], playerSpeed * Time.deltaTime);
            // The turn blends 20% per frame, so its speed depends on frame rate.
            transform.rotation = Quaternion.Slerp(transform.rotation, _rotationPoint[1], 0.2f);
            distance = (transform.position - _routePoint[1]).magnitude;
            if (distance <= 0)
            {
                moveBool2 = false;
                distance = 3;
                _routePoint.Remove(_routePoint[0]);
                _rotationPoint.Remove(_rotationPoint[1]);
                // Arriving here starts building the next tower.
                PagodaParent._instance.NextPagoda();
            }
        }
    }

    /// <summary>
    /// 播放震动
    /// </summary>
    public void PlayShake()
    {
        // The shake never starts after death.
        if (!playerCubeAnim.IsPlaying("Shake") && !UserData._instance.die)
        {
            playerCubeAnim.Play("Shake");
        }
    }

    /// <summary>
    /// 停止震动
    /// </summary>
    public void StopShake()
    {
        playerCubeAnim.Stop("Shake");
        // Puts the body back at its rest height after the shake stops.
        playerCubeAnim.transform.localPosition = new Vector3(0, 0.192f, 0);
    }

    /// <summary>
    ///在不移动的情况下，调整角度
    /// </summary>
    public void Rotate()
    {
        // Unity's Quaternion inequality tolerates tiny differences, so the repeated 10% slerp
        // eventually counts as equal and hands over to moveBool2.
        if (transform.rotation != _rotationPoint[1])
        {
            offset = -Time.time * 0.1f;
            tankeMaterial.mainTextureOffset = new Vector2(offset, 0);
            transform.rotation = Quaternion.Slerp(transform.rotation, _rotationPoint[1], 0.1f);
        }
        else
        {
            rotateBool = false;
            moveBool2 = true;
        }
    }

    public void RefreshShowTanke()
    {
        for (int i = 0; i < showTanKe.Count; i++)
        {
            // Only the tank model whose index matches nowPlayerID is shown.
            if (UserData._instance.nowPlayerID == i)
            {
                showTanKe[i].SetActive(true);
            }
            else
            {
                showTanKe[i].SetActive(false);
            }
        }
    }

    #endregion 自定义方法
}
