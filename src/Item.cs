/*
 * A caged item, either a diamond or a box, with a cat inside. OnEnable shows the part that matches
 * itemType and puts the cat back on Idle. PlayAnim chains the cage burst and then the cat
 * animation through UI.AnimListener coroutines, hides the visuals, and finally calls the given
 * callback, such as Bullet's DiamondsBank or BoxBack. PlayDiamonds plays the diamond burst and
 * then awards a random number of diamonds.
 */
using System;
using UnityEngine;

/// <summary>
/// 道具的类
/// </summary>
public class Item : MonoBehaviour
{
    #region 变量

    [Header("道具的类型0--钻石，1----宝箱")]
    public int itemType;

    [Header("钻石")]
    public GameObject diamonds;

    [Header("宝箱")]
    public GameObject box;

    [Header("笼子炸开动画")]
    public Animation longziAnin;

    [Header("钻石炸开动画")]
    public Animation diamondsZhaKaiAnim;

    [Header("猫的动画")]
    public Animation maoAmin;

    #endregion 变量

    #region 基类方法

    /// <summary>
    /// 数据的更新刷新
    /// </summary>
    private void OnEnable()
    {
        //初始化猫的动画
        maoAmin.gameObject.SetActive(true);
        maoAmin.Play("Idle");

        diamondsZhaKaiAnim.gameObject.SetActive(false);
        // An itemType other than 0 or 1 leaves both the diamond and the box in whatever state they
        // were last in.
        if (itemType == 0)
        {
            diamonds.SetActive(true);
            box.SetActive(false);
        }
        if (itemType == 1)
        {
            diamonds.SetActive(false);
            box.SetActive(true);
        }
    }

    private void Update()
    {
    }

    #endregion 基类方法

    #region 方法

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnim(Action act = null)
    {
        longziAnin.gameObject.SetActive(true);
        AudioManager.Instance.PlayAudioSourceSui("Sui");
        longziAnin.Play("ZhaKai");
        // The nested callback starts the cat animation only after ZhaKai has finished, and act
        // runs only after that second animation finishes.
        StartCoroutine(UI._instance.AnimListener(longziAnin, "ZhaKai", () =>
        {
            maoAmin.Stop("Idle");
            maoAmin.gameObject.SetActive(true);
            maoAmin.Play("Zhuang");
            StartCoroutine(UI._instance.AnimListener(maoAmin, "Zhuang", () =>
            {
                longziAnin.gameObject.SetActive(false);
                maoAmin.gameObject.SetActive(false);
                diamondsZhaKaiAnim.gameObject.SetActive(false);
                if (act != null)
                    act();
            }));
        }));
    }

    /// <summary>
    /// 宝石动画
    /// </summary>
    public void PlayDiamonds()
    {
        diamondsZhaKaiAnim.gameObject.SetActive(true);
        diamondsZhaKaiAnim.Play("DiamondsZhaKai");
        StartCoroutine(UI._instance.AnimListener(diamondsZhaKaiAnim, "DiamondsZhaKai", () =>
        {
            // The int upper bound is excluded, so 4 to 19 diamonds are awarded.
            int ran = UnityEngine.Random.Range(4, 20);
            UserData._instance.addDiamonds(ran);
            UserData._instance.Refresh();
        }));
    }


    #endregion 方法
}
