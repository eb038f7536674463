/*
 * Declares a controller holding a private EnhanceView reference and an empty constructor.
 */
using UnityEngine;

public class AutoEnhanceController
{
	private EnhanceView enhanceView;
	
	public AutoEnhanceController()
	{
	}
}
