// Stand-in for NGUI 2.x NGUITools: adding child objects, widgets and sprites under a parent, as
// NGUI does (local position 0, no rotation, scale 1, the parent's layer).
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Place(go, parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		Place(go, parent);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string s = typeof(T).Name;
		go.name = s.StartsWith("UI") ? s.Substring(2) : s;
		return go.AddComponent<T>();
	}

	// a UISprite on a new child, one depth above the widgets already under the parent, scaled 100
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			if (w.depth > depth) depth = w.depth;
		}
		UISprite sprite = AddChild<UISprite>(go);
		sprite.depth = depth + 1;
		sprite.transform.localScale = new Vector3(100f, 100f, 1f);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	private static void Place(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.m_localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}
}
