/*
 * Swims the object back and forth at constant speed between the x positions of its parent's first
 * two children, keeping its own height. On the return leg it is turned 180 degrees about y so that
 * it faces the other way.
 */
using UnityEngine;

/// <summary>
/// Makes clicks in the scene view select this object rather than one of its children.
/// </summary>
[SelectionBaseAttribute]
public class FishMovement : MonoBehaviour
{
    public float speed = .6f;
    private Vector3 pointA;
    private Vector3 pointB;
    private bool flag = true;

    void Start()
    {
        pointA = transform.parent.GetChild(0).position;
        pointB = transform.parent.GetChild(1).position;
        pointA.y = transform.position.y;
        pointB.y = transform.position.y;
    }

    void FixedUpdate()
    {
        var dis = speed * Time.deltaTime;

        if (flag)
        {
            transform.position = Vector3.MoveTowards(transform.position, pointB, dis);
            // MoveTowards stops exactly on the target, so the equality holds and the direction
            // flips.
            flag = (transform.position == pointB) ? false : true;
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, pointA, dis);
            flag = (transform.position == pointA) ? true : false;
            transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
    }
}
