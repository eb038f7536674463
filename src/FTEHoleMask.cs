/*
 * Covers the screen with a dark 256 by 256 alpha texture with a clear rectangle cut out, leaving
 * only the area under the hole visible. Initial must run before DigASquareHole, since it creates
 * the texture and sets the size used to map screen coordinates. Any click on the mask closes it,
 * after first passing the click to clickHandler if one was set.
 */
using System;
using UnityEngine;

public class FTEHoleMask : MonoBehaviour {

	public UITexture uitexture;
	
	private Texture2D texture;
	
	private int zoomheight;
	
	public UIEventListener.VoidDelegate clickHandler;
	
	public void Initial(int height = 256)
	{
		transform.parent = MainContainer._instance.mCamera.transform;
		zoomheight = height;
		uitexture.transform.parent.localScale = Vector3.one;
		
		UIEventListener listener = uitexture.GetComponent<UIEventListener>();

		if (clickHandler != null)
			listener.onClick += clickHandler;

		listener.onClick += onClick;

		uitexture.pivot = UIWidget.Pivot.BottomLeft;
		UIRoot UiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		// Scales the texture to a square as wide as the larger of the UI width and height, e.g.
		// 1137.8 units for a 16:9 screen with activeHeight 640, so it covers the screen.
		float width = Mathf.Max(1f * Screen.width / Screen.height * UiRoot.activeHeight, (float)UiRoot.activeHeight);
		uitexture.cachedTransform.localScale = new Vector2(width, width);
		
		int texsize = 256;
		
		zoomheight = texsize;
		texture = new Texture2D(texsize, texsize, TextureFormat.Alpha8, false);
		uitexture.mainTexture = texture;
	}
	
	private Color maskcolor = new Color(0f, 0f, 0f, 0.7f);

	public void DigASquareHole(Vector4 v4)
	{
		// Converts screen pixels to texture pixels; zoomheight is 256 after Initial. E.g. on a
		// 1024-wide screen, v4 (400, 600, 200, 100) becomes (100, 150, 50, 25), clearing columns
		// 100 to 150 and rows 126 to 150, with y as the top edge.
		v4 /= 1f * Screen.width / zoomheight;
		
		Vector2 vec2 = new Vector2(0f, 0f);
		while(vec2.y < texture.height)
		{
			while(vec2.x < texture.width)
			{
				if ((vec2.x - v4.x >= 0 && vec2.x - v4.x <= v4.z && v4.y - vec2.y >= 0 && v4.y - vec2.y < v4.w))
					texture.SetPixel((int)vec2.x, (int)vec2.y, Color.clear);
				else
				{
					texture.SetPixel((int)vec2.x, (int)vec2.y, maskcolor);
				}
				vec2.x ++;
			}
			vec2.x = 0;
			vec2.y ++;
		}
		texture.Apply();
	}
	
	void onClick(GameObject obj)
	{
		close();
	}
	
	public void close()
	{
		gameObject.SetActive(false);
		UnityEngine.Object.Destroy(gameObject);
	}
}
