/*
 * Forwards square highlights to the current StageScript.MapData, mapping yellow onto the map's
 * green set. It builds the enemy-range border strips itself. Each strip is cloned from the redMass
 * template on first use. It is then cached by colour, side and square, and parented to masObjects.
 * After that it is only switched on and recoloured. The cache belongs to one map: a new map
 * empties it on the next DrawEdge call, and ClearDarkLights skips the strips when the map differs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// マスの発光表示。赤・青・黄・暗マスと索敵マスは Map がマス毎に持つ複製を点灯/消灯する。
	/// 敵の攻撃範囲の縁 (赤: 選択した敵、紫: 敵全体) はマスの辺に置く細い帯で、暗マスと一緒に消す。
	/// </summary>
	public static class DrawMassLight
	{
		/// <summary>
		/// 縁の帯 (キー: 色+辺+"x,y")。作った Map が変わったら作り直す。
		/// </summary>
		private static Dictionary<string, GameObject> m_vtEdge = new Dictionary<string, GameObject> ();
		/// <summary>
		/// The map the cached strips were built for, compared by reference.
		/// </summary>
		private static Map m_tEdgeMap;

		// 赤マスの元 (Map が1マス毎に複製する)
		public static GameObject redMass {
			get {
				// Looked up by name on each access.
				return GameStartScript.GetGameObject ("redMass");
			}
		}

		// 青マスの元
		public static GameObject blueMass {
			get {
				return GameStartScript.GetGameObject ("blueMass");
			}
		}

		// 黄マスの元
		public static GameObject yellowMass {
			get {
				return GameStartScript.GetGameObject ("yellowMass");
			}
		}

		/// <summary>
		/// 赤・青・黄を全て消す。暗マスと縁は残す。
		/// </summary>
		public static void ClearAllLights ()
		{
			StageScript.MapData.ClearRedLight ();
			StageScript.MapData.ClearBlueLight ();
			StageScript.MapData.ClearGreenLight ();
		}

		/// <summary>
		/// 敵の攻撃範囲 (暗マスと縁) を消す。
		/// </summary>
		public static void ClearDarkLights ()
		{
			StageScript.MapData.ClearDarkLight ();
			// Strips cached for another map are not touched here; DrawEdge forgets them when it
			// sees the new map.
			if (m_tEdgeMap == StageScript.MapData) {
				foreach (GameObject go in m_vtEdge.Values) {
					go.SetActive (false);
				}
			}
		}

		public static void DrawDarkLight (Mas m)
		{
			StageScript.MapData.DrawDarkLight (m);
		}

		public static void DrawSakutekiLight (Mas m, bool isOn)
		{
			StageScript.MapData.DrawSakuteki (m, isOn);
		}

		public static void DrawRedLightProjector (int x, int y, bool isProjector, float alpha)
		{
			StageScript.MapData.DrawRedLight (new Mas (x, y), alpha);
		}

		public static void DrawBlueLightProjector (int x, int y, bool isProjector, float alpha)
		{
			StageScript.MapData.DrawBlueLight (new Mas (x, y), alpha);
		}

		public static void DrawYellowLightProjector (int x, int y, bool isProjector, float alpha)
		{
			// 黄マスの複製は Map では Green として持っている
			StageScript.MapData.DrawGreenLight (new Mas (x, y), alpha);
		}

		public static void DrawRedEdgeLeft (int x, int y, float alpha)
		{
			DrawEdge ("Red", -1, 0, x, y, Color.red, alpha);
		}

		public static void DrawRedEdgeUpper (int x, int y, float alpha)
		{
			// dy adds to z in DrawEdge, so the upper side is +z and the down side is -z.
			DrawEdge ("Red", 0, 1, x, y, Color.red, alpha);
		}

		public static void DrawRedEdgeRight (int x, int y, float alpha)
		{
			DrawEdge ("Red", 1, 0, x, y, Color.red, alpha);
		}

		public static void DrawRedEdgeDown (int x, int y, float alpha)
		{
			DrawEdge ("Red", 0, -1, x, y, Color.red, alpha);
		}

		public static void DrawPurpleEdgeLeft (int x, int y, float alpha)
		{
			DrawEdge ("Purple", -1, 0, x, y, PurpleColor, alpha);
		}

		public static void DrawPurpleEdgeUpper (int x, int y, float alpha)
		{
			DrawEdge ("Purple", 0, 1, x, y, PurpleColor, alpha);
		}

		public static void DrawPurpleEdgeRight (int x, int y, float alpha)
		{
			DrawEdge ("Purple", 1, 0, x, y, PurpleColor, alpha);
		}

		public static void DrawPurpleEdgeDown (int x, int y, float alpha)
		{
			DrawEdge ("Purple", 0, -1, x, y, PurpleColor, alpha);
		}

		private static Color PurpleColor {
			get {
				return new Color (0.5f, 0f, 0.5f);
			}
		}

		/// <summary>
		/// マス (x,y) の (dx,dy) 側の辺に帯を出す。帯は赤マスの元の複製を辺の方向に細くしたもので、初回に作る。
		/// </summary>
		private static void DrawEdge (string sColor, int dx, int dy, int x, int y, Color color, float alpha)
		{
			if (m_tEdgeMap != StageScript.MapData) {
				// A different map means the cached strips are for old squares; the cache starts
				// empty again.
				m_vtEdge.Clear ();
				m_tEdgeMap = StageScript.MapData;
			}
			// The key joins colour, dx, dy and the square's text, so each side of each square in
			// each colour has one strip.
			string sKey = sColor + dx + dy + new Mas (x, y).ToString ();
			GameObject go;
			if (!m_vtEdge.TryGetValue (sKey, out go)) {
				Mas mas = StageScript.MapData.GetMasData (new Mas (x, y));
				Vector3 vPos = mas.NaturalPosition;
				// The strip is moved half of Map.MasSize from the square's centre toward the
				// chosen side.
				vPos.x += dx * Map.MasSize / 2f;
				vPos.z += dy * Map.MasSize / 2f;
				// Same height as the square overlays, a little above so the strip is not hidden.
				vPos.y = mas.MasHeight + 0.3f;
				go = (GameObject)UnityEngine.Object.Instantiate (redMass, vPos, Quaternion.identity);
				Vector3 scale = go.transform.localScale;
				if (dx != 0) {
					// The strip is cut to a tenth along the axis across the side, leaving a thin
					// band along the edge.
					scale.x *= 0.1f;
				} else {
					scale.z *= 0.1f;
				}
				go.transform.localScale = scale;
				go.transform.parent = GameStartScript.GetGameObject ("masObjects").transform;
				m_vtEdge.Add (sKey, go);
			}
			// A cached strip may have been switched off by ClearDarkLights, so it is switched back
			// on each time.
			go.SetActive (true);
			// The alpha goes into the colour before it is given to the material.
			color.a = alpha;
			go.transform.renderer.material.color = color;
		}
	}
}
