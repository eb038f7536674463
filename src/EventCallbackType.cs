/*
 * Holds the values for callbackOrder that MazeEventManager reads: with Auto the manager calls the
 * callback after Trigger, and with Excute the event keeps the callback and calls it itself.
 */
using UnityEngine;

public class EventCallbackType
{
	public const int Auto	= 0;
	public const int Excute = 1;
}
