/*
 * Shows the diamond reward from the current gift box and then moves on to the next box. OnEnable
 * plays the box animation and, in its AnimListener callback, reads the Diamonds value for
 * UserData.nowBoxID and reveals the OK button. OK plays the add animation; after it, the diamonds
 * are credited, the saved cat count resets to 0 and nowBoxID is incremented in GameData. UserData
 * and the run dialog then refresh, and the result dialog opens if RunIngDlg.resultDlg is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNewInfo : MonoBehaviour
{
    [Header("盒子炸开的动画")]
    public Animation ShowNewAnim;
    [Header("钻石")]
    public GameObject ShowDiamonds;
    [Header("钻石动画")]
    public Animation ShowDiamondsAmin;
    [Header("钻石增加")]
    public GameObject AddDiamond;
    [Header("钻石增加动画")]
    public Animation AddDiamondAnim;
    [Header("确定按钮")]
    public GameObject OkBtn;
    [Header("钻石的数量")]
    public Text DiamondsText;
    int num;
    private void OnEnable()
    {
        ShowDiamonds.SetActive(false);
        OkBtn.SetActive(false);
        AddDiamond.SetActive(false);
        ShowNewAnim.Play("ShowNewAnim");
        StartCoroutine(UI._instance.AnimListener(ShowNewAnim, "ShowNewAnim", () =>
        {
            ShowDiamonds.SetActive(true);
            BoxInfoConfig msg= ConfigList.Instance.BoxInfoConfig;
            // num is kept for the OK step, so the credited amount is the one shown here.
            num = msg.GetInfo(UserData._instance.nowBoxID).Diamonds;
            DiamondsText.text = "钻石X"+num;
            OkBtn.SetActive(true);
        }));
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
            case "OkBtn":
                {
                    OkBtn.SetActive(false);
                    ShowDiamonds.SetActive(false);
                    AddDiamond.SetActive(true);
                    AddDiamondAnim.Play("AddDiamondAnim");
                    StartCoroutine(UI._instance.AnimListener(AddDiamondAnim, "AddDiamondAnim", () =>
                    {
                        UserData._instance.addDiamonds(num);
                        Player._instance.moveBool1 = true;
                        GameData.Instance.SetInt("haveCatNum", 0);
                        // The box id comes from GameData, not from UserData.nowBoxID, and Refresh
                        // then copies the new value into UserData.
                        int id = GameData.Instance.GetInt("nowBoxID");
                        id++;
                        GameData.Instance.SetInt("nowBoxID", id);
                        UserData._instance.Refresh();
                        RunIngDlg._instance.RefreshCatNum();
                        if (RunIngDlg._instance.resultDlg)
                        {
                            UI._instance.ShowDlg(DlgId.ResultDlg);
                        }
                        gameObject.SetActive(false);
                    }));
                    break;
                }
        }
    }

    /// <summary>
    /// Runs the same end-of-reward steps as the OK callback, without the add animation.
    /// </summary>
    void BackAmin() 
    {
        UserData._instance.addDiamonds(num);
        Player._instance.moveBool1 = true;
        GameData.Instance.SetInt("haveCatNum", 0);
        int id = GameData.Instance.GetInt("nowBoxID");
        id++;
        GameData.Instance.SetInt("nowBoxID", id);
        UserData._instance.Refresh();
        RunIngDlg._instance.RefreshCatNum();
        if (RunIngDlg._instance.resultDlg)
        {
            UI._instance.ShowDlg(DlgId.ResultDlg);
        }
        gameObject.SetActive(false);
    }
}
