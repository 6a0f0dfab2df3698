/*
 * Counts phone shakes. Each frame it compares the accelerometer's y reading with the previous
 * frame's reading. A rise larger than distance vibrates the device and increments shakeTime, at
 * most once per second.
 */
using UnityEngine;

public class mobileShake : MonoBehaviour
{
    private float old_y;
    private float new_y;
    private float max_y;
    private float min_y;
    public float distance = 0.3f;
    public int shakeTime;
    private float timer;
    private float d_y;
    void Start()
    {
    }
    void Update()
    {
        timer += Time.deltaTime;
        new_y = Input.acceleration.y;
        d_y = new_y - old_y;
        old_y = new_y;
        if (d_y > distance && timer > 1)
        {
            shakeTime++;
            timer = 0;
            Handheld.Vibrate();
        }
    }
}
