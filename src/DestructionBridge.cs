/*
 * Makes a platform crumble when the player lands on it and come back later. Destruction fades the
 * sprite from 1 to 0 over destructionTime and disables the collider at 0. Update waits reloadTime
 * from the start of the fade, then re-enables the collider and fades the sprite back to 1.
 */
using UnityEngine;

public class DestructionBridge : MonoBehaviour
{
    private bool isDestruction = false;
    public float destructionTime = 1;
    public float reloadTime = 5;
    private SpriteRenderer sp;
    private float currentTime;
    public AudioClip clip;
    private BoxCollider2D boxCollider;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        sp = GetComponent<SpriteRenderer>();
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
        // Reload is timed from the landing. With destructionTime 1 and reloadTime 5, the platform
        // is gone at 1 s, starts to return at 5 s and is fully visible by 6 s.
        currentTime = Time.time;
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
        // isDestruction stays set until this point, so new landings cannot restart the fade while
        // the platform is away.
        if (isDestruction && Time.time - currentTime > reloadTime)
        {
            isDestruction = false;
            boxCollider.enabled = true;
            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", 0,
                    "to", 1,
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
        // The collider drops only when the tween value is exactly 0.
        if (val == 0)
        {
            boxCollider.enabled = false;
        }
    }

    void FadeInPlatform(float val)
    {
        var tempColor = sp.color;
        tempColor.a = val;
        sp.color = tempColor;
        if (val == 1)
        {
            boxCollider.enabled = true;
        }
    }
}
