/*
 * A component with an empty Start method and no state.
 */
using UnityEngine;

public class KBMessageItem : MonoBehaviour
{
	private void Start()
	{
	}
}
