/*
 * Switches each child map part on or off by distance, once per physics step. Start collects the
 * PartMapManager of each direct child and finds the main camera. FixedUpdate waits until a
 * Player-tagged object exists, then measures each part's distance to both the camera and the
 * player. A part is active when either distance is below its own distanceActive.
 */
using UnityEngine;

namespace Carpet
{
    public class MapsManager : MonoBehaviour
    {
        private Transform camera;
        private Transform player;
        private PartMapManager[] parts;
        void Start()
        {
            parts = new PartMapManager[transform.childCount];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = transform.gameObject.transform.GetChild(i).gameObject.GetComponent<PartMapManager>();
            }
            camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        private void FixedUpdate()
        {
            if (!player) //if the player is not in the scene
            {
                if (GameObject.FindGameObjectWithTag("Player"))
                    player = GameObject.FindGameObjectWithTag("Player").transform;
                return;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                var dist1 = Vector2.Distance(parts[i].transform.position, camera.position);
                var dist2 = Vector2.Distance(parts[i].transform.position, player.position);
                // Example: with distanceActive 20, a camera 25 away and a player 10 away, the part
                // is activated.
                if (dist1 < parts[i].distanceActive || dist2 < parts[i].distanceActive)
                {

                    parts[i].ActivePart();
                }
                else
                {
                    parts[i].DeactivePart();
                }
            }
        }

    }
}
