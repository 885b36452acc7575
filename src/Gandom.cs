/*
 * A pickup that, on contact with the player, spawns seed icons under the HUD Canvas and
 * deactivates itself. An object tagged Gandom removes its first two children and spawns five icons
 * 0.02 s apart; any other tag spawns one. The collider is switched off so the pickup cannot fire
 * twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gandom : MonoBehaviour
{
    public GameObject SeedImage;

    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (gameObject.tag == "Gandom")
            {
                Destroy(transform.GetChild(0).gameObject);
                Destroy(transform.GetChild(1).gameObject);

                StartCoroutine(AddSeedIcon(5));
            }
            else
            {
                Destroy(gameObject);
                StartCoroutine(AddSeedIcon(1));

                gameObject.SetActive(false);
            }
            GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    IEnumerator AddSeedIcon(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject g = Instantiate(SeedImage, transform.position, transform.rotation);
            g.transform.SetParent(GameObject.Find("HUD Canvas").transform, true);
            g.transform.localScale = new Vector3(1, 1, 1);
            // The last icon yields only one frame instead of waiting, so five icons take four 0.02
            // s gaps.
            if ((i + 1) == count)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(0.02f);
            }
        }
        gameObject.SetActive(false);
    }
}
