/*
 * Moves the object back and forth along its local x axis between -distance and +distance at speed
 * units per second. It turns 180° about y when it reaches the left end and back to 0° at the right
 * end.
 */
using UnityEngine;

public class Yu : MonoBehaviour
{
    [Header("左右运动的速度")]
    public float speed = 1f;

    [Header("左右运动的距离")]
    public float distance = 18;

    private float radian;
    private float dsLeft = 100; [Header("左边距的坐标")] private Vector3 left = new Vector3(0, 0, 0);
    private float dsRight = 100; [Header("右边距的坐标")] private Vector3 right = new Vector3(0, 0, 0);
    private Vector3 v3 = new Vector3(0, 0, 0);
    [Header("是否向右，默认向右")]
    public bool rightBool=true;

    void Start()
    {
        left = new Vector3(-distance, transform.localPosition.y, transform.localPosition.z);
        right = new Vector3(distance, transform.localPosition.y, transform.localPosition.z);
        // With rightBool true the first target is the left end, -distance; false starts toward
        // +distance.
        if (rightBool)
        {
            v3 = left;
        }
        else
        {
            v3 = right;
        } 
    }
    void Update()
    {
        Move();
    }

    void Move()
    {
        dsLeft = (transform.localPosition - left).magnitude;
        dsRight = (transform.localPosition - right).magnitude;
        // MoveTowards lands exactly on the target, so the distance reaches 0 and the target flips.
        if (dsLeft <= 0)
        {
            v3 = right;
            transform.localRotation = Quaternion.Euler(0,180,0);
        }
        if (dsRight <= 0)
        {
            v3 = left; transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

        transform.localPosition = Vector3.MoveTowards(transform.localPosition, v3, speed * Time.deltaTime);
    }
}
