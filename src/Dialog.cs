/*
 * Shows a message in a dialog that can animate out and then destroy itself, and forceView blocks
 * both steps. Start copies message to the text, so callers set it right after Instantiate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    [HideInInspector]
    public string message;
    [HideInInspector]
    public bool forceView;
    public Text messageTxt;
    public Button possitiveBtn;
    public Button negativeBtn;
    Animator anim;
    public void OnButtonClick()
    {
        if (!forceView)
            anim.SetTrigger("out");
    }

    public void DestroyDialog()
    {
        if (!forceView)
            Destroy(gameObject);
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        messageTxt.text = message;
    }
}
