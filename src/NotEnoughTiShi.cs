/*
 * Closes its own panel when the button named ExitBtn is clicked; any other button name passed to
 * onBtnLisenter does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class NotEnoughTiShi : MonoBehaviour
{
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
            case "ExitBtn":
                {
                    gameObject.SetActive(false);
                    break;
                }
        }
    }
}
