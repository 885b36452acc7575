/*
 * Fades a platform away when the player lands on it and brings it back after reloadTime. At alpha
 * 0 the collider is turned into a trigger rather than disabled, so the player falls through. On
 * return, the sprite fades up to its starting alpha rather than to 1.
 */
using UnityEngine;

public class DestructionPlatform : MonoBehaviour
{
    private bool isDestruction = false;
    public float destructionTime = 0.2f;
    public float reloadTime = 5;
    private SpriteRenderer sp;
    private float currentTime;
    private BoxCollider2D boxCollider;
    private float startFade;

    void Awake() {
        sp = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();

        // Saved so that a platform authored as semi-transparent returns to that alpha.
        startFade = sp.color.a;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!isDestruction && coll.gameObject.tag == "Player")
        {
            Destruction();

        }
    }

    void Destruction()
    {
        isDestruction = true;
        currentTime = Time.time;
        // The fade out always starts from alpha 1, whatever startFade is.
        iTween.ValueTo(gameObject,
            iTween.Hash(
                "from", 1,
                "to", 0,
                "time", destructionTime,
                "onupdatetarget", gameObject,
                "onupdate", "FadeOutPlatform",
                "easetype", iTween.EaseType.easeOutQuad
            ));
    }

    void Update()
    {
        if (isDestruction && Time.time - currentTime > reloadTime)
        {
            isDestruction = false;
            boxCollider.enabled = true;
            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", startFade,
                    "time", destructionTime,
                    "onupdatetarget", gameObject,
                    "onupdate", "FadeInPlatform",
                    "easetype", iTween.EaseType.easeOutQuad
                ));
        }
    }

    void FadeOutPlatform(float val)
    {
        var tempColor = sp.color;
        tempColor.a = val;
        sp.color = tempColor;
        if (val == 0)
        {
            // As a trigger, the collider still reports overlaps but no longer supports the player.
            boxCollider.isTrigger = true;
        }
    }

    void FadeInPlatform(float val)
    {
        var tempColor = sp.color;
        tempColor.a = val;
        sp.color = tempColor;
        // The collider becomes solid again only when the tween value lands exactly on startFade.
        if (val == startFade)
        {
            boxCollider.isTrigger = false;
        }
    }
}
