/*
 * On every 10th Update frame while MasData.IsGamenNai() is true, steps a six-pattern sprite cycle
 * through the texture offset and forces the texture scale x to 24/256. Every 60 frames it
 * deactivates the object and resets the counter.
 */
using UnityEngine;

	public class SkimaScript:PersonScript
	{
		public SkimaScript ()
		{
		}

		private void Update()
		{
			m_dwHokouCnt++;
			bool b = MasData.IsGamenNai ();
			if (m_dwHokouCnt % 10 == 0) {
				Vector2 v = renderer.material.GetTextureOffset ("_MainTex");
				Vector2 vv = renderer.material.GetTextureScale ("_MainTex");
				if (b) {
					if(m_dwHokouCnt > 0  && m_dwHokouCnt % 60 == 0) {
						m_dwHokouCnt = 0;
						gameObject.SetActive(false);
						return;
					}
					int dwPat = m_dwHokouCnt / 10 % 6;
					if(vv.x != 24*3f/(256*3)) {
						vv.x = 24*3f/(256*3);
						renderer.material.SetTextureScale("_MainTex",vv);
					}
					SetDotTextureOffsetX (v, dwPat);
				}
			}
		}
	}
