/*
 * Base panel with a parent view link; SetContent does nothing unless overridden.
 */
using UnityEngine;
public class BaseMainPageView : MonoBehaviour
{
	
	public GuildMainView parentView;
	
	
	public virtual void SetContent(GuildVO vo)
	{
		
	}
}
