/*
 * Launches the player upward when they touch a spring, then stays inactive for about half a second
 * before it can launch again. Each launch triggers the jump animation and plays a randomly chosen
 * clip.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class Coile : MonoBehaviour
{
    public float jumpForce = 10f;

	public AudioClip[] clip;

	private Animator anim;
	private AudioSource audioSource;
    private ProCamera2D proCamera2D;

	private float time = 0.5F;
	private bool active = true;
    
	// Use this for initialization
	void Start()
    {
		anim = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
        proCamera2D = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ProCamera2D>();
	}
	
	// Update is called once per frame
	void Update()
	{
        
		// On reactivation it also moves the camera's vertical follow smoothness one small step
		// toward 0.
		if (time + 0.5F < Time.time && active == false)
		{
            
            proCamera2D.VerticalFollowSmoothness = Mathf.Lerp(proCamera2D.VerticalFollowSmoothness, 0, Time.deltaTime);
            time = Time.time;
            active = true;

        }
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			if (active == true)
			{
				// Sets the velocity outright, replacing any fall speed.
				other.GetComponent<Rigidbody2D>().velocity = new Vector2(0, jumpForce);
				anim.SetTrigger("Jump");
				active = false;
				time = Time.time;
				// clip needs at least one entry.
				audioSource.clip = clip[Random.Range(0, clip.Length)];
				audioSource.Play();
			}
		}
	}
}
