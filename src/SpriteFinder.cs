/*
 * Debug helper that searches the parent's subtree with a lowercased keyword from a label. It
 * matches sprite names, including sprites on inactive objects, and child object names. For each
 * match it builds an ancestor path string with DumpNodePath, and OnEnable does the same for every
 * IosNativeInput found under the parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFinder : MonoBehaviour {

	public UILabel lb_keywords;
	public int maxLevel = 8;

	private void OnEnable() {
		if (transform.parent != null) {
			IosNativeInput[] ins = transform.parent.GetComponentsInChildren<IosNativeInput>();
			
			foreach (IosNativeInput input in ins) {
				string pathes = DumpNodePath(input.transform);
			}
		}
	}

	public void FindSpriteClick() {
		if (!string.IsNullOrEmpty(lb_keywords.text) && transform.parent != null) {
			// The keyword is lowercased here and each name is lowercased before comparing, so the
			// match ignores case.
			FindSprite(transform.parent, lb_keywords.text.ToLower());
		}
	}

	public void FindGameObjectClick() {
		if (!string.IsNullOrEmpty(lb_keywords.text) && transform.parent != null) {
			FindGameObject(transform.parent, lb_keywords.text.ToLower());
		}
	}

	/// <summary>
	/// All direct children are checked first and the method then recurses into each child, so
	/// matches are visited level by level within each branch.
	/// </summary>
	private void FindGameObject(Transform root, string key) {
		int count = root.childCount;
		for (int i = 0; i < count; i++) {
			Transform child = root.GetChild(i);
			if (child.name.ToLower().Contains(key)) {
			}
		}
		
		for (int i = 0; i < count; i++) {
			FindGameObject(root.GetChild(i), key);
		}
	}

	private void FindSprite(Transform root, string sprite_keywords) {
		UISprite[] sprites = root.GetComponentsInChildren<UISprite>(true);
		
		foreach (UISprite sprite in sprites) {
			if (sprite.spriteName.ToLower().Contains(sprite_keywords)) {
				string pathes = DumpNodePath(sprite.transform);
			}
		}
	}

	/// <summary>
	/// Walks up at most maxLevel ancestors, inserting each name at the front. For the chain A &gt;
	/// B &gt; C, this gives "A--&gt;B--&gt;C", or "B--&gt;C" when maxLevel is 2.
	/// </summary>
	private string DumpNodePath(Transform t) {
		int count = 0;
		List<string> nodes = new List<string>();
		while (t != null && count++ < maxLevel) {
			nodes.Insert(0, t.gameObject.name);
			t = t.parent;
		}
		return string.Join("-->", nodes.ToArray());
	}
}
