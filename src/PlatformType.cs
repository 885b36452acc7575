/*
 * Defines an enum with two values, rightLeft and topDown, outside any namespace.
 */
using UnityEngine;

public enum PlatformType
{
	rightLeft,
	topDown
}
