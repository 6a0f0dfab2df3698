/*
 * Pressing down on this element plays the main dialog's LogoHide clip and passes a callback to
 * UI's AnimListener, which then opens the RunIngDlg dialog; pointer-up and pointer-exit do
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class OnButtonPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    void Update()
    {

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        MainDlg._instance.logoAnim.Play("LogoHide");
        StartCoroutine(UI._instance.AnimListener(MainDlg._instance.logoAnim, "LogoHide", () =>
        {
            btnBack();
        }));
    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }
    void btnBack()
    {
        UI._instance.ShowDlg(DlgId.RunIngDlg);
    }
}
