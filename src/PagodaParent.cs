/*
 * Builds and animates the block tower at each stop. InitInfo, run directly or 0.3 s after
 * NextPagoda, recycles the previous blocks and items, reads the level config, sets
 * BulletAdmin.bulletNum, stacks pooled blocks under point and drops point below ground. PagodaUp
 * then moves the road's first item onto the tower and sets pagodaUpBool. OnUpdate raises the tower
 * at decelerating speed and spawns the obstacle on top when it arrives. After that it keeps the
 * tower slowly spinning and easing down as Bullet hits pop blocks through restoreObj.
 */
using JalveTia.Comp;
using JalveTia.Pool;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable group of block prefabs; PagodaCreate cycles through Obj in order.
/// </summary>
[System.Serializable]
public class PagodaType
{
    public int id;
    public List<GameObject> Obj;
}
/// <summary>
/// 塔的父节点
/// </summary>
public class PagodaParent : BaseBehavior
{
    #region 变量

    public static PagodaParent _instance;

    [Header("塔的预制")]
    public List<PagodaType> PagodaObj;

    [Tooltip("组件对象池")]
    private Pool_Comp PagodaPool;

    [Header("对象池挂在的父节点")]
    public Transform point;

    //旋转对象的高度
    private float _y;

    //生成对象的列表
    public List<GameObject> objList;

    /// <summary>
    /// PagodaUp sets it and OnUpdate clears it when the tower reaches its start height.
    /// </summary>
    [Header("是否可以上升")]
    public bool pagodaUpBool;

    /// <summary>
    /// After the rise, this keeps the tower spinning slowly and sinking toward highPagodaV3.
    /// </summary>
    [Header("上升完")]
    public bool pagodaUpOver;

    [Header("最终的高度")]
    public Vector3 endV3;

    [Header("距离最终高度的距离")]
    private float distance;

    [Header("上升的速度")]
    public float upSpeed = 20;

    [Header("point起始位置")]
    private Vector3 pointStartV3;

    [Header("当前是第几个塔的节点")]
    public int nowPagodaNum = -1;

    [Header("当前塔所用的关卡")]
    public int cardIndex;

    [Header("随机的塔数")]
    public int randomNum;

    [Header("道具列表")]
    public List<GameObject> _itemList;

    private int _obstacleId;

    [Header("显示在板子上的数字")]
    public List<GameObject> _pagodaNumList;

    /// <summary>
    /// Reset to 0 per tower and lowered 0.5 per popped block; it is the y the tower eases down to.
    /// </summary>
    [Header("当前的高度")]
    public float highPagoda;

    private Vector3 highPagodaV3;

    /// <summary>
    /// Starts at -1 so the first block uses prefab 0; it is not reset between towers, so the prefab
    /// cycle carries on.
    /// </summary>
    private int _num = -1;

    private int _pagodaNum;

    /// <summary>
    /// Cumulative block rotation, reset in NextPagoda.
    /// </summary>
    private int _rotationAngle;

    #endregion 变量

    #region 基类方法

    /// <summary>
    /// 初始交互
    /// </summary>
    protected override void OnInitFirst()
    {
        _instance = this;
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
        if (objList.Count != 0)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                // Blocks below world y 0 stay inactive, so the part of the tower still underground
                // during the rise is hidden.
                if (objList[i].transform.position.y >= 0)
                {
                    objList[i].SetActive(true);
                }
                else
                    objList[i].SetActive(false);
            }
        }
        if (pagodaUpBool)
        {
            // 通过控制upSpeed上升的速度，从快到慢：20-5
            if (upSpeed >= 5)
            {
                // The step is per frame; going from 20 to 5 takes about 150 frames, after which
                // the speed is held at 5.
                upSpeed -= 0.1f;
            }
            else
            {
                upSpeed = 5;
            }

            // The tower spins 5 degrees per frame while rising.
            point.transform.Rotate(Vector3.up * 5);
            point.transform.localPosition = Vector3.MoveTowards(point.transform.localPosition, pointStartV3, upSpeed * Time.deltaTime);
            distance = (point.transform.localPosition - pointStartV3).magnitude;
            _pagodaNum++;
            // MoveTowards lands exactly on pointStartV3, so the distance becomes exactly 0 on
            // arrival.
            if (distance <= 0)
            {
                pagodaUpBool = false;
                pagodaUpOver = true;
                if (RoadParent._instance.roadList.Count != 0)
                {
                    // The obstacle is created at point's world position, with the id read from the
                    // level config.
                    RoadParent._instance.roadList[0].GetComponent<Road>().createObstacle(point.transform.position, _obstacleId);
                }
            }
        }
        if (pagodaUpOver)
        {
            point.transform.Rotate(Vector3.up * 0.2f);
            // Eases toward highPagodaV3 at 7 units per second, so each popped block lowers the
            // tower by 0.5.
            point.transform.localPosition = Vector3.MoveTowards(point.transform.localPosition, highPagodaV3, 7 * Time.deltaTime);
        }
    }

    private void OnEnable()
    {
        // point stays hidden until PagodaUp shows it.
        point.gameObject.SetActive(false);
    }

    #endregion 基类方法

    #region 自定义方法

    /// <summary>
    ///到达一个塔后的操作
    /// </summary>
    public void NextPagoda()
    {
        _rotationAngle = 0;
        pagodaUpOver = false;
        StartCoroutine(NextPagodaGo());
    }

    IEnumerator NextPagodaGo()
    {
        yield return new WaitForSeconds(0.3f);
        InitInfo();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitInfo()
    {
        // Each tower uses up one stop from _pagodaPoint; with none left, nothing is built.
        if (UserData._instance._pagodaPoint.Count > 0)
        {
            UserData._instance.obstacleUpOver = false;

            nowPagodaNum += 1;
            if (RunIngDlg._instance != null)
            {
                RunIngDlg._instance.ShowOK(nowPagodaNum);
            }
            highPagoda = 0;
            pagodaUpBool = false;
            pagodaUpOver = false;
            point.localPosition = UserData._instance._pagodaPoint[0];
            upSpeed = 20;
            pointStartV3 = point.localPosition;
            highPagodaV3 = point.localPosition;
            if (objList.Count != 0)
            {
                for (int i = 0; i < objList.Count; i++)
                {
                    objList[i].GetComponent<Pagoda>().restore();
                }
            }
            for (int i = 0; i < _itemList.Count; i++)
            {
                Destroy(_itemList[i]);
            }
            _itemList = new List<GameObject>();
            objList = new List<GameObject>();
            randomNum = UnityEngine.Random.Range(20, 40);
            var cardConfig = ConfigList.Instance.cardConfig;
            int a = UserData._instance.nowCard ;
            // A nowCard past the configured levels picks a random level.
            if (a >= cardConfig._CardInfo.Count)
            {
                a = UnityEngine.Random.Range(0, cardConfig._CardInfo.Count);
            }
            // The test settings, when enabled, force the level number.
            if (RoadParent._instance.testOk.Test)
            {
                a = RoadParent._instance.testOk.cardNum;
                Debug.LogError("测试...");
            }
            cardIndex = a;
            // Wraps back to the first tower once past the level's last tower.
            if (nowPagodaNum>=cardConfig.GetInfo(a).PagodaNum.Count)
            {
                nowPagodaNum = 0;
            }
            randomNum = cardConfig.GetInfo(a).PagodaNum[nowPagodaNum];
            int rotationAngle = cardConfig.GetInfo(a).RotationAngle;
            int pagodaType = cardConfig.GetInfo(a).PagodaType;
            _obstacleId = cardConfig.GetInfo(a).ObstacleId[nowPagodaNum];

            // The extra shots apply only on the level's last tower; for example, with 3 towers
            // they are added when nowPagodaNum is 2.
            int extraShots = 0;
            if (nowPagodaNum+1==cardConfig.GetInfo(a).PagodaNum.Count)
            {
                extraShots = cardConfig.GetInfo(a).Num;
            }
            // The loop below creates randomNum - 1 blocks; for example, randomNum 5 gives 4 blocks
            // and 5 shots.
            BulletAdmin._instance.bulletNum = randomNum + extraShots;
            for (int i = 1; i < randomNum; i++)
            {
                // Block centres sit 0.5 apart starting at 0.25 (i=1 gives 0.25, i=4 gives 1.75);
                // after the loop, _y holds the top block's height.
                _y = 0.25f + (i - 1) * 0.5f;
                PagodaCreate(rotationAngle, pagodaType);
            }
            endV3 = new Vector3(point.localPosition.x, _y, point.localPosition.z);
            // The tower starts half a block below ground, so the MoveTowards in OnUpdate raises it
            // back to pointStartV3.
            point.localPosition = new Vector3(point.localPosition.x, -(_y+0.5f), point.localPosition.z);
            // With 4 blocks, _y is 1.75, so point starts at y -2.25 and rises back to its stop
            // height.
            StartCoroutine(PagodaUp());
            if (UserData._instance._pagodaPoint.Count > 0)
            {
                // Removes the stop that was just used, so the next tower takes the next one.
                UserData._instance._pagodaPoint.Remove(UserData._instance._pagodaPoint[0]);
            }
        }
    }
    /// <summary>
    /// After 0.2 s, shows the tower, moves the road's first item onto it 0.25 lower in world space,
    /// and only then starts the rise; roadList must not be empty.
    /// </summary>
    IEnumerator PagodaUp()
    {
        yield return new WaitForSeconds(0.2f);
        point.gameObject.SetActive(true);
        if (RoadParent._instance.roadList[0].GetComponent<Road>().itemList.Count > 0)
        {
            RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0].transform.parent = point.transform;
            RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0].transform.position = new Vector3(RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0].transform.position.x,
                RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0].transform.position.y-0.25f, RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0].transform.position.z);
            _itemList.Add(RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0]);
            RoadParent._instance.roadList[0].GetComponent<Road>().itemList.Remove(RoadParent._instance.roadList[0].GetComponent<Road>().itemList[0]);
        }
        pagodaUpBool = true;
    }
    /// <summary>
    /// 塔的具体创建
    /// </summary>
    public void PagodaCreate(int rotationAngle, int index)
    {
        // Each block turns a further rotationAngle from the last, giving a spiral.
        _rotationAngle += rotationAngle;
        _num += 1;
        // Wraps _num to 0 after the group's last prefab.
        if (_num >= PagodaObj[index].Obj.Count)
        {
            _num = -1;
        }
        if (_num == -1)
        {
            _num = 0;
        }
        // One pool per prefab name, fetched through Singletons.
        string path = "Pool_" + PagodaObj[index].Obj[_num].name;
        PagodaPool = Singletons.Get<Pool_Comp>(path);
        PagodaPool.getList<Pagoda>().setTemplate(PagodaObj[index].Obj[_num]);
        PagodaPool.transform.parent = point;
        PagodaPool.transform.localPosition = new Vector3(0, 0, 0);
        Pagoda pagoda = PagodaPool.takeUnit<Pagoda>();
        // The block stays inactive until OnUpdate's height check enables it.
        pagoda.gameObject.SetActive(false);
        pagoda.transform.localPosition = new Vector3(0, _y, 0);
        pagoda.transform.localRotation = Quaternion.Euler(0, _rotationAngle, 0);
        objList.Add(pagoda.gameObject);
    }

    /// <summary>
    /// 回收塔
    /// </summary>
    public void restoreObj()
    {
        if (objList.Count != 0)
        {
            // Pops the bottom block, objList[0], and lowers the target height by 0.5; an empty
            // list does nothing.
            highPagoda -= 0.5f;
            highPagodaV3 = new Vector3(point.localPosition.x, highPagoda, point.localPosition.z);
            objList[0].GetComponent<Pagoda>().restore();
            objList.Remove(objList[0]);
        }
    }

    #endregion 自定义方法
}
