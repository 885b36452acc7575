/*
 * Breaks a stone for good when the player lands on it. It plays the destroy animation and fades
 * every sprite on the stone and its children. The stone is destroyed once their alpha reaches 0.3
 * or less, before the fade would end.
 */
using UnityEngine;

public class DestructionStone : MonoBehaviour
{
    private SpriteRenderer[] sp;
    public float destructionTime = 1;
    public float reloadTime = 5;
    private float currentTime;
    private bool isDestruction = false;
    private BoxCollider2D boxCollider;
    private Animator anim;

    // Use this for initialization
    void Start()
    {
        // Includes a sprite on the object itself, not only those on its children.
        sp = GetComponentsInChildren<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // isDestruction keeps repeated landings from starting another tween.
        if (!isDestruction && coll.gameObject.tag == "Player")
        {
            Destruction();
        }
    }

    void Destruction()
    {
        anim.SetTrigger("destroy");
        isDestruction = true;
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
    
    void FadeOutPlatform(float val)
    {
        foreach (var item in sp)
        {
            var tempColor = item.color;
            tempColor.a = val;
            item.color = tempColor;
        } if (val <= 0.3f)
        {
            Destroy(gameObject);
        }
    }
}
