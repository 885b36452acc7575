/*
 * Once the object has fallen faster than 4 units per second, any trigger contact destroys it 0.3 s
 * later. The falling flag is never cleared.
 */
using UnityEngine;

public class DestroyBox : MonoBehaviour
{
    private Rigidbody2D rigidBody2D;
    private bool flag = false;

    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (flag == false)
        {
            if (rigidBody2D.velocity.y < -4)
            {
                flag = true;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (flag)
        {
            Destroy(gameObject, 0.3f);
        }
    }
}
