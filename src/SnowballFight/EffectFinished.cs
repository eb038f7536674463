namespace SnowballFight
{
	/** Called by a snowball fight effect when it ends: the effect's game object and the data it carried. */
	public delegate void EffectFinished(object sender, object data);
}
