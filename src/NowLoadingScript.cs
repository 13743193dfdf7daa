/*
 * Shows a "Now Loading" label at the bottom-left with dots that grow over time, drawn twice to
 * give a black drop shadow.
 */
using UnityEngine;

public class NowLoadingScript : MonoBehaviour 
{
	int m_dwCnt;
	Color m_color;
	GUIStyle guiStyle;
	GUIStyle guiStyle2;
	public string sString = "Now Loading";

	string sDot = string.Empty;

	// Use this for initialization
	void Start () 
	{
		m_color = new Color(1f,1f,1f);
		guiStyle = new GUIStyle();
		guiStyle.alignment = TextAnchor.MiddleLeft;
		guiStyle.normal.textColor = new Color(0.968627451f, 0.709803922f, 0.317647059f);
		guiStyle.fontSize = 24;
		guiStyle2 = new GUIStyle(guiStyle);
		guiStyle2.normal.textColor = new Color(0.0f, 0.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_dwCnt++;
		m_color.a += 0.1f;
		if (sDot.Length > 5)
		{
			sDot = string.Empty;
			m_dwCnt = 0;
			m_color.a = 0f;
		}
		else 
		{
			// A dot is added every 30 frames. The sixth comes at frame 180, and the next frame
			// clears them and starts again.
			if (m_dwCnt % 30 == 0)
			{
				sDot += "・";
			}
		}
	}

	void OnGUI()
	{
		// The black copy is drawn first, 2 pixels right and down, so the coloured label sits on
		// top of it.
		GUI.Label(new Rect(52, Screen.height - 33, 300, 30), sString + sDot, guiStyle2);
		GUI.Label(new Rect(50, Screen.height - 35, 300, 30), sString + sDot, guiStyle);
	}
}
