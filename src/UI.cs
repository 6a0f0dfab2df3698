/*
 * Singleton UI controller that keeps one dialog from DlgList active at a time, using DlgId as the
 * index. Awake sets the static instance before OnEnable opens MainDlg. Each frame, Update shows
 * the shooting overlay only while the main or running dialog is active, and it checks Escape to
 * call ShowAdTool's exit. AnimListener is a coroutine that waits until a named animation stops and
 * then runs an optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public static UI _instance;
    [Header("界面列表")]
    public List<GameObject> DlgList;
    [Header("射击屏幕检测Dlg")]
    public GameObject ShootingDlg;
    [Header("是否第一次进来")]
    public bool showLogoAnim;
    [Header("奖励钻石界面跑的时候专用")]
    public GameObject showNewInfo;
    [Header("钻石不足界面")]
    public GameObject notEnoughTiShi;
    [Header("奖励界面")]
    public GameObject ShowAddPlayer;
    private void Awake() {
        _instance = this;
    }
    private void OnEnable() {
        ShowDlg(DlgId.MainDlg);
    }
    private void Start() {
    }

    private void Update()
    {
        // Shooting input stays on only while the main or the run dialog is active.
        if(DlgList[(int)DlgId.MainDlg].activeInHierarchy || DlgList[(int)DlgId.RunIngDlg].activeInHierarchy)
        {
            ShootingDlg.SetActive(true);
        }
        else
        {
            ShootingDlg.SetActive(false);
        }
        ExitGame();
    }
    public void ExitGame()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.LogError("退出...");
            ShowAdTool._instance.DoExit();
        }
    }
    public void onBtnLisenter(Button btn)
    {
    }
    public void ShowDlg(DlgId dlgId)
    {
        // Every entry except dlgId is deactivated. For example, ShowDlg(DlgId.ShopDlg) activates
        // index 4 and hides all the others.
        for (int i = 0; i < DlgList.Count;i++)//界面开关
        {
            if(i == (int)dlgId)
            {
                DlgList[i].SetActive(true);
            }
            else
            {
                DlgList[i].SetActive(false);
            }
        }
    }
    public IEnumerator AnimListener(Animation anim,string animName,Action act = null)
    {
        // Polls once per frame until the clip stops playing, then invokes act if it was given.
        while (true) {
            if (anim.IsPlaying(animName))
                yield return null;
            else {
                if (act != null)
                    act();
                break;
            }
        }
    }
}
