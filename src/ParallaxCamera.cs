/*
 * Holds one inspector-editable flag, MoveParallax, which starts as true.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{
    public bool MoveParallax = true;
}
