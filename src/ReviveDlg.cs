/*
 * Shows a revive countdown that the player can cut short by watching a video or skipping. Update
 * counts frames while Time.timeScale is 1, lowering the displayed number every 60 frames, pulsing
 * the heart and draining the bar by elapsed time. The skip button appears at 7, and when the
 * number drops below 0 the result dialog opens. The video button pauses time and requests a
 * rewarded ad whose callback, videoBack, resumes the run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 复活的界面
/// </summary>
public class ReviveDlg : MonoBehaviour
{
    [Header("倒计时进度条")]
    public Image countDownImg;

    [Header("倒计时数字")]
    public Text countDownNum;
    [Header("倒计时间")]
    public int countDownTimt = 10;
    /// <summary>
    /// Frame counter for the number ticks; OnEnable does not reset it, so a partial count carries
    /// into the next countdown.
    /// </summary>
    private int time1;
    private int _countDownTimt ;
    [Header("是否倒计时完")]
    public bool countDownOver;
    private float fillAmount = 1;
    [Header("数字变化的动画")]
    public Animation heartAnim;

    /// <summary>
    /// Bar drain per second. With countDownTimt 10 this is 0.1, so the bar empties in about 10
    /// seconds. The number ticks once per 60 frames, so the two only agree at 60 fps.
    /// </summary>
    private float fillPerSecond;
    [Header("跳过按钮")]
    public GameObject backBtn;

    void OnEnable()
    {
        backBtn.SetActive(false);

        fillAmount = 1;
        heartAnim.gameObject.transform.localScale = new Vector3(1, 1, 1);
        countDownOver = false;
        _countDownTimt = countDownTimt;
        fillPerSecond = 1 / (float)countDownTimt;    
    }

    void Update()
    {

        // Checking timeScale freezes both the number and the bar while the video has set it to 0.
        if (Time.timeScale == 1 && countDownOver == false)
        {
            time1++;
            // Frame-based, so at 30 fps each number tick takes about two seconds.
            if (time1 % 60 == 0)
            {
                heartAnim.Play("HeartAnim");
                time1 = 0;
                _countDownTimt--;
            }
            fillAmount = fillAmount - fillPerSecond * Time.deltaTime;
            countDownImg.fillAmount = fillAmount;
        }     
        if (_countDownTimt >= 0)
        {
            countDownNum.text = _countDownTimt.ToString();
            // Starting from 10, the skip button appears after three ticks.
            if (_countDownTimt == 7)
            {
                backBtn.SetActive(true);
            }
        }
        if (_countDownTimt < 0)
        {
            countDownOver = true;          
            UI._instance.ShowDlg(DlgId.ResultDlg);
        }
    }

    public void onBtnLisenter(Button btn)
    {

        switch (btn.name)
        {
            case "VideoBtn":
                Time.timeScale = 0;
                heartAnim.Stop("HeartAnim");               
                ShowAdTool._instance.ShowAdUnity("Video",2, videoBack);
                break;
            case "BackBtn":
                Time.timeScale = 1;
                UI._instance.ShowDlg(DlgId.ResultDlg);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Passed to ShowAdUnity as the rewarded-video callback; it restores time and clears the die
    /// flag before returning to the run.
    /// </summary>
    private void videoBack()
    {
        Time.timeScale = 1;
        UserData._instance.die = false;
        UI._instance.ShowDlg(DlgId.RunIngDlg);
    }
}
