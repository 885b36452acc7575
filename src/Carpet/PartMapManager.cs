using UnityEngine;
namespace Carpet
{
    /// <summary>
    /// One part of the map under MapsManager, which shows it while the camera or the player is
    /// within distanceActive and hides it otherwise.
    /// </summary>
    public class PartMapManager : MonoBehaviour
    {
        public float distanceActive = 15;

        public void ActivePart()
        {
            // SetActive is only called on a change, as ManageView does.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        public void DeactivePart()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
