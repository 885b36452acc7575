/*
 * Periodically drops a spawned object when the player is horizontally close. InvokeRepeating calls
 * Drop every timeBetweenAttack seconds, starting after the same delay. Each call plays the door
 * sound and animation, spawns kamva at this transform and destroys the copy after 3 seconds.
 */
using UnityEngine;

public class DropBox : MonoBehaviour
{
    public GameObject kamva;
    public float timeBetweenAttack = 2.5f;
    public float range = 5f;

    private Animator anim;
    private float currentTime;
    private GameObject player;
    private AudioSource audio;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        currentTime = Time.time;
        player = GameObject.FindGameObjectWithTag("Player");
        InvokeRepeating("Drop",timeBetweenAttack,timeBetweenAttack);
    }

    void Drop()
    {
        if (player == null)
        {
            // Looks the player up again in case they were absent at start or have been destroyed.
            player = GameObject.FindGameObjectWithTag("Player");
        }
        // Only horizontal distance counts. With range 5, a player 6 units to either side gets no
        // drop.
        if (!player || Mathf.Abs(player.transform.position.x - transform.position.x) > range)
            return;
        OpenDoor();
        GameObject inst = Instantiate(kamva, transform.position, transform.rotation);
        Destroy(inst,3);
    }

    public void OpenDoor()
    {
        audio.Play();
        anim.SetTrigger("open");
    }
}
