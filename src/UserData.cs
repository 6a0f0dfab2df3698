/*
 * Keeps the player's progress in fields mirrored from GameData; Refresh reloads them, and other
 * components read them through the static _instance. OnEnable detects a first launch from the
 * saved firstTime flag, then seeds 90 diamonds and unlocks and selects tank 0. Once showResultDlg
 * is raised, Update counts frames and on the 60th opens the revive dialog while ReviveNum is
 * positive, otherwise the result dialog.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserData : MonoBehaviour
{
    public static UserData _instance;

    [Header("是否是第一次进来")]
    public bool firstTime;

    [Header("是否死亡")]
    public bool die;

    [Header("生成塔的点")]
    public List<Vector3> _pagodaPoint;

    [Header("最高分")]
    public int maxScore;

    [Header("当前关卡")]
    public int nowCard;

    [Header("当前的分数")]
    public int nowScore;

    [Header("钻石")]
    public int diamonds;

    [Header("是否开了震动")]
    public bool vibrateBool;

    [Header("是否开了声音")]
    public bool soundBool;

    [Header("是否开了音乐")]
    public bool musicBool;

    [Header("当前礼盒的ID")]
    public int nowBoxID;

    [Header("当前所选的角色ID")]
    public int nowPlayerID;

    [Header("已经获取到的猫的数量")]
    public int haveCatNum;

    [Header("奖励的类型")]
    public string type="player";

    [Header("奖励的钻石数量")]
    public int addDiamondsNum;

    [Header("是否弹结算")]
    public bool showResultDlg;

    [Header("障碍物是否上升完")]
    public bool obstacleUpOver;

    [Header("一次可以复活多少次")]
    public int ReviveNum = 1;

    [Header("是否开启视频按钮0是没有，1是有")]
    public string haveVideo = "0";
    [Header("描述")]
    public string des="0";
    /// <summary>
    /// Frame counter for the delay in Update. It is never reset, so a later showResultDlg waits
    /// until the next multiple of 60.
    /// </summary>
    int time;
    private void Awake()
    {
        _instance = this;
    }
    private void OnEnable()
    {
        Refresh();
        //第一次进游戏..生成钻石90..生成第一个坦克
        if (!firstTime)
        {
            Debug.Log("第一次进游戏....");
            GameData.Instance.SetBool("firstTime", true);
            GameData.Instance.SetInt("diamonds", 90);
            GameData.Instance.SetBool("player0", true);
            nowPlayerID = 0;
            GameData.Instance.SetInt("nowPlayerID", nowPlayerID);
            Refresh();
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (showResultDlg)
        {
            time++;
            if (time % 60 == 0)
            {
                showResultDlg = false;
                // Each revive dialog uses up one of the ReviveNum revives that RoadParent set for
                // the level.
                if (ReviveNum > 0)
                {
                    ReviveNum--;
                    UI._instance.ShowDlg(DlgId.InSituReviveDlg);
                }
                else
                {
                    UI._instance.ShowDlg(DlgId.ResultDlg);
                }
            }
        }
    }

    public void Refresh()
    {
        maxScore = GameData.Instance.GetInt("maxScore");
        nowCard = GameData.Instance.GetInt("nowCard");
        diamonds = GameData.Instance.GetInt("diamonds");
        vibrateBool = GameData.Instance.GetBool("vibrateBool");
        soundBool = GameData.Instance.GetBool("soundBool");
        musicBool = GameData.Instance.GetBool("musicBool");
        nowBoxID = GameData.Instance.GetInt("nowBoxID");
        haveCatNum = GameData.Instance.GetInt("haveCatNum");
        nowPlayerID = GameData.Instance.GetInt("nowPlayerID");
        firstTime = GameData.Instance.GetBool("firstTime");
    }

    public void addDiamonds(int addNum) 
    {
        // Rereads the saved total first, so the sum builds on GameData rather than on a possibly
        // stale field: 90 saved plus 30 stores 120.
        diamonds = GameData.Instance.GetInt("diamonds");
        diamonds += addNum;
        GameData.Instance.SetInt("diamonds", diamonds);
    }
}
