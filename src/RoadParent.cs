/*
 * Builds the level road when the component initialises. CreateRoad sets the revive allowance from
 * UserData.haveVideo, returns current roads to their pool, and picks a road prefab through the
 * card config. It then takes a Road from the pool named after that prefab and calls its InitInfo.
 * InitInfo afterwards resets PagodaParent's tower counter to -1.
 */
using JalveTia.Comp;
using JalveTia.Pool;
using System.Collections.Generic;
using UnityEngine;


public class RoadParent : BaseBehavior
{
    public static RoadParent _instance;

    [Header("道路的预制")]
    public List<GameObject> roadPerfadList;

    [Header("生成的列表"), Tooltip("组件对象池")]
    public List<GameObject> roadList;

    private Pool_Comp roadPool;

    [Header("测试路段关卡")]
    public TestOk testOk;

    [Header("障碍物的预制")]
    public List<GameObject> obstacleObj;
    protected override void OnInitFirst()
    {
        _instance = this;
    }


    protected override void OnInitSecond()
    {
        InitInfo();
    }

    protected override void OnUpdate()
    {
    }

    private void OnEnable()
    {
    }

    public void InitInfo()
    {
        CreateRoad();
        if (PagodaParent._instance != null)
        {
            PagodaParent._instance.nowPagodaNum = -1;
        }
    }

    public void CreateRoad()
    {
        // Only the string "1" grants one revive; any other value, including the default "0", gives
        // none.
        if (UserData._instance.haveVideo == "1")
        {
            UserData._instance.ReviveNum = 1;
        }
        else 
        {
            UserData._instance.ReviveNum = 0;
        }
        CardConfig msg = ConfigList.Instance.cardConfig;
        if (roadList.Count != 0)
        {
            for (int i = 0; i < roadList.Count; i++)
            {
                roadList[i].GetComponent<Road>().restore();
                roadList.Remove(roadList[i]);
            } 
        }
        // Test mode uses the pool registered as Pool_roadTest and the road of card testOk.cardNum,
        // and skips the placement under this transform done below.
        if (testOk.Test)
        {
            roadPool = Singletons.Get<Pool_Comp>("Pool_roadTest");
            int num = msg.GetInfo(testOk.cardNum).Road;
            GameObject levelObj = roadPerfadList[num];
            roadPool.getList<Road>().setTemplate(levelObj);

            var card = roadPool.takeUnit<Road>();
            card.InitInfo();
            roadList.Add(card.gameObject);
            card.transform.localPosition = new Vector3(0, 0, 0);
            return;
        }

        int ran = Random.Range(0, roadPerfadList.Count);
        int nowCard = UserData._instance.nowCard;
        // Past the last configured card, a random card is replayed: with 20 cards and nowCard 25,
        // a card from 0 to 19 is used.
        if (nowCard >= msg._CardInfo.Count)
        {
            nowCard = Random.Range(0, msg._CardInfo.Count);
        }

        ran = msg.GetInfo(nowCard).Road;

        GameObject levelObj1 = roadPerfadList[ran];
        // Each prefab has its own pool, found by the name Pool_ plus the prefab's name. That pool
        // is reparented here with zeroed position and unit scale.
        string name = "Pool_" + levelObj1.name;

        roadPool = Singletons.Get<Pool_Comp>(name);
        roadPool.getList<Road>().setTemplate(levelObj1);
        roadPool.transform.parent = transform;
        roadPool.transform.localPosition = new Vector3(0, 0, 0);
        roadPool.transform.localScale = new Vector3(1, 1, 1);
        var card1 = roadPool.takeUnit<Road>();
        card1.InitInfo();
        roadList.Add(card1.gameObject);
        card1.transform.localPosition = new Vector3(0, 0, 0);
    }
}
