/*
 * Runs the tank shop. On enable it closes the banner, shows the video-reward button when
 * UserData.haveVideo is "1", and builds one PlayerItem per tank config the first time, or
 * refreshes existing items. Update slowly spins the display base. BuyBtn compares saved diamonds
 * with payNum and either shows the not-enough panel or calls addPlayer. addPlayer marks buyId as
 * owned and current, deducts its price, and redraws items and the displayed tank. buyId and payNum
 * are read here but not set in this class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 商店界面
/// </summary>
public class ShopDlg : MonoBehaviour
{
    public static ShopDlg _instance;
    [Header("展示车辆的底座")]
    public Transform diZuo;

    /// <summary>
    /// Rotate turns 0.2 degrees per frame about local z, about 12 degrees per second at 60 fps.
    /// </summary>
    private Vector3 rotateAxis=new Vector3(0,0,1);

    [Header("坦克的图片")]
    public List<Sprite> TanKeImg;

    [Header("预制")]
    public GameObject playerItemObj;

    [Header("生成的预制挂载的父节点")]
    public Transform content;

    [Header("展示的坦克的模型")]
    public List<GameObject> showTanke;

    [Header("生成的预制放这个列表里面，方便下次进来刷新数据")]
    public List<PlayerItem> playerItemList;

    [Header("提示框")]
    public GameObject tiShi;

    [Header("展示的坦克的父几点")]
    public GameObject showPlayer;

    [Header("要购买的角色ID")]
    public int buyId;
    
    [Header("购买要花费的钻石")]
    public int payNum;

    [Header("要花钻石的数量")]
    public Text Num;

    [Header("看视频获得钻石按钮")]
    public GameObject adBtnObj;

    void Awake()
    {
        _instance = this;
    }
    void OnEnable()
    {
        ShowAdTool._instance.CloseBanner();
        if (UserData._instance.haveVideo == "1")
        {
            adBtnObj.SetActive(true);
        }
        else
        {
            adBtnObj.SetActive(false);
        }
        tiShi.SetActive(false);
        showPlayer.SetActive(true);
        // An empty content node means this is the first open, so the items are built.
        if (content.childCount == 0)
        {
            CreateItem();
        }
        else 
        {
            RefreshInfo();
        }
        // Runs after both branches, so newly created items and the displayed tank are refreshed
        // together.
        RefreshInfo();
        
    }
    void Start()
    {

    }
    void Update()
    {
        diZuo.Rotate(rotateAxis * 0.2f);
    }

    public void onBtnLisenter(Button btn)
    {
        switch (btn.name)
        {
            case "BackBtn":
                UI._instance.ShowDlg(DlgId.MainDlg);
                break;
            case "ExitBtn":
                tiShi.SetActive(false);
                showPlayer.SetActive(true);
                break;
            case "BuyBtn":
                int diamonds = GameData.Instance.GetInt("diamonds", 0);
                // A strict comparison: a balance equal to payNum allows the purchase.
                if (diamonds < payNum)
                {
                    Debug.LogError("弹钻石不足界面");
                    UI._instance.notEnoughTiShi.SetActive(true);
                }
                else 
                {
                    addPlayer();
                    UserData._instance.type = "player";
                    UI._instance.ShowAddPlayer.SetActive(true);
                }
                break;
            case "AdBtn":
                ShowAdTool._instance.ShowAdUnity("Video", 3, videoBack);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 生成商店的坦克的item
    /// </summary>
    private void CreateItem()
    {
        // Item i is built from config row i, and RefreshInfo calls Info with the same index, so
        // list order must match config order.
        playerItemList = new List<PlayerItem>();
        TankeConfig _tankeConfig = ConfigList.Instance.TankeConfig;
        for (int i = 0; i < _tankeConfig._TankeInfo.Count; i++)
        {
            GameObject obj = Instantiate(playerItemObj);
            obj.SetActive(true);
            // Setting transform.parent keeps world placement, so scale and local position are
            // reset right after.
            obj.transform.parent = content;
            obj.GetComponent<PlayerItem>().Info(i);
            playerItemList.Add(obj.GetComponent<PlayerItem>());
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(0,0,0);
        }       
    }

    /// <summary>
    /// 刷新坦克的购买信息，刷新展示的坦克的信息
    /// </summary>
    public void RefreshInfo()
    {
        for (int i = 0; i < showTanke.Count; i++)
        {
            // Only the model whose index equals nowPlayerID is shown.
            if (i ==UserData._instance.nowPlayerID)
            {
                showTanke[i].SetActive(true);
            }
            else
            {
                showTanke[i].SetActive(false);
            }
        }
        for (int i = 0; i < playerItemList.Count; i++)
        {
            playerItemList[i].Info(i);
        }
    }
    public void addPlayer()
    {
        // A buyId of 0 skips ownership and payment, but the shop is still redrawn and the prompt
        // closed.
        if (buyId!=0)
        {
            string player = "player" + buyId;
            // Ownership is written as both an int and a bool under the same key; MainDlg reads it
            // with GetBool.
            GameData.Instance.SetInt(player, 1);
            GameData.Instance.SetInt("nowPlayerID", buyId);
            GameData.Instance.SetBool(player, true);
            UserData._instance.Refresh();
            if (payNum!=0)
            {
                // The balance is re-read at purchase time; with 300 saved and payNum 200, 100 is
                // saved.
                int nums = GameData.Instance.GetInt("diamonds", 0);
                nums = nums - payNum;
                GameData.Instance.SetInt("diamonds", nums);
            }
            UserData._instance.Refresh();
        }
        RefreshInfo();
        Player._instance.RefreshShowTanke();
        tiShi.SetActive(false);
    }
    private void videoBack()
    {
        // Only sets UserData's reward type and amount and shows the panel; nothing is written to
        // GameData here.
        UserData._instance.type = "Diamonds";
        UserData._instance.addDiamondsNum = 100;
        UI._instance.ShowAddPlayer.SetActive(true);
    }
}
