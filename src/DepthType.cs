/** Layers that views are lifted to in front of the main panel (the value is the layer's number). */
public enum DepthType
{
	THIRD = 3
}
