/*
 * Drives one entry of the tank shop list. Info(i) binds the entry to tank id i, reading its name
 * and price from TankeConfig, its sprite from ShopDlg.TanKeImg, and whether it is unlocked from
 * the saved bool "player"+i. Update keeps the selected mark in step with UserData.nowPlayerID
 * every frame. onBtnLisenter either opens the shop's purchase prompt or makes this tank the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerItem : MonoBehaviour
{
    [Header("已经选中的按钮")]
    public GameObject okBtn;
    [Header("坦克的名字")]
    public Text tankeName;
    [Header("显示的坦克的图片")]
    public Image tankeImg;
    [Header("选择按钮")]
    public GameObject choiceBtn;
    [Header("购买按钮")]
    public GameObject butBtn;
    [Header("需要的钻石的数量")]
    public Text num;
    [Header("当前自己的ID")]
    public int myId;
    [Header("钻石图片")]
    public GameObject diamondsImg;
    [Header("需要的钻石的数量")]
    public int payNum;
    void Update()
    {
        if (UserData._instance.nowPlayerID == myId)
        {
            butBtn.SetActive(false);
            okBtn.SetActive(true);
        }
        else 
        {
            okBtn.SetActive(false);
        }
    }

    public void Info(int i) 
    {
        TankeConfig msg = ConfigList.Instance.TankeConfig;
        bool open = GameData.Instance.GetBool("player" + i);
        myId = i;
        if (open)
        {
            butBtn.SetActive(false);
            choiceBtn.SetActive(true);
        }
        tankeName.text = msg.GetInfo(i).Name;
        // Price[0] selects the currency and Price[1] the amount. With Price = {1, 50} the diamond
        // icon shows and the text reads 50, shifted 13 units right to clear the icon; any other
        // first value hides the icon and appends 元.
        if (msg.GetInfo(i).Price[0] == 1)
        {
            diamondsImg.SetActive(true);
            num.transform.localPosition = new Vector3(13, 0, 0);
            num.text = "" + msg.GetInfo(i).Price[1];
        }
        else
        {
            diamondsImg.SetActive(false);
            num.transform.localPosition = new Vector3(0,0, 0);
            num.text = "" + msg.GetInfo(i).Price[1]+"元";
        }
        tankeImg.sprite = ShopDlg._instance.TanKeImg[i];
        payNum= msg.GetInfo(i).Price[1];
        if (UserData._instance.nowPlayerID != myId)
        {
            string key = "player" + i;
            if (GameData.Instance.GetBool(key))
            {
                choiceBtn.SetActive(true);
            }
        }
    }

    public void onBtnLisenter(Button btn)
    {
        switch (btn.name)
        {
            case "BuyBtn":
                {
                    ShopDlg._instance.Num.text =""+payNum;
                    ShopDlg._instance.payNum = payNum;
                    ShopDlg._instance.buyId = myId;
                    ShopDlg._instance.tiShi.SetActive(true);
                    break;
                }
            case "ChoiceBtn":
                {
                    // Saving nowPlayerID first matters, since UserData.Refresh reloads it from
                    // GameData before the shop and player views redraw.
                    GameData.Instance.SetInt("nowPlayerID",myId);
                    UserData._instance.Refresh();
                    ShopDlg._instance.RefreshInfo();
                    Player._instance.RefreshShowTanke();
                    break;
                } 
        }
    }
}
