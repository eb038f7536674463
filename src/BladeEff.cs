/*
 * MonoBehaviour whose Start, Update and Test methods are empty, so attaching it has no effect.
 */
using UnityEngine;

public class BladeEff : MonoBehaviour
{
	public BladeEff()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Test()
	{
	}
}
