/*
 * Every reloadTime seconds, spawns the ball prefab at this object's pose, kicks it leftward with
 * an impulse and destroys it three seconds later.
 */
using UnityEngine;

public class BallBox : MonoBehaviour
{
    public GameObject ball;
    public float reloadTime = 2;

    void Start()
    {
        InvokeRepeating("Instance", 0, reloadTime);
    }

    void Instance()
    {
        GameObject newBall = Instantiate(ball, this.transform.position, this.transform.rotation) as GameObject;
        Rigidbody2D rigidbody = newBall.GetComponent<Rigidbody2D>();
        rigidbody.AddForce(new Vector2(-2, 0), ForceMode2D.Impulse);
        Destroy(newBall, 3);
    }
}
