/*
 * Defines the enum Control, whose only values are Touch and Button.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Control
{
	Touch,
	Button
}
