/*
 * Spins its object about the z axis unless paused, subtracting speed times frame time each frame,
 * so a speed of 90 turns it a quarter turn per second.
 */
using UnityEngine;

public class RotateChallenge : MonoBehaviour
{
    public DirectionRotate direction = DirectionRotate.Right;
    public float speed = 1;

    public GameObject object1;
    public GameObject object2;
    public GameObject object3;

    public bool isPause = false;

    float rangeCoordinateX;
    float rangeCoordinatey;
    
    void Start()
    {
    }

    void Update()
    {
        if (!isPause)
        {
            transform.localEulerAngles -= new Vector3(0, 0, Time.deltaTime * speed);
        }
    }
}
