/*
 * Each frame, turns the space key or a single touch into BulletAdmin's shooting flag. Firing is
 * allowed only when neither player move flag is set, the pagoda is not rising and has finished
 * rising, bullets remain and the obstacle has finished rising.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 射击界面
/// </summary>
public class ShootingDlg : MonoBehaviour
{
    private Player _player;
    private PagodaParent _pagodaParent;
    void Start()
    {
        // Player and PagodaParent instances must exist by the time Start runs; they are cached
        // once.
        _player = Player._instance;
        _pagodaParent = PagodaParent._instance;
    }
    void Update()
    {
        CheckInput();
    }
    /// <summary>
    /// 监测屏幕的输入
    /// </summary>
    void CheckInput()
    {
        // This branch always writes the flag, so releasing space stops shooting.
        if (Input.GetKey(KeyCode.Space))
        {
            if (_player.moveBool1 == false && _player.moveBool2 == false && _pagodaParent.pagodaUpBool == false && _pagodaParent.pagodaUpOver == true && BulletAdmin._instance.bulletNum>0
                && UserData._instance.obstacleUpOver == true)
            {
                BulletAdmin._instance.shooting = true;
            }
            else
            {
                BulletAdmin._instance.shooting = false;
            }

        }
        else
        {
            BulletAdmin._instance.shooting = false;
        }

        // Runs after the key check and overrides it only with exactly one touch; with zero or
        // several touches the keyboard result stands.
        if (Input.touchCount == 1)
        {
            Debug.Log("按住...");
            if (_player.moveBool1 == false && _player.moveBool2 == false && _pagodaParent.pagodaUpBool == false && _pagodaParent.pagodaUpOver == true && BulletAdmin._instance.bulletNum > 0
                && UserData._instance.obstacleUpOver == true)
            {
                BulletAdmin._instance.shooting = true;
            }

            else
            {
                BulletAdmin._instance.shooting = false;
            }
        }
    }
}
