/*
 * Plays the reward box opening for either a tank or diamonds, chosen by UserData.type. OnEnable
 * hides every result element, plays ShowNewAnim and, in the AnimListener callback, shows the tank
 * sprite for nowPlayerID or the diamond count, then the OK button. Pressing OK for diamonds plays
 * AddDiamondAnim and adds addDiamondsNum to the saved total only in its callback; for a tank the
 * panel closes at once. Both paths reopen the shop's showPlayer panel when a ShopDlg exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowAddPlayer : MonoBehaviour
{
    [Header("盒子炸开的动画")]
    public Animation ShowNewAnim;
    [Header("钻石")]
    public GameObject ShowDiamonds;
    [Header("钻石动画")]
    public Animation ShowDiamondsAmin;
    [Header("坦克")]
    public GameObject ShowTanke;
    [Header("坦克展示动画")]
    public Animation ShowTankeAmin;
    [Header("钻石增加")]
    public GameObject AddDiamond;
    [Header("钻石增加动画")]
    public Animation AddDiamondAnim;
    [Header("确定按钮")]
    public GameObject OkBtn;
    [Header("钻石的数量")]
    public Text DiamondsText;
    int num;
    [Header("显示对应的坦克的图片")]
    public List<Sprite> showTanke;
    [Header("坦克")]
    public Image TankeImg;
    private void OnEnable()
    {
        ShowDiamonds.SetActive(false);
        ShowTanke.SetActive(false);
        AddDiamond.SetActive(false);
        OkBtn.SetActive(false);
        ShowNewAnim.Play("ShowNewAnim");
        StartCoroutine(UI._instance.AnimListener(ShowNewAnim, "ShowNewAnim", () =>
          {
              // Only the exact string "player" picks the tank; any other type value is treated as
              // a diamond reward.
              if (UserData._instance.type == "player")
              {
                  ShowTanke.SetActive(true);
                  ShowTankeAmin.Play("ShowDiamonds");
                  // showTanke is indexed by tank id, so it needs an entry for every id nowPlayerID
                  // can hold.
                  TankeImg.sprite = showTanke[UserData._instance.nowPlayerID];
              }
              else
              {
                  ShowDiamonds.SetActive(true);
                  ShowDiamondsAmin.Play("ShowDiamonds");
                  DiamondsText.text = "钻石X" + UserData._instance.addDiamondsNum; 
              }

              OkBtn.SetActive(true);
          }));
    }
    void Start()
    {

    }
    public void onBtnLisenter(Button btn)
    {
        switch (btn.name)
        {
            case "OkBtn":   
                {
                    OkBtn.SetActive(false);
                    if (UserData._instance.type != "player")
                    {
                        ShowDiamonds.SetActive(false);
                        AddDiamond.SetActive(true);
                        AddDiamondAnim.Play("AddDiamondAnim");
                        StartCoroutine(UI._instance.AnimListener(AddDiamondAnim, "AddDiamondAnim", () =>
                        {
                            // The diamonds are credited only inside the add animation's callback;
                            // deactivating the panel earlier stops the coroutine and skips the
                            // reward.
                            UserData._instance.addDiamonds(UserData._instance.addDiamondsNum);
                            if (ShopDlg._instance != null)
                            {
                                ShopDlg._instance.showPlayer.SetActive(true);
                            }
                            gameObject.SetActive(false);
                        }));
                    }
                    else 
                    {
                        if (ShopDlg._instance != null)
                        {
                            ShopDlg._instance.showPlayer.SetActive(true);
                        }
                        gameObject.SetActive(false);
                    }
                    break;
                }
        }
    }
}
