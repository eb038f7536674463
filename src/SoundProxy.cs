using PureMVC.Patterns;

/// <summary>
/// registered with the other proxies; the game plays its sounds through SoundHelper.
/// </summary>
public class SoundProxy : Proxy
{
	public new const string NAME = "SoundProxy";

	public SoundProxy() : base(NAME)
	{
	}
}
