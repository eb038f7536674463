/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class EventPage : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
