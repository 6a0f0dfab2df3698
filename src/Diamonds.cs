/*
 * Shows UserData's diamond count in a UI Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Diamonds : MonoBehaviour
{
    [Header("钻石数量")]
    public Text DiamondsNum;

    private void Start()
    {

    }

    private void Update()
    {
        DiamondsNum.text = UserData._instance.diamonds + "";
    }
}
