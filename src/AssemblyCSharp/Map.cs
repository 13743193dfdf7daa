/*
 * Builds the stage's cell grid from the main terrain's size and a per-stage map data file, and
 * keeps parallel [y][x] grids of overlay objects placed at each cell's terrain height. The
 * constructor stores the terrains, hides the separate height terrain, then calls Init, which must
 * finish before any cell or overlay lookup. Overlays start hidden and the Draw/Clear methods
 * toggle them per cell. Later calls change cell types and record them in the stage data's changed
 * list, reapply saved changes, spawn rune effects and trees, and keep gate and rock people in step
 * with saved Person data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace AssemblyCSharp
{
	public class Map
	{
		/// <summary>
		/// Set true in Init only when the alternate layout file for stage "17" or "19" loads under
		/// title 0; otherwise false.
		/// </summary>
		private bool m_isChangeMap;
		private string m_dwStage;
		// マスタイプデータ一覧
		private List<List<Mas>> m_masTypetCells = new List<List<Mas>>();
		/// <summary>
		/// Alternate type grid, same [y][x] shape as m_masTypetCells; it stays empty unless that
		/// alternate file loads, and GetMasList2 indexes it directly.
		/// </summary>
		private List<List<Mas>> m_masTypetCells2 = new List<List<Mas>>();
		/// <summary>
		/// Highest valid x index, not a count: rows hold m_dwMasMaxX + 1 cells.
		/// </summary>
		private int m_dwMasMaxX;

		// 地形
		private Terrain m_Terrain;

		// 地形
		private Terrain m_TerrainHeight;

		private List<Terrain> m_vtDummyTerrain = null;

		private int m_dwMasMaxY;

		/// <summary>
		/// Found by name, then deactivated; its Terrain component is still used by MapTerrain for
		/// height sampling.
		/// </summary>
		private GameObject m_terrainGameObject;

		// 赤マス発光
		private List<List<GameObject>> m_vtLightRed = new List<List<GameObject>>();

		// 青マス発光
		private List<List<GameObject>> m_vtLightBlue = new List<List<GameObject>>();

		// 緑マス発光
		private List<List<GameObject>> m_vtLightGreen = new List<List<GameObject>>();

		// 真っ暗マス発光
		private List<List<GameObject>> m_vtLight = new List<List<GameObject>>();

		// 探検用真っ暗マス発光
		private List<List<GameObject>> m_vtSakutekiLight = new List<List<GameObject>>();

		// 地形パーツ一覧
		public List<GameObject> m_vtMapObjects = new List<GameObject>();

		// 門一覧
		private List<PersonScript> m_vtGatePeople = new List<PersonScript>();

		public Map (string dwStage, GameObject mainTerrain, List<GameObject> dummyTerrains)
		{
			m_dwStage = dwStage;
			m_Terrain = mainTerrain.GetComponent<Terrain> ();
			m_vtDummyTerrain = new List<Terrain> ();
			dummyTerrains.ForEach (ter => {
				m_vtDummyTerrain.Add (ter.GetComponent<Terrain> ());
			});
			Option.SetTerrainQuality ();
			// For stage "7" this looks for "TerrainStage7Height"; GameObject.Find only sees active
			// objects, so the lookup has to happen before the SetActive(false) below.
			m_terrainGameObject = GameObject.Find ("TerrainStage" + dwStage + "Height");
			if (m_terrainGameObject != null) {
				m_TerrainHeight = m_terrainGameObject.GetComponent<Terrain> ();
				m_terrainGameObject.SetActive (false);
			}
			// Runs last because Init reads m_Terrain's size and samples heights through
			// MapTerrain.
			Init ();
		}

		public static float MasSize {
			get { return masSize; }
		}

		public List<PersonScript> GatePeople (bool isIncludeDead = false)
		{
			// Returns a new filtered list, so callers can change it without touching
			// m_vtGatePeople.
			return m_vtGatePeople.Where ((PersonScript g) => isIncludeDead || !g.PersonData.IsDead).ToList ();
		}

		public List<Terrain> DummyTerrainList {
			get { return m_vtDummyTerrain; }
		}

		/// <summary>
		/// Prefers the separate height terrain when it was found; Init samples overlay heights
		/// through this.
		/// </summary>
		public Terrain MapTerrain {
			get {
				if (m_TerrainHeight != null) {
					return m_TerrainHeight;
				}

				return m_Terrain;
			}
		}

		// マスの最大横サイズ取得
		public int MasMaxX {
			get {
				return m_dwMasMaxX;
			}
		}

		// マスの最大横サイズ取得
		public int NaturalMaxX {
			get {
				// Max index times cell size, not full width: with 50 columns and masSize 4 this
				// gives 49 * 4 = 196.
				return m_dwMasMaxX * (int)MasSize;
			}
		}

		// マスの最大縦サイズ取得
		public int MasMaxY {
			get {
				return m_dwMasMaxY;
			}
		}

		// マスの最大縦サイズ取得
		public int NaturalMaxY {
			get {
				return m_dwMasMaxY * (int)MasSize;
			}
		}

		// マスデータの取得
		public Mas GetMasData (Mas mas)
		{
			return GetMasData (mas.m_x, mas.m_y);
		}

		//--マスデータの取得
		protected Mas GetMasData (int masX, int masY)
		{
			// Indexed row first; coordinates outside 0..MasMax throw.
			return m_masTypetCells [masY] [masX];
		}

		public void DrawRedLight (Mas mas, float alpha)
		{
			GameObject go = m_vtLightRed [mas.m_y] [mas.m_x];
			go.SetActive (true);
			// Unity's renderer.material gives this object its own material instance, so the alpha
			// change affects only this cell.
			Color color = go.transform.renderer.material.color;
			color.a = alpha;
			go.transform.renderer.material.color = color;
		}

		public void ClearRedLight ()
		{
			// Only hides the overlays; alpha stays as last set until the next Draw call overwrites
			// it.
			m_vtLightRed.ForEach (g => {
				g.ForEach (g2 => g2.SetActive (false));
			});
		}

		public void DrawBlueLight (Mas mas, float alpha)
		{
			GameObject go = m_vtLightBlue [mas.m_y] [mas.m_x];
			go.SetActive (true);
			Color color = go.transform.renderer.material.color;
			color.a = alpha;
			go.transform.renderer.material.color = color;
		}

		public void ClearBlueLight ()
		{
			m_vtLightBlue.ForEach (g => {
				g.ForEach (g2 => g2.SetActive (false));
			});
		}

		// 発光
		public void DrawGreenLight (Mas mas, float alpha)
		{
			GameObject go = m_vtLightGreen [mas.m_y] [mas.m_x];
			go.SetActive (true);
			Color color = go.transform.renderer.material.color;
			color.a = alpha;
			go.transform.renderer.material.color = color;
		}

		public void ClearGreenLight ()
		{
			m_vtLightGreen.ForEach (g => {
				g.ForEach (g2 => g2.SetActive (false));
			});
		}

		public void DrawDarkLight (Mas mas)
		{
			m_vtLight [mas.m_y] [mas.m_x].SetActive (true);
		}

		// 全ての発光要素削除
		public void ClearDarkLight ()
		{
			m_vtLight.ForEach (g => {
				g.ForEach (g2 => g2.SetActive (false));
			});
		}

		public void DrawSakuteki (Mas mas, bool isOn)
		{
			// Inverted: isOn true hides the cover. Cover rows are empty unless the stage is an
			// exploration map, so on other maps this index throws.
			m_vtSakutekiLight [mas.m_y] [mas.m_x].SetActive (!isOn);
		}

		// 探検モードを解除
		public void ClearSakutekiLight ()
		{
			m_vtSakutekiLight.ForEach (g => {
				// Reactivates every cover object.
				g.ForEach (g2 => g2.SetActive (true));
			});
		}

		//－－ マップ情報の初期化
		private void Init ()
		{
			// Example: terrain 200 wide with masSize 4 gives 200 / 4 - 1 = 49, so x runs 0..49.
			m_dwMasMaxX = (int)(m_Terrain.terrainData.size.x / (int)MasSize) - 1;
			m_dwMasMaxY = (int)(m_Terrain.terrainData.size.z / (int)MasSize) - 1;

			GameObject masObject = GameStartScript.GetGameObject ("masObjects");
			GameObject darkmass = GameStartScript.GetGameObject ("darkmass");
			GameObject sakutekiMass = GameStartScript.GetGameObject ("sakutekimass");
			if (GameObject.Find ("MapObjects") != null) {
				// Collects only direct children of "MapObjects".
				for (int d = 0; d < GameObject.Find ("MapObjects").transform.childCount; d++) {
					m_vtMapObjects.Add (GameObject.Find ("MapObjects").transform.GetChild (d).gameObject);
				}
			}

			string sStagePath = string.Empty;
			sStagePath = CommonFunctions.GetGameDataPath ("data_stages/stage") + m_dwStage.ToString () + "/" + CommonFunctions.GetGameDataPath ("stage") + m_dwStage.ToString () + "map";

			DataContent masTypeData = new DataContent (sStagePath);
			masTypeData.LoadData ();

			for (int dwMasCountY = 0; dwMasCountY <= m_dwMasMaxY; ++dwMasCountY) {
				var makeMasRow = new List<Mas> ();
				var makeDarkMassRow = new List<GameObject> ();
				var sakutekiMassRow = new List<GameObject> ();
				var redLightRow = new List<GameObject> ();
				var blueLightRow = new List<GameObject> ();
				var greenLightRow = new List<GameObject> ();
				for (int dwMasCountX = 0; dwMasCountX <= m_dwMasMaxX; ++dwMasCountX) {
					string EMas = "";
					// Rows are flipped: with MasMaxY 49, grid row y = 0 reads data row 49, so the
					// file's first row is the top of the map.
					EMas = masTypeData.GetData (m_dwMasMaxY - dwMasCountY, dwMasCountX);

					Mas mas = new Mas (dwMasCountX, dwMasCountY, EMas);
					makeMasRow.Add (mas);

					Vector3 vPos = Vector3.zero;
					CommonFunctions.SetPositon (ref vPos, mas);
					// Overlays sit 0.2 above the sampled ground and are raised to the stage's base
					// height when the ground is lower.
					vPos.y = MapTerrain.SampleHeight (vPos) + 0.2f;

					if (vPos.y < Mas.baseTerrainHeight (m_dwStage)) {
						vPos.y = Mas.baseTerrainHeight (m_dwStage);
					}
					// Each cell gets four overlays at the same position, all inactive and parented
					// to "masObjects"; their row index equals x, which the Draw methods rely on.
					GameObject clone = ((GameObject)UnityEngine.Object.Instantiate (darkmass, vPos, Quaternion.identity));
					clone.SetActive (false);                       
					makeDarkMassRow.Add (clone);
					clone.transform.parent = masObject.transform;
					GameObject cloneRed = (GameObject)GameObject.Instantiate (DrawMassLight.redMass, vPos, Quaternion.identity);
					cloneRed.SetActive (false);
					redLightRow.Add (cloneRed);
					cloneRed.transform.parent = masObject.transform;
					GameObject cloneBlue = (GameObject)GameObject.Instantiate (DrawMassLight.blueMass, vPos, Quaternion.identity);
					cloneBlue.SetActive (false);
					blueLightRow.Add (cloneBlue);
					cloneBlue.transform.parent = masObject.transform;
					// The green grid is built from the yellowMass prefab.
					GameObject cloneGreen = (GameObject)GameObject.Instantiate (DrawMassLight.yellowMass, vPos, Quaternion.identity);
					cloneGreen.SetActive (false);
					greenLightRow.Add (cloneGreen);
					cloneGreen.transform.parent = masObject.transform;

					//　探索マップはOFFにしておく
					if (GameStartScript.GStageScript.IsSakutekiMap) {
						// Cover sits 100.2 above the ground, is not clamped to base height, and
						// starts active so the map begins covered.
						vPos.y = MapTerrain.SampleHeight (vPos) + 100.2f;
						GameObject cloneSakuteki = (GameObject)GameObject.Instantiate (sakutekiMass, vPos, Quaternion.identity);
						cloneSakuteki.SetActive (true);                       
						sakutekiMassRow.Add (cloneSakuteki);
						cloneSakuteki.transform.parent = masObject.transform;
					}
				}

				m_masTypetCells.Add (makeMasRow);
				m_vtLight.Add (makeDarkMassRow);
				m_vtLightRed.Add (redLightRow);
				m_vtLightBlue.Add (blueLightRow);
				m_vtLightGreen.Add (greenLightRow);
				// Added even when empty on non-exploration maps, so every overlay list keeps one
				// row per y.
				m_vtSakutekiLight.Add (sakutekiMassRow);
			}

			m_isChangeMap = false;

			if (Global.G_dwGameTitle == 0) {
				if (m_dwStage == "17" || m_dwStage == "19") {
					// Alternate file path is the normal path plus "2"; only cell types are built
					// from it, with the same row flip and no overlays.
					DataContent masTypeData2 = new DataContent (sStagePath + "2");
					if (masTypeData2.LoadData ()) {
						m_isChangeMap = true;
						for (int dwMasCountY = 0; dwMasCountY <= m_dwMasMaxY; ++dwMasCountY) {
							var makeMasRow = new List<Mas> ();
							for (int dwMasCountX = 0; dwMasCountX <= m_dwMasMaxX; ++dwMasCountX) {
								string EMas = "";
								EMas = masTypeData2.GetData (m_dwMasMaxY - dwMasCountY, dwMasCountX);
								Mas mas = new Mas (dwMasCountX, dwMasCountY, EMas);
								makeMasRow.Add (mas);
							}
							m_masTypetCells2.Add (makeMasRow);
						}
					}
				}
			}
		}

		// 地形変更処理（イベント関連）
		public void SetSpecialChikei (string sStageNum, int dwFlg)
		{
			if (Global.G_dwGameTitle == 1) {
				// Rows 14 to 16 across every column become "平地" when dwFlg is 0 and "スキマ" for any
				// other value, each through AddChangeMas so the change is saved; this gives 3 *
				// (MasMaxX + 1) entries.
				if (sStageNum == "7") {
					int Y1 = 14;
					int Y2 = 16;

					for (int x = 0; x <= m_dwMasMaxX; x++) {
						for (int y = Y1; y <= Y2; y++) {
							Mas mas;
							if (dwFlg == 0) {
								mas = new Mas (x, y, "平地");
							} else {
								mas = new Mas (x, y, "スキマ");
							}
							AddChangeMas (mas);
						}
					}
				}
			}
		}

		public void AddChangeMas (Mas newMas)
		{
			// Changes the existing cell's type in place rather than swapping in newMas.
			m_masTypetCells [(newMas).m_y] [(newMas).m_x].SetNewMasType ((newMas).EMas);
			if (GameStartScript.GStageScript.GetStageData ().m_changedMasList == null) {
				GameStartScript.GStageScript.GetStageData ().m_changedMasList = new List<Mas> ();
			}
			// Any entry equal to newMas under List equality is removed first, so it ends up once,
			// at the end of the list.
			if (GameStartScript.GStageScript.GetStageData ().m_changedMasList.Contains ((Mas)newMas)) {
				GameStartScript.GStageScript.GetStageData ().m_changedMasList.Remove ((Mas)newMas);
			}
			GameStartScript.GStageScript.GetStageData ().m_changedMasList.Add ((Mas)newMas);
		}

		public void LoadChangedMasList (List<Mas> changedMas)
		{
			if (changedMas != null) {
				changedMas.ForEach (mas => {
					// Applied in list order, so a later entry for the same cell wins; a null list
					// changes nothing.
					m_masTypetCells [mas.m_y] [mas.m_x].SetNewMasType (mas.EMas);
				});
			}
		}

		public void SetMahoujin ()
		{
			// Every call walks all cells and appends gate people again, so repeated calls add
			// duplicates to m_vtGatePeople.
			m_masTypetCells.ForEach (list => {
				list.ForEach (m => {
					SetMahoujin (m);
				});
			});
		}

		public void SetMahoujin (Mas mas)
		{
			if (mas.EMas == "魔方陣青") {
				EffectPrefab.SetEffect3D ("Blue Rune", mas, 4.5f, Vector3.zero);
			}
			if (mas.EMas == "魔方陣赤") {
				EffectPrefab.SetEffect3D ("Red Rune", mas, 4.5f, Vector3.zero);
			}
			if (mas.EMas == "森林" && GameStartScript.GStageScript.GetStageData ().m_dwStage == "1") {
				// Finds map objects whose position maps to this cell; if none, the first object
				// named with "Tree" is cloned at the cell with a random yaw, then every match gets
				// another random rotation.
				var treeList = m_vtMapObjects.Where (g => CommonFunctions.GetMas (g.transform.position) == mas).ToList ();
				if (treeList.Count == 0) {
					if (m_vtMapObjects.Any (g => g.transform.name.Contains ("Tree"))) {					
						GameObject firstTree = m_vtMapObjects.First (g => g.transform.name.Contains ("Tree"));
						GameObject ttt = (GameObject)UnityEngine.Object.Instantiate (firstTree, mas.NaturalPosition, Quaternion.Euler (0f, UnityEngine.Random.Range (0, 360), 0f));					
						m_vtMapObjects.Add (ttt);
						treeList.Add (ttt);
					}
				}

				treeList.ForEach (t => {
					t.transform.Rotate (new Vector3 (0f, UnityEngine.Random.Range (0, 360), 0f));
				});
			}

			if (mas.EMas.StartsWith ("門")) {
				// Durability and defense come from the type string; the gate's person is tracked
				// only when present.
				int taikyuu = Chikei.GetTaikyuu ((mas).EMas);
				int shubi = Chikei.GetShubi ((mas).EMas);
				mas.SetGateStatus (taikyuu, shubi);
				if (mas.GatePerson != null) {
					m_vtGatePeople.Add (mas.GatePerson);
				}
			}
		}

		// 岩の作成
		public PersonScript CreateRock (int x, int y, int dwTaikyuu, int shubi, string sName, string sID, string sGroupID)
		{
			// Durability is used for both current and max HP; the rock is tracked as a gate person
			// and added to the stage's save list.
			var rock = GetMasData (x, y).SetRockStatus (dwTaikyuu, dwTaikyuu, shubi, sName, sID, sGroupID);
			rock.PersonData.SetDispName (sName);
			m_vtGatePeople.Add (rock);
			GameStartScript.GStageScript.GetStageData ().m_saveMasDataList.Add (rock.PersonData);

			return rock;
		}

		// 指定したタイプのマスリストを取得
		public List<Mas> GetMasList (string sEmasName)
		{
			List<Mas> masList = new List<Mas> ();
			m_masTypetCells.ForEach (row => {
				row.ForEach (cell => {
					if (cell.EMas == sEmasName) {
						masList.Add (cell);
					}
				});
			});
			return masList;
		}

		// 指定したタイプのマスリストを取得
		public List<Mas> GetMasList2 (List<Mas> masList)
		{
			List<Mas> masList2 = new List<Mas> ();
			masList.ForEach (m => {
				// Maps each cell to the alternate grid at the same coordinates; the alternate grid
				// must be filled or this throws.
				masList2.Add (m_masTypetCells2 [m.m_y] [m.m_x]);
			});
			return masList2;
		}

		public List<Person> SetGatePeopleData (List<Person> peopleList)
		{
			if (peopleList != null) {
				m_vtGatePeople.ForEach (p => {
					if (peopleList.Any (sp => sp.MasData == p.MasData)) {
						// The first saved Person on the same cell replaces the live one's data;
						// dead gates are switched off.
						p.PersonData = peopleList.First (sp => sp.MasData == p.MasData);
						if (p.IsDead && p.ShortName.StartsWith ("門")) {
							p.SetGateOff ();
						}
					}
				});
				// Saved rocks and keystones are rebuilt only when alive, through the map held in
				// StageScript.MapData, and their scripts are added here.
				var rockList = peopleList.Where (p => p.ShortName.StartsWith ("岩") || p.ShortName.StartsWith ("要石")).ToList ();
				foreach (var rock in rockList) {
					if (!rock.IsDead) {
						var ri = StageScript.MapData.GetMasData (rock.MasData).SetRockStatus (rock.HP, rock.MaxHP, rock.Shubi, rock.DispName, rock.TekiID, rock.TekiGroupID);
						m_vtGatePeople.Add (ri);
					}
				}
			} else {
				Debug.Log ("new mas");
			}

			// Returns data for every tracked person, including rocks just added; with a null list
			// it returns the current data unchanged.
			return m_vtGatePeople.Select (p => p.PersonData).ToList();
		}

		/// <summary>
		/// World units per cell side; Init and NaturalMaxX/Y truncate it to int.
		/// </summary>
		private static float masSize = 4;
	}
}
