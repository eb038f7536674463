/*
 * Keeps two effect objects stopped from Awake and starts both together on Play; PlayAni is a
 * coroutine that only waits 0.125 seconds.
 */
using System.Collections;
using UnityEngine;

public class AniAttack : MonoBehaviour
{	
	public	EffectObject	ani_bomb;
	public	EffectObject	ani_knife;
	
	void	Awake()
	{
		if (null != ani_bomb)	ani_bomb.Stop();
		if (null != ani_knife)	ani_knife.Stop();
	}
	
	void	Start ()
	{
	} // function Start()
	
	public	void	Play()
	{
		ani_bomb.Play();
		ani_knife.Play();
	}
	
	public	IEnumerator PlayAni()
	{
		yield return new WaitForSeconds(0.125f);
	} // function PlayAni()
}
