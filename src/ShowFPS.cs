/*
 * Caps the frame rate at 60 and shows frames per second, averaged over windows of at least
 * UpdateInterval seconds of real time.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowFPS : MonoBehaviour
{


    public float UpdateInterval = 0.5F;
    private float _lastInterval;
    private int _frames = 0;
    private float _fps;
    public Text FPS;
    void Start()
    {
        Application.targetFrameRate = 60;
        _lastInterval = Time.realtimeSinceStartup;
        _frames = 0;
    }

    void Update()
    {
        ++_frames;
        if (Time.realtimeSinceStartup > _lastInterval + UpdateInterval)
        {
            // With 31 frames over 0.52 seconds this gives about 59.62, shown with two decimals.
            _fps = _frames / (Time.realtimeSinceStartup - _lastInterval);
            _frames = 0;
            _lastInterval = Time.realtimeSinceStartup;
        }
        FPS.text = _fps.ToString("f2");
    }
}
