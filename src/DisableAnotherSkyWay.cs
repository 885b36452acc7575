/*
 * An empty MonoBehaviour with no fields and no Unity messages.
 */
using UnityEngine;

public class DisableAnotherSkyWay : MonoBehaviour
{
}
