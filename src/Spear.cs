/*
 * A thrown spear that launches along its facing, then on its first qualifying trigger contact
 * freezes, sticks to what it hit and damages the player. A coroutine handles the hit after 0.05
 * seconds and destroys the spear one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Spear : MonoBehaviour
{
    private Rigidbody2D rigidBody2D;
    private bool disable;
    public float DamageToGive = 10f;

    void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        // The x force follows transform.up.x while y is a fixed .7, both scaled by 22, giving a
        // flat arc.
        rigidBody2D.AddForce(new Vector2(transform.up.x * 21, .7f) * 22);

        if (transform.up.x > 0)
        {
            transform.localScale = new Vector3(-0.2f, 0.2f, 0.2f);
        }

    }

    void Update()
    {
        if (rigidBody2D == null) { return; }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (disable) { return; }
        // Contacts with these two named objects are ignored and leave the spear armed.
        if (other.name == "Asa" || other.name == "Player Flag")
            return;
        // Setting this before the delay makes later contacts during the wait ignored.
        disable = true;
        StartCoroutine(Disable(other));

    }

    IEnumerator Disable(Collider2D other)
    {
        yield return new WaitForSeconds(0.05f);
        Destroy(this.gameObject, 1);
        rigidBody2D.velocity = Vector3.zero;
        rigidBody2D.bodyType = RigidbodyType2D.Static;
        Destroy(rigidBody2D);
        if (other.tag == "Player")
        {
            transform.SetParent(other.transform.GetChild(0).transform);
            GameObject player = other.gameObject;
            Carpet.PlayerHealth playerHealth = player.GetComponent<Carpet.PlayerHealth>();
            playerHealth.TakeDamage(DamageToGive);
        }
        else if (other.name == "hashem")
        {
            transform.SetParent(other.transform);
            GameObject player = other.gameObject;
            Carpet.PlayerHealth playerHealth = player.GetComponentInParent<Carpet.PlayerHealth>();
            playerHealth.TakeDamage(DamageToGive);
        }
    }
}
