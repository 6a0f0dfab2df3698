/*
 * Runs the end-of-level result screen. On enable it requests an interstitial ad and clears the
 * player's recorded route, rotations and pagoda points and its movement flags. It then branches on
 * UserData.des: "0" is a cleared level, which advances the saved level, offers Next, and after the
 * show animation plays the success sound and fireworks. Any other value is a failure, which offers
 * Restart. A score above the saved best is saved. The buttons reset score, obstacles, player and
 * road in different orders before returning to the running dialog or the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 结算界面
/// </summary>
public class ResultDlg : MonoBehaviour
{
    [Header("显示动画")]
    public Animation control;

    [Header("当前关卡")]
    public Text nowCard;

    [Header("描述")]
    public Text des;

    [Header("当前分数")]
    public Text nowScore;

    [Header("是否是新记录")]
    public Text MaxScoreText;

    [Header("最高分")]
    public Text maxScore;

    [Header("下一关按钮")]
    public GameObject nextCardBtn;

    [Header("重来按钮")]
    public GameObject RestartBtn;

    [Header("完美过关的烟花")]
    public GameObject yanHua;

    
    void OnEnable()
    {
        // Requires ShowAdTool._instance to be set before this dialog is shown.
        ShowAdTool._instance.ShowAdUnity("Interstitial",0);

        yanHua.SetActive(false);    
        //清理信息
        Player._instance._routePoint = new List<Vector3>();
        Player._instance._rotationPoint = new List<Quaternion>();
        UserData._instance._pagodaPoint = new List<Vector3>();
        Player._instance.moveBool1 = false;
        Player._instance.moveBool2 = false;
        
        // Both values are read before any save or Refresh, so the record check compares against
        // the best score from before this level.
        int score= UserData._instance.nowScore;
        int lastMaxScore=UserData._instance.maxScore;
        //参数
        nowCard.text = (UserData._instance.nowCard + 1).ToString();
        if (UserData._instance.des == "0")
        {
            // The saved level index is advanced by one, and UserData is refreshed after the write.
            int temp = GameData.Instance.GetInt("nowCard", 0);
            temp = temp + 1;
            GameData.Instance.SetInt("nowCard", temp);
            UserData._instance.Refresh();
            nextCardBtn.SetActive(true);
            RestartBtn.SetActive(false);
            des.text = "完美过关";
            control.Play("Control");
            // On success the sound and fireworks wait for the Control callback; the failure branch
            // plays the same animation with no callback.
            StartCoroutine(UI._instance.AnimListener(control, "Control", delegate 
            {
                AudioManager.Instance.PlayAudioEffect("Success");
                yanHua.SetActive(true);
            }));
        }
        else
        {
            control.Play("Control");
            nextCardBtn.SetActive(false);
            RestartBtn.SetActive(true);
            des.text = "闯关失败";
        }
        // A strictly higher score is needed: with 120 against 100, 120 is saved, while a tie
        // writes nothing.
        if (score > lastMaxScore)
        {
            GameData.Instance.SetInt("maxScore", score);
            UserData._instance.Refresh();
        }
        nowScore.text = "得分：" + UserData._instance.nowScore.ToString();
        maxScore.text = UserData._instance.maxScore.ToString();
    }

    void Start()
    {
      
    }

    void Update()
    {

    }


    public void onBtnLisenter(Button btn)
    {
        switch (btn.name)
        {
            //重来
            case "RestartBtn":
                UserData._instance.die = false;
                // Only the first obstacle object on the first road is destroyed, then its list is
                // replaced with an empty one.
                if (RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList.Count != 0)
                {
                    Destroy(RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList[0]);
                    RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList = new List<GameObject>();
                }
                // Restart clears the score. NextCardBtn below does not, so the score carries into
                // the next level.
                UserData._instance.nowScore = 0;
                //道剑的重置
                Player._instance.Recover();
                UserData._instance.Refresh();
                //宝塔的重置
                RoadParent._instance.InitInfo();
                UI._instance.ShowDlg(DlgId.RunIngDlg);
                break;
            //下一关
            case "NextCardBtn":
                // The level index was already advanced in OnEnable, so this only clears the die
                // flag and rebuilds road and player.
                UserData._instance.die = false;
                UI._instance.ShowDlg(DlgId.RunIngDlg);
                RoadParent._instance.InitInfo();
                Player._instance.Recover();               
                break;
            //主界面
            case "MainBtn":
                UserData._instance.die = false;
                // After a success the score is kept. After a failure the score is cleared and
                // obstacles are removed as in Restart, but here the main menu is shown before the
                // obstacle removal.
                if (UserData._instance.des == "0")
                {
                    UI._instance.ShowDlg(DlgId.MainDlg);
                    RoadParent._instance.InitInfo();
                    Player._instance.Recover();
                }
                else 
                {
                    UserData._instance.nowScore = 0;
                    Player._instance.Recover();
                    UserData._instance.Refresh();
                    RoadParent._instance.InitInfo();
                    UI._instance.ShowDlg(DlgId.MainDlg);
                    if (RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList.Count != 0)
                    {
                        Destroy(RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList[0]);
                        RoadParent._instance.roadList[0].GetComponent<Road>().obstacleList = new List<GameObject>();
                    }
                }
                
                break;           
            case "RankingBtn":
                break;
            default:
                break;
        }
    }

   
}
