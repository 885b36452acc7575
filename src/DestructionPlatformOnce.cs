/*
 * Fades a platform out and destroys it the first time the player collides with it. The collision
 * sets isDestruction, then iTween drives a value from 1 to 0 over destructionTime seconds. Each
 * update calls FadeOutPlatform, which writes that value to the sprite's alpha; when the value
 * reaches 0, the object is destroyed.
 */
using UnityEngine;

public class DestructionPlatformOnce : MonoBehaviour
{
    private SpriteRenderer sp;
    public float destructionTime = 0.2f;
    private float currentTime;
    private bool isDestruction;
    private float startFade;

    private void Awake()
    {
        sp = GetComponent<SpriteRenderer>();
        startFade = sp.color.a;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (!isDestruction && coll.gameObject.tag == "Player")
        {
            Destruction();
        }
    }

    private void Destruction()
    {
        isDestruction = true;
        currentTime = Time.time;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", destructionTime, "onupdatetarget", gameObject, "onupdate", "FadeOutPlatform", "easetype", iTween.EaseType.easeOutQuad));
    }

    private void FadeOutPlatform(float val)
    {
        Color tmp = sp.color;
        tmp.a = val;
        sp.color = tmp;
        if (val == 0)
        {
            Destroy(gameObject);
        }
    }
}
