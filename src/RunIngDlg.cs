/*
 * Drives the in-level HUD: level label, score, level-base icons and a progress slider toward the
 * next reward box. On enable it resets flags, copies the cat count and picks the level config,
 * using a random level when the saved index is beyond the config. It then shows the base icons for
 * that level's Road type. Each frame, Update refreshes score and slider, moves a cat icon toward
 * the slider while moveCatBool is set, and then lets AddNum raise the count over 20 frames. When
 * the count is complete, AddNum saves it and shows the new-box panel or lets play continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 模式界面
/// </summary>
public class RunIngDlg : MonoBehaviour
{
    public static RunIngDlg _instance;
    public Transform baseNumObj;
    public Canvas canvas;

    [Header("当前关卡的底座的个数")]
    public List<GameObject> baseNum;

    [Header("当前正在打的第几个底座")]
    public List<GameObject> OK;

    [Header("当前关卡数")]
    public Text nowCard;

    [Header("当前的分数")]
    public Text nowScore;

    [Header("礼盒的Slider")]
    public Slider boxInfoSlider;

    [Header("进度条里面的猫图标")]
    public Image sliderCat;

    [Header("当前的剩多少个可以领取礼包")]
    public Text surplusCatNum;

    [Header("Box表的数据")]
    private BoxInfoConfig _boxInfoConfig;

    [Header("要移动的猫的图片")]
    public GameObject moveCat;

    [Header("要移动的猫的图片的起始坐标")]
    public Vector3 moveCatV3;

    [Header("目标点的坐标")]
    private Vector3 endV3;

    [Header("是否移动猫的图片到进度条的位置")]
    public bool moveCatBool;

    [Header("已经拥有的猫的数量")]
    private float _haveCatNum;

    [Header("进度条是否缓慢移动")]
    private bool sliderMove;
    [Header("是否触发角色向前移动")]
    public bool playerMove;
    [Header("是否是结算界面")]
    public bool resultDlg;

   


    /// <summary>
    /// Distance left between the flying cat and the slider icon, updated only while the cat moves.
    /// </summary>
    private float distanceUp = 1000f;
    /// <summary>
    /// Step counter for AddNum: -1 when idle, set to 0 when the cat arrives, and raised by 0.05 per
    /// frame until it reaches 1.
    /// </summary>
    private float num=-1;

    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        // Parking position that moveCat is sent back to while idle.
        moveCatV3 = new Vector3(100, 2, 100);
    }
    void OnEnable()
    {
        sliderMove = false;
        resultDlg = false;
        
        moveCat.SetActive(false);
        // Start runs after the first OnEnable, so on the first enable moveCatV3 is still its
        // Inspector value, and the reset is skipped if that is zero.
        if (moveCatV3!=Vector3.zero)
        {
            moveCat.transform.position = new Vector3(100, 2, 100);
        }

       
        _haveCatNum = UserData._instance.haveCatNum;
        _boxInfoConfig = ConfigList.Instance.BoxInfoConfig;
        RefreshBoxInfo();    
  

        if (RoadParent._instance.testOk.Test)
        {
            nowCard.text = "测试";
        }
        else 
        {
            nowCard.text = (UserData._instance.nowCard + 1).ToString();
        }
        ShowOK(0);

        CardConfig _cardConfig = ConfigList.Instance.cardConfig;
      
  

        int index = UserData._instance.nowCard;
        // An index past the configured levels picks a random one; with 12 levels and nowCard 15,
        // Range returns 0 to 11.
        if (index >= _cardConfig._CardInfo.Count)
        {
           index = UnityEngine.Random.Range(0, _cardConfig._CardInfo.Count);
        }

        // Road 0 shows two base icons, Roads 1 and 2 show three, and Road 3 shows four, shifting
        // the row 25 units left per extra icon. Other Road values leave the icons and position
        // from before.
        switch (_cardConfig.GetInfo(index).Road)
        {
            case 0:
                ShowBaseNum(1);
                baseNumObj.localPosition = new Vector3(-25, -100, 0);
                break;
            case 1:
                baseNumObj.localPosition = new Vector3(-50, -100, 0);
                ShowBaseNum(2);
                break;
            case 2:
                baseNumObj.localPosition = new Vector3(-50, -100, 0);
                ShowBaseNum(2);
                break;
            case 3:
                baseNumObj.localPosition = new Vector3(-75, -100, 0);
                ShowBaseNum(3);
                break;
        }
        ShowAdTool._instance.ShowAdUnity("Banner", 1);

    }
    /// <summary>
    /// 展示出底座的数量
    /// </summary>
    /// <param name="index"></param>
    void ShowBaseNum(int index)
    {
        // Entries with i > index are hidden, so index + 1 entries stay visible; ShowBaseNum(1)
        // shows baseNum[0] and baseNum[1].
        for (int i = 0; i < baseNum.Count; i++)
        {
            if (i > index)
            {
                baseNum[i].SetActive(false);
            }
            else
            {
                baseNum[i].SetActive(true);
            }
        }
    }



    /// <summary>
    /// 显示出已经通过的底座的数量
    /// </summary>
    /// <param name="index"></param>
    public void ShowOK(int index)
    {
        // Same rule as ShowBaseNum, so ShowOK(0) shows only OK[0].
        for (int i = 0; i < OK.Count; i++)
        {
            if (i > index)
            {
                OK[i].SetActive(false);
            }
            else
            {
                OK[i].SetActive(true);
            }
        }
    }

    void Update()
    {
        nowScore.text = UserData._instance.nowScore.ToString();
        RefreshBoxInfo();
        MoveSliderCat();

       
        AddNum();
    }
    void RefreshBoxInfo()
    {
        if (_boxInfoConfig != null)
        {
            // The text is updated only while the count is at or below the box target; above it,
            // the label keeps its last text.
            if (UserData._instance.haveCatNum <= _boxInfoConfig.GetInfo(UserData._instance.nowBoxID).CatNum)
            {
                surplusCatNum.text = UserData._instance.haveCatNum.ToString() + "/" + _boxInfoConfig.GetInfo(UserData._instance.nowBoxID).CatNum.ToString();
            }
            // Uses the float copy, so the slider moves in steps during AddNum. With a target of 5
            // and a copy of 3.5, the value is 0.7.
            float fillAmount = _haveCatNum / _boxInfoConfig.GetInfo(UserData._instance.nowBoxID).CatNum;
            boxInfoSlider.value = fillAmount;
        }
    }
    /// <summary>
    /// 移动猫到进度条上
    /// </summary>
    public void MoveSliderCat()
    {
        // Read every frame, so the cat follows the slider icon if it moves.
        endV3 = sliderCat.gameObject.transform.localPosition;
        if (moveCatBool)
        {
            moveCat.SetActive(true);
            moveCat.transform.localPosition = Vector3.MoveTowards(moveCat.transform.localPosition, endV3, 650 * Time.deltaTime);
            distanceUp = (moveCat.transform.localPosition - endV3).magnitude;

            // MoveTowards returns the target exactly once it is within one step, so the distance
            // does reach 0.
            if (distanceUp <= 0)
            {
                sliderMove = true;
                moveCatBool = false;
                moveCat.SetActive(false);
                num = 0;
                // moveCatV3 is applied as a world position, while the flight above works in local
                // positions.
                moveCat.transform.position = moveCatV3;
            }
        }
        else if(moveCatV3 != Vector3.zero)
        {
            moveCat.transform.position = new Vector3(100, 2, 100);
            moveCat.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// 进度条缓慢增加猫的数量
    /// </summary>
    void AddNum()
    {
        if (sliderMove)
        {
            // Twenty frames of 0.05 take the shown count, for example, from 3 to 4. The copy is
            // then set back to the saved integer, which drops any float drift.
            num = num + 0.05f;
            _haveCatNum = _haveCatNum + 0.05f;
            if (num >= 1)
            {
                num = -1;
                UserData._instance.haveCatNum++;
                GameData.Instance.SetInt("haveCatNum", UserData._instance.haveCatNum);
                UserData._instance.Refresh();

               
                _haveCatNum = UserData._instance.haveCatNum;

                // Reaching the box target shows the new-box panel. Otherwise the player resumes or
                // the result dialog opens, depending on flags set by other code.
                if (UserData._instance.haveCatNum >= _boxInfoConfig.GetInfo(UserData._instance.nowBoxID).CatNum)
                {
                    UI._instance.showNewInfo.SetActive(true);
                }
                else
                {
                    if (playerMove)
                    {
                        Player._instance.moveBool1 = true;
                    }
                    if (resultDlg)
                    {
                        UI._instance.ShowDlg(DlgId.ResultDlg);
                    }
                }
                sliderMove = false;
            }
        }       
    }
    public void RefreshCatNum()
    {
        // Lets other code bring the slider's float copy back in line after changing haveCatNum.
        _haveCatNum = UserData._instance.haveCatNum;
    }
    
}
