/*
 * Holds the main dialog's menu pieces: the three scaled groups in objList, the logo and the start
 * button. Awake stores this object in the shared _instance field. Update passes the first three
 * groups to spo.SpoGUI every frame, each with its own colour. showInfo reveals the logo, the
 * button and four groups after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalveTia.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class MainDlg : UIBaseComp
{
    [Header("图片放大放小的..三个最外层的父类")]
    public List<GameObject> objList;
    [Header("LogO图片")]
    public GameObject logoImage;
    [Header("Start按钮")]
    public GameObject btn_Start;

    private GameObject operationPointer;
    private RectTransform content;
    private float posx = 0, yV = 0;
    int num;
    Vector3 pos = new Vector3(0, 0, 0);
    protected override void Awake()
    {
        _instance = this;
    }

    spoClass spo = new spoClass();
    Vector3 pos1, pos2,scale,beginScale;
    void Update()
    {
        spo.SpoGUI(objList[0].transform, pos1, scale, 40, new Color32(77, 219, 91, 225), new Vector3(2, 2, 2));
        spo.SpoGUI(objList[1].transform, pos2, scale, 40, new Color32(255, 231, 88, 225), new Vector3(2, 2, 2));
        spo.SpoGUI(objList[2].transform, pos1, scale, 40, new Color32(86, 171, 255, 225), new Vector3(2, 2, 2));
    }

    /// <summary>
    /// This is a coroutine and must be started with StartCoroutine. objList needs at least four
    /// entries or index 3 throws.
    /// </summary>
    IEnumerator showInfo()
    {
        yield return new WaitForSeconds(0.5f);
        logoImage.SetActive(true);
        btn_Start.SetActive(true);
        objList[0].SetActive(true);
        objList[1].SetActive(true);
        objList[2].SetActive(true);
        objList[3].SetActive(true);
    }
}
