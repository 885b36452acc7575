/*
 * Spawns the player prefab at a position and binds the camera to it. Start finds the main camera's
 * BlurBehind and, when loadOnStart is set, loads at this object's own position; Load can also be
 * called to respawn elsewhere. Load moves this object, instantiates player, fades any blur radius
 * to zero, makes the new instance the only camera target and jumps the camera onto it.
 */
using UnityEngine;

public class LoadCharacter : MonoBehaviour
{
    public bool loadOnStart;
    public GameObject player;
    private BlurBehind blur;
    private GameObject camera;

    void Start()
    {
        blur = Camera.main.GetComponent<BlurBehind>();
        if (loadOnStart)
        {
            Load(transform.position, true);
        }
    }

    public void Load(Vector3 pos, bool start = false)
    {
        transform.position = pos;
        GameObject g = Instantiate(player, transform.position, transform.rotation);
        if (blur.radius != 0)
        {
            // ignoretimeScale lets the blur fade run even while Time.timeScale is 0.
            iTween.ValueTo(gameObject, iTween.Hash("from", blur.radius, "to", 0, "time", 1.5f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad, "ignoretimeScale", true)); //making a tween for blur
        }
        //The following script loads camera again

        camera = GameObject.Find("Main Camera");
        var proCamera2D = camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
        proCamera2D.RemoveAllCameraTargets(0);
        proCamera2D.AddCameraTarget(g.transform, 1, 1, 0, new Vector2(0f, 1f));
        proCamera2D.OverallOffset = new Vector2(0, 0);
        // Keeps the camera's own z and places it one unit above the player, matching the (0, 1)
        // target offset.
        proCamera2D.MoveCameraInstantlyToPosition(new Vector3(g.transform.position.x, g.transform.position.y + 1, camera.transform.position.z));

        // Only calls with start false show the damage indicator, so the load from Start shows
        // none.
        if (!start)
        {
            var playerHealth = g.GetComponent<Carpet.PlayerHealth>();
            StartCoroutine(playerHealth.ShowDamageIndicator(15));
        }
    }

    private void DestroyAroundEnemy()
    {
        GameObject[] en = GameObject.FindGameObjectsWithTag("EnemyPackageManager");
        foreach (GameObject e in en)
        {
            if (Vector2.Distance(transform.position, e.transform.position) < 5)
            {
                Destroy(e);
            }
        }

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!loadOnStart)
            {
                GameObject.Find("UI Save").GetComponent<Animator>().SetTrigger("intro");
            }
            // Removing the collider means the save prompt can trigger only once.
            Destroy(GetComponent<BoxCollider2D>());
        }
    }

    void tweenOnUpdateCallBack(float newValue)
    {
        blur.radius = newValue;
    }
}
