/*
 * When the player touches this, the camera shows obj and obj is destroyed after 3 seconds. After 4
 * seconds, the camera returns to the player and this component removes itself.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
    public GameObject obj;
    private Com.LuisPedroFonseca.ProCamera2D.ProCamera2D proCamera2D;
    private Transform player;
    void Start()
    {
        proCamera2D = GameObject.Find("Main Camera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // One showing at a time: a touch while it runs would reach obj after its removal.
        if (coll.gameObject.tag == "Player" && !IsInvoking("ChangeTargetToPlayer"))
        {
            player = coll.gameObject.transform;
            Destroy(obj, 3);
            proCamera2D.RemoveAllCameraTargets(0);
            proCamera2D.AddCameraTarget(obj.transform);
            Invoke("ChangeTargetToPlayer", 4);
        }
    }

    private void ChangeTargetToPlayer()
    {
        proCamera2D.RemoveAllCameraTargets(0);
        proCamera2D.AddCameraTarget(player, 1, 1, 0, new Vector2(0f, 1f));
        // Once the component is gone, later touches do nothing, so obj is shown only once.
        Destroy(this);
    }
}
