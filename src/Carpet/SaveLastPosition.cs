/*
 * Records a respawn point when this trigger touches an object tagged Ground. The point takes the
 * ground's x and the parent's y and z, goes to GameManager.SetLastSavePoint, and the PlayerFlag
 * object moves there.
 */
using UnityEngine;
namespace Carpet
{
    public class SaveLastPosition : MonoBehaviour
    {
        GameObject flag;
        PlayerController pController;
        GameManager gameManager;
        /// <summary>
        /// Objects tagged PlayerFlag and GameManager must already exist when this runs.
        /// </summary>
        void Awake()
        {
            flag = GameObject.FindGameObjectWithTag("PlayerFlag");
            pController = GetComponentInParent<PlayerController>();
            gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Ground")
            {
                Vector3 pos = new Vector3(other.transform.position.x, transform.parent.position.y, transform.parent.position.z);
                gameManager.SetLastSavePoint(pos);
                flag.transform.position = pos;
            }
        }
    }
}
