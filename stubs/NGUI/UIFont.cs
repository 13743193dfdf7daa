// Stand-in for NGUI 2.x UIFont: a bitmap font; only the atlas it draws from is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIAtlas atlas { get; set; }
}
