/*
 * Drives the main menu dialog. On enable it closes the settings panel, plays the logo intro only
 * on the first visit, requests a banner ad, and shows a hint icon when the player's diamonds cover
 * the next locked tank. It also hides the running dialog's canvas and sets up scales before
 * starting the showInfo coroutine. onBtnLisenter routes button clicks by the button's GameObject
 * name. These include the settings panel toggle, three on/off flags in UserData that are saved to
 * GameData and redrawn by ShowInfo, and navigation buttons that play the logo's hide animation
 * before opening another dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 主界面
/// </summary>
public partial class MainDlg
{
    public static MainDlg _instance;

    [Header("设置按钮off")]
    public GameObject setUpBtnOff;

    /// <summary>
    /// setUpBtnOff and setUpBtnOn are the closed and open states of one settings button; OnEnable
    /// and the SetUpBtn case keep exactly one of them active, together with SetUpInfo.
    /// </summary>
    [Header("设置按钮on")]
    [Header("设置的信息")]
    public GameObject SetUpInfo;
    public GameObject setUpBtnOn;

    [Header("音乐关闭横杠")]    
    public GameObject musicOff;

    [Header("音效关闭横杠")]
    public GameObject soundOff;

    [Header("震动关闭横杠")]
    public GameObject vibrateOff;

    [Header("Logo展示动画")]
    public Animation logoAnim;

    [Header("抖动的叹号")]
    public GameObject buttonTiShi;

    /// <summary>
    /// GetInfo(i).Price[1] from this config is read as the diamond price of tank i.
    /// </summary>
    public TankeConfig _tankeConfig;

    protected override void OnEnable()
    {             
        setUpBtnOff.SetActive(true);
        setUpBtnOn.SetActive(false);
        SetUpInfo.SetActive(false);

        // The flag lives on UI and is not reset here, so the intro animation plays once. Later
        // visits set the logo directly to scale 1 at local position (0, -210, 0).
        if (UI._instance.showLogoAnim == false)
        {
            UI._instance.showLogoAnim = true;
            logoAnim.Play("LogoAmin");
        }
        else
        {
            logoAnim.transform.localScale = new Vector3(1, 1, 1);
            logoAnim.transform.localPosition = new Vector3(0,-210,0);
        }
       
        // The null check lets the menu open when no ad tool exists.
        if (ShowAdTool._instance != null)
        {
            ShowAdTool._instance.ShowAdUnity("Banner",1);
        }

        int diamonds = GameData.Instance.GetInt("diamonds", 0);
        bool player1 = GameData.Instance.GetBool("player1", false);
        bool player2 = GameData.Instance.GetBool("player2", false);
        bool player3 = GameData.Instance.GetBool("player3", false);
        bool player4 = GameData.Instance.GetBool("player4", false);
        bool player5 = GameData.Instance.GetBool("player5", false);

        // Scans tanks 1 to 5 and stops at the first one not owned, taking its price. For example,
        // with tank 1 owned, tank 2 not owned, a price of 200 and 250 diamonds, the hint is shown.
        // If all five are owned, diamonds1 stays 0.
        int diamonds1 = 0;
        for (int i = 1; i < 6; i++)
        {
            bool p = GameData.Instance.GetBool("player" + i, false);
            if (p == false)
            {
                diamonds1 = _tankeConfig.GetInfo(i).Price[1];
                break;                
            }
        }
        if (diamonds >= diamonds1)
        {
            buttonTiShi.SetActive(true);
        }
        else
        {
            buttonTiShi.SetActive(false);
        }

        // Runs after the affordability check, so it overrides it when every tank is owned and
        // diamonds1 was left at 0.
        if (player1 == true && player2 == true && player3 == true && player4 == true && player5 == true)
        {
            Debug.Log(11);
            buttonTiShi.SetActive(false);
        }
        // RunIngDlg._instance is set in RunIngDlg.Awake, which must have run before this menu is
        // enabled.
        RunIngDlg._instance.canvas.enabled = false;
        pos1 = new Vector3(480, 50, 0);
        pos2 = new Vector3(480, -50, 0);
        beginScale = new Vector3(1.2f, 1.2f, 1.2f);
        scale = new Vector3(1.6f, 1.6f, 1.6f);
        // Only indices 0, 1, 2 and 4 of objList are given a scale here; index 3 keeps its current
        // one.
        objList[0].transform.localScale = pos;
        objList[1].transform.localScale = pos;
        objList[2].transform.localScale = pos;
        objList[4].transform.localScale = beginScale;
        StartCoroutine(showInfo());
    }

    void Start()
    {
    }

    /// <summary>
    /// Cases match the clicked button's GameObject name, so renaming a button in the scene stops
    /// its case from running.
    /// </summary>
    public void onBtnLisenter(Button btn)
    {
        switch (btn.name)
        {
            case "StartBtn":
                break;
            //设置
            case "SetUpBtn":
                // The active state of setUpBtnOff stands for whether the panel is currently
                // closed.
                if (setUpBtnOff.activeInHierarchy)
                {
                    setUpBtnOff.SetActive(false);
                    setUpBtnOn.SetActive(true);
                    SetUpInfo.SetActive(true);
                    // Redraws the off bars when opening, so they show the current saved flags.
                    ShowInfo();
                }
                else 
                {
                    setUpBtnOff.SetActive(true);
                    setUpBtnOn.SetActive(false);
                    SetUpInfo.SetActive(false);
                }           
                break;
            case "musicBtn":
                // Each toggle is saved straight away under the same key name it has in UserData,
                // then ShowInfo redraws the bars.
                if (UserData._instance.musicBool)
                {
                    UserData._instance.musicBool = false;
                }
                else
                {
                    UserData._instance.musicBool = true;
                }
                GameData.Instance.SetBool("musicBool", UserData._instance.musicBool);
                ShowInfo();
                break;
            case "soundBtn":
                if (UserData._instance.soundBool)
                {
                    UserData._instance.soundBool = false;
                }
                else
                {
                    UserData._instance.soundBool = true;
                }
                GameData.Instance.SetBool("soundBool", UserData._instance.soundBool);
                ShowInfo();
                break;
            case "vibrateBtn":
                if (UserData._instance.vibrateBool)
                {
                    UserData._instance.vibrateBool = false;
                }
                else
                {
                    UserData._instance.vibrateBool = true;
                }
                GameData.Instance.SetBool("vibrateBool", UserData._instance.vibrateBool);
                ShowInfo();
                break;
            //商店
            case "ShopBtn":
                UI._instance.ShowDlg(DlgId.ShopDlg);          
                break;           
            case "btn_Start":
                {
                    // The next dialog opens from the callback given to UI.AnimListener with the
                    // same animation and clip name, so it appears only after LogoHide has been
                    // handled.
                    logoAnim.Play("LogoHide");
                    StartCoroutine(UI._instance.AnimListener(logoAnim, "LogoHide", () =>
                    {
                        UI._instance.ShowDlg(DlgId.RunIngDlg);
                    }));

                    break;
                }
            case "btn_Shop":
                {
                    logoAnim.Play("LogoHide");
                    StartCoroutine(UI._instance.AnimListener(logoAnim, "LogoHide", () =>
                    {
                        UI._instance.ShowDlg(DlgId.ShopDlg);
                    }));
                    break;
                }
            case "btn_Set":
                {
                    logoAnim.Play("LogoHide");
                    StartCoroutine(UI._instance.AnimListener(logoAnim, "LogoHide", () =>
                    {
                        UI._instance.ShowDlg(DlgId.SetDlg);
                    }));
                    break;
                }
            default:
                break;
        }
        
    }
    /// <summary>
    /// 展示设置界面的信息
    /// </summary>
    void ShowInfo()
    {        
        // UserData is refreshed before its flags are read, so the bars follow the state after the
        // save in onBtnLisenter.
        UserData._instance.Refresh();
        // A true flag shows the "off" bar, so true means that feature is switched off.
        if (UserData._instance.vibrateBool)
        {
            vibrateOff.SetActive(true);
        }
        else
        {
            vibrateOff.SetActive(false);
        }
        if (UserData._instance.soundBool)
        {
            soundOff.SetActive(true);
        }
        else
        {
            soundOff.SetActive(false);
        }
        if(UserData._instance.musicBool)
        {
            musicOff.SetActive(true);
        }
        else
        {
            musicOff.SetActive(false);
        }
    }

    
}
