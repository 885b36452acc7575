/*
 * Keeps this object at the horizontal offset from the main camera measured at Start, while its y
 * and z stay where they are.
 */
using UnityEngine;

public class MovePartcleWithCamera : MonoBehaviour
{
    private GameObject camera;
    private Vector3 diff;
    private void Start()
    {
        camera = Camera.main.gameObject;
        diff = transform.position - camera.transform.position;
    }

    private void Update()
    {
        Vector3 pos = transform.position;
        pos.x = camera.transform.position.x + diff.x;
        transform.position = pos;
    }

}
