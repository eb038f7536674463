// Stand-in for the game's EXT_UITiledSprite: a UISprite that repeats its sprite to fill its size.
public class EXT_UITiledSprite : UISprite
{
	public override Type type
	{
		get { return Type.Tiled; }
		set { }
	}
}
