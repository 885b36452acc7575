using UnityEngine;

/// <summary>
/// Shows or hides this part by its distance to the player, checked every half second.
/// </summary>
public class ManageView : MonoBehaviour
{

    private Transform player;

    void Start()
    {
        // A coroutine or invoke on an inactive object stops, so this repeats only while the part
        // is active.
        InvokeRepeating("MakeVisible", 0, 0.5f); //The next function checks every 0.5 seconds is the player near the parts of the object
    }

    /*skyway is a huge object, which consists of small parts. 
     * Each part of the object has a separate component "ManageView". To make this a huge object visible, 
     * there is a function that cyclically checks the distance to the player and controls the activity of each part*/
    private void MakeVisible()
    {
        /*is the player in the scene*/
        if (!player)
        {
            // Finding waits a tick, so the first real check comes half a second later.
            if (GameObject.FindGameObjectWithTag("Player"))
                player = GameObject.FindGameObjectWithTag("Player").transform;
            return;
        }

        /*Determine the distance between the player and the piece of the object*/
        float dist = Vector3.Distance(player.position, transform.position);
        /*if the distance is greater than (15), the piece of the object will be deactivated*/
        if (dist <= 15)
        {
            // Checks activeSelf so SetActive is only called on a change.
            if (!gameObject.activeSelf)
            {
                /*We make visible an object part*/
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                /*We make invisible an object part*/
                gameObject.SetActive(false);
            }
        }
    }
}
