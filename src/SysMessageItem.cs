/*
 * A list row for one system message. It shows the title and a body cut down to fit a fixed height,
 * plus a button that expands to the full body and collapses it again. updateContents
 * binary-searches a prefix length that fits. updateCollider then resizes the box collider to the
 * text, moves the button below it, and raises AC_LAYOUT so the handler can lay out the list again.
 */
using UnityEngine;
using DG.Tweening;
using PrideRo;

public class SysMessageItem : PVPBaseItem {

	public const string AC_LAYOUT = "ac_layout";
	/// <summary>
	/// Height limit, in scaled label units, above which the body is truncated and the button shown.
	/// </summary>
	private const int H = 80;

	public UILabel l_title;
	public UILabel l_content;
	public GameObject btn_go;
	public UIImageButton btn_more;
	public UISprite sp_icon;
	public BoxCollider bc;

	private SystemMessageVO vo;
	private bool extended = false;

	protected override void updateContents(object _data)
	{
		this.vo = _data as SystemMessageVO;

		l_title.text = this.vo.title;
		string bodyStr = this.vo.body;
		this.l_content.text = bodyStr;

		float scale = this.l_content.transform.localScale.x;
		Vector2 conSize = this.l_content.relativeSize*scale;

		// calc string
		int low = 0;
		int high = bodyStr.Length;
		int mid = (low + high)/2;
		string subStr = string.Empty;

		this.btn_more.gameObject.SetActive(conSize.y > H);
		if(conSize.y> H)
		{
			// Binary search on prefix length; for a 200-character body it tries 100 first, then
			// moves high down if too tall or low up if it fits.
			while(low<=high)
			{
				mid = (low + high)/2;
				subStr = bodyStr.Substring(0, mid);
				this.l_content.text = subStr;
				conSize = this.l_content.relativeSize*scale;

				if(conSize.y > H)
				{
					high = mid-1;
				}
				else 
				{
					low = mid+1;
				}
			}
			// Ten characters are dropped from the length reached before the text is shown.
			mid = mid - 10;
			this.l_content.text = bodyStr.Substring(0, mid);
		}

		this.updateCollider();
	}

	private void updateCollider()
	{
		float scale = this.l_content.transform.localScale.x;
		Vector2 conSize = this.l_content.relativeSize*scale;

		float h;
		// Text shorter than H gets a fixed height of 150. Taller text gets its own height plus the
		// label's distance below the row top plus 30.
		if(conSize.y < H)
		{
			h = 150;
		}
		else
		{
			h = 30-this.l_content.transform.localPosition.y+conSize.y;
		}

		Vector3 size = this.bc.size;
		size.y = h;
		this.bc.size = size;
		this.bc.center = new Vector3(size.x/2, -size.y/2, 0);

		size = this.btn_more.transform.localPosition;
		// The button sits at the bottom of the new height, lifted by its own scale plus 40.
		size.y = -h+this.btn_more.transform.localScale.y+40;
		this.btn_more.transform.localPosition = size;

		this.callHanderAction(AC_LAYOUT, null);
	}

	public void onGo()
	{
		
	}

	public void onMore()
	{
		Quaternion rotation = this.btn_more.transform.localRotation;
		
		// Expanding shows the full body and hides the button. Collapsing reruns updateContents,
		// which truncates again and shows the button if the body is still too tall.
		if(!this.extended)
		{
			this.l_content.text = this.vo.body;
			this.updateCollider();
			rotation.z = 180;

			this.btn_more.gameObject.SetActive(false);
		}
		else 
		{
			this.updateContents(this.vo);
			rotation.z = 0;
		}
		
		this.btn_more.transform.localRotation = rotation;
		this.extended = !this.extended;
	}
}
