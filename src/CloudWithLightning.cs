/*
 * Strikes lightning at a random point below the cloud at a fixed interval. When move is set, it
 * also moves the cloud back and forth between two points. FixedUpdate schedules each strike from
 * currentTime. AttackLighting shows the bolt end marker and enables the bolt, and DeactivateEffect
 * hides them again 0.7 s later.
 */
using UnityEngine;

public class CloudWithLightning : MonoBehaviour
{
    //Floats
    public float attackTime = 3f;
    public float attackRange = 5f;
    public float speed = 1f;

    //Bools
    public bool move;
    private bool flag = true;

    //Times
    private float currentTime;
    
    //Other Things
    private Transform endLightningPos;
    private Transform target;
    private Transform player;

    private DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase lightning;
    private Animator anim;

    private Vector3 pointA;
    private Vector3 pointB;

    // Use this for initialization
    void Start()
    {
        // Overrides any value set in the inspector.
        attackTime = 1.5f;
        // The int overload of Random.Range returns 0 or 1, so the first strike comes 1.5 or 2.5 s
        // after start.
        currentTime = Time.time + Random.Range(0, 2);
        // Children are read by index. The bolt end point is the second child of the first child,
        // and the patrol points are the second and third children.
        endLightningPos = transform.GetChild(0).GetChild(1).transform;
        anim = GetComponent<Animator>();
        lightning = GetComponentInChildren<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase>();
        pointA = transform.GetChild(1).position;
        pointB = transform.GetChild(2).position;
        endLightningPos.gameObject.SetActive(false);
    }
    
    void FixedUpdate()
    {
        if (currentTime + attackTime < Time.time)
        {
            currentTime = Time.time;
            AttackLighting();
        }

        if (move == false)
            return;
        var dis = speed * Time.deltaTime;

        if (flag)
        {
            transform.position = Vector3.MoveTowards(transform.position, pointB, dis);
            // MoveTowards never overshoots, so the position reaches the end point exactly and the
            // direction flips.
            flag = (transform.position == pointB) ? false : true;
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, pointA, dis);
            flag = (transform.position == pointA) ? true : false;
        }
    }

    private void AttackLighting()
    {
        endLightningPos.gameObject.SetActive(true);
        anim.SetBool("lightning", true);
        lightning.enabled = true;
        // A float offset in the range minus attackRange to attackRange. With attackRange 5, the
        // strike lands up to 5 units left or right of the cloud, at the marker's own height.
        var tempPos = Random.RandomRange(-attackRange, attackRange);
        if (GameObject.FindGameObjectWithTag("Player"))
            player = GameObject.FindGameObjectWithTag("Player").transform;
        endLightningPos.position = new Vector3(transform.position.x + tempPos, endLightningPos.position.y);
        Invoke("DeactivateEffect", 0.7f);
    }

    private void DeactivateEffect()
    {
        endLightningPos.gameObject.SetActive(false);
        lightning.enabled = false;
        anim.SetBool("lightning", false);
    }
}
