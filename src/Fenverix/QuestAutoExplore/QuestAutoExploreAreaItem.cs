/*
 * A map-area tile that shows the area's sprite, its localized name and a lock marker taken from a
 * MapItemVO, and raises OnAreaItemClick when clicked.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
	public class QuestAutoExploreAreaItem : MonoBehaviour
	{
		[SerializeField]
		private UISprite spr_area;

		[SerializeField]
		private UILabel lab_name;

		[SerializeField]
		private GameObject go_lock;

		public Action OnAreaItemClick;

		public void SetContent(MapItemVO obj)
		{
			this.spr_area.spriteName = obj.id.ToString();
			this.lab_name.text = DataStr.getString("quest.map.name." + obj.id);
			this.go_lock.SetActive(obj.IsLocked());
		}

		private void OnClick()
		{
			// The null check lets a click do nothing when no listener is attached.
			if (this.OnAreaItemClick != null)
			{
				this.OnAreaItemClick();
			}
		}
	}
}
