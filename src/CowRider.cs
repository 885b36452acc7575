/*
 * Charges a cow rider back and forth between the sibling points "Point A" and "Point B". It starts
 * disabled and enables itself after 2 s in Arena scenes, or 8 s otherwise. Every timeBetweenAttack
 * seconds, Update starts Attack, which plays a wind-up for bullingTime and then sets attack.
 * FixedUpdate then moves toward the current target point, and on arrival it clears attack, flips
 * the facing scale and swaps the target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CowRider : MonoBehaviour
{
	public float speed = 3f;
	public float timeBetweenAttack = 10f;
	public float bullingTime = 0.5f;

	[HideInInspector]
	public bool attack;
	[HideInInspector]
	public bool bulling;

	Transform pointA;
	Transform pointB;
	float currentTime;
	Animator anim;
	/// <summary>
	/// When false, the next charge heads to Point A; when true, it heads to Point B.
	/// </summary>
	bool flag;
	AudioSource audio;

	void Start ()
	{
		pointA = transform.parent.FindChild ("Point A");
		pointB = transform.parent.FindChild ("Point B");
		anim = GetComponent<Animator> ();
		audio = GetComponent<AudioSource> ();
		enabled = false;

		if (SceneManager.GetActiveScene().name.StartsWith("Arena")) {
			timeBetweenAttack = 7f;
			Invoke ("StartBoss", 2f);
		} else {
			Invoke ("StartBoss", 8f);
		}
	}

	void StartBoss ()
	{
		enabled = true;
	}

	void Update ()
	{
		// currentTime starts at 0. For example, in an Arena scene the script enables at 2 s, but
		// the first charge waits until Time.time passes 7.
		if (currentTime + timeBetweenAttack < Time.time) {
			currentTime = Time.time;
			StartCoroutine (Attack ());
		}
	}

	void FixedUpdate ()
	{
		if (!attack) {
			return;
		}
		float step = speed * Time.deltaTime;

		if (flag) {
			transform.position = Vector3.MoveTowards (transform.position, pointB.position, step);
			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			if (transform.position == pointB.position) {				
				flag = attack = false;
				anim.SetBool ("attack", false);
				transform.localScale = new Vector3 (0.22f, transform.localScale.y, transform.localScale.z);
			}
		} else {		
			transform.position = Vector3.MoveTowards (transform.position, pointA.position, step);
			if (transform.position == pointA.position) {
				flag = true;
				attack = false;
				anim.SetBool ("attack", false);
				transform.localScale = new Vector3 (-0.22f, transform.localScale.y, transform.localScale.z);
			}
		}
	}

	IEnumerator Attack ()
	{
		bulling = true;
		
		if (!flag) {
			anim.SetTrigger ("bulling");
		} else {
			anim.SetTrigger ("bulling1");
		}

		audio.Play ();
        
		yield return new WaitForSeconds (bullingTime);
		bulling = false;
		anim.SetBool ("attack", true);
        attack = true;

    }
}
