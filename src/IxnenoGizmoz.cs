/*
 * Holds one public value, distanceActive, defaulting to 3.
 */
using UnityEngine;

public class IxnenoGizmoz : MonoBehaviour
{
    public float distanceActive = 3;
}
