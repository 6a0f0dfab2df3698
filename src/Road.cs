/*
 * A pooled road segment whose InitInfo hands its layout to other singletons: route points and
 * rotations go to Player, tower positions to UserData, and number boards to PagodaParent. It then
 * rebuilds one Item per tower point, marking only the last with itemType 1, and finally calls
 * PagodaParent.NextPagoda. createObstacle keeps at most one obstacle by destroying earlier ones
 * before spawning a new prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using JalveTia.Pool;

public class Road : Pooled_BehaviorUnit
{

    public static Road _instance;

    [Header("路径的点")]
    public List<Transform> routePoint;

    [Header("生成塔的点")]
    public List<GameObject> pagodaPoint;

    [Header("道具的预制")]
    public GameObject itemObj;

    [Header("生成道具的挂载的节点")]
    public Transform itemParent;

    [Header("道具列表")]
    public List<GameObject> itemList;

    [Header("障碍物挂载的父节点")]
    public Transform obstaclePoint;

    [Header("生成的障碍物的列表")]
    public List<GameObject> obstacleList;

    [Header("显示在板子上的数字")]
    public List<GameObject> pagodaNumList;

    protected override void OnInitFirst()
    {
        _instance = this;
    }

    protected override void OnInitSecond()
    {
    }

    protected override void OnUpdate()
    {
    }

    private void OnEnable()
    {
    }

    public void InitInfo()
    {
        // Player's lists are replaced, but UserData._pagodaPoint and PagodaParent._pagodaNumList
        // are appended to, so entries from an earlier call remain unless those owners clear them.
        Player._instance._routePoint = new List<Vector3>();
        Player._instance._rotationPoint = new List<Quaternion>();
        for (int i = 0; i < routePoint.Count; i++)
        {
            Player._instance._routePoint.Add(routePoint[i].position);
            Player._instance._rotationPoint.Add(routePoint[i].rotation);
        }
        for (int i = 0; i < pagodaPoint.Count; i++)
        {
            UserData._instance._pagodaPoint.Add(pagodaPoint[i].transform.position);
        }

        for (int i = 0; i < pagodaNumList.Count; i++)
        {
            PagodaParent._instance._pagodaNumList.Add(pagodaNumList[i]);
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            Destroy(itemList[i]);
        }
        itemList = new List<GameObject>();

        for (int i = 0; i < pagodaPoint.Count; i++)
        {
            GameObject obj = Instantiate(itemObj);
            obj.SetActive(false);
            obj.transform.position = pagodaPoint[i].transform.position;
            itemList.Add(obj);
            // With three tower points, items 0 and 1 get itemType 0 and item 2 gets itemType 1.
            if (i == pagodaPoint.Count - 1)
            {
                obj.GetComponent<Item>().itemType = 1;
            }
            else
            {
                obj.GetComponent<Item>().itemType = 0;
            }
            obj.transform.parent = itemParent;
            obj.SetActive(true);
        }
        // Runs after the points, boards and items above are in place.
        PagodaParent._instance.NextPagoda();
    }

    public void createObstacle(Vector3 v3,int id) 
    {
        for (int i = 0; i < obstacleList.Count; i++)
        {
            Destroy(obstacleList[i]);
        }
        obstacleList = new List<GameObject>();
        // id indexes RoadParent.obstacleObj, so it must be within that list's range. obstaclePoint
        // is moved to v3 first, and the obstacle sits 0.6 units below it.
        GameObject obj = Instantiate(RoadParent._instance.obstacleObj[id]);
        obstacleList.Add(obj);
        obstaclePoint.position = v3;
        obj.transform.parent = obstaclePoint;
        obj.transform.localPosition = new Vector3(0, -0.6f, 0);
        obj.transform.localScale = new Vector3(1.0f,1,1);

    }

}
/// <summary>
/// Inspector settings that make RoadParent.CreateRoad load the road of card cardNum instead of the
/// current level's road.
/// </summary>
[System.Serializable]
public class TestOk
{
    [Header("是否用测试路段")]
    public bool Test;
    [Header("输入测试的关卡从0开始")]
    public int cardNum;
}
