/*
 * Keeps static registries of NGUI labels, sprites, buttons and 2D effects keyed by string, so
 * callers can redraw the same widget every frame by key instead of holding references. Initialize
 * finds the scene's placeholder objects by name, collects their atlases and fonts, records each
 * atlas's z depth and hides the placeholders. Init2 resets every list and map before a fresh
 * Initialize. Each draw call creates its widget under one of the scene panels on first use and
 * afterwards only reactivates, repositions and restyles it. Widgets drawn as temporary are listed
 * for UpdateDrawOffForFrame, which hides them until they are drawn again.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// All members are static, so the registries are shared by every caller and live until Init2
	/// replaces them.
	/// </summary>
	public class NGUI2D {

		/*UIのせってい*/
		static UIAtlas personAtlas;
		/// <summary>
		/// Atlases taken from hidden placeholder sprites in the scene; atlas2 is also the fallback
		/// GetTargetAtlas returns when no atlas has a sprite name.
		/// </summary>
		static UIAtlas atlas2, nguiAtlas, nguiWoodenAtlas, nguiSciAtlas, backgroundAtlas, frontAtlas;
		/// <summary>
		/// font1 is the default label font; font2 is used only for labels with fontsize above 30
		/// whose text parses as an integer.
		/// </summary>
		static UIFont font1, font2;
		/// <summary>
		/// black2D and black2D_2 are the two full-screen fade overlays; baseButton and
		/// baseAnimeTexture are the templates cloned by Button and DrawTextureForAnime.
		/// </summary>
		static GameObject rootNGUI, black2D, black2D_2, baseButton, baseAnimeTexture;
		
		/// <summary>
		/// Labels by key; the key is also given to the label as its name.
		/// </summary>
		static Dictionary<string, UILabel> m_vtUILabel;
		/// <summary>
		/// Sprites by key, filled by DrawUITex and AddSprite and emptied by DestoryAll and
		/// DestoryUITexture.
		/// </summary>
		static Dictionary<string, UISprite> m_vtUITexture;
		/// <summary>
		/// Buttons and anime textures by key; Button casts entries back to ButtonItem, so a key
		/// first used by DrawTextureForAnime must not later be passed to Button.
		/// </summary>
		static Dictionary<string, TextureItem> m_vtUIButton;
		/// <summary>
		/// Widgets to hide in UpdateDrawOffForFrame and UpDrawOff. Entries are only hidden there,
		/// never removed, so a temporary widget stays listed until a non-temporary draw of the same
		/// key takes it out.
		/// </summary>
		static Dictionary<string, UIWidget> m_vtMyFrameErase, m_vtMyFrameErase2;

		/// <summary>
		/// Filled by Initialize with Camera1 then Camera2; it is appended to, so a second
		/// Initialize without Init2 adds duplicates.
		/// </summary>
		static List<Camera> m_vtCameraList  = new List<Camera>();
		/// <summary>
		/// Animation components of the AnimationObjects scene object, searched by name in
		/// GetAnimation.
		/// </summary>
		static List<Animation> m_vAnimationList = new List<Animation>();
		/// <summary>
		/// Maps an animated object to the wrapper parent SetAnimation created for it, so later
		/// calls replay instead of building another wrapper.
		/// </summary>
		static Dictionary<GameObject, GameObject> m_vtParentDictionary = new Dictionary<GameObject, GameObject>();

		/// <summary>
		/// Fixed UI atlases, searched by DrawUITexture before the background atlases.
		/// </summary>
		static List<UIAtlas> atlasDefaultList = new List<UIAtlas>();
		//味方キャラ画像系（味方マップ・味方戦闘カットイン・ホームページ）
		static List<UIAtlas> atlasTatieList = new List<UIAtlas>();
		//マップドット
		static List<UIAtlas> atlasDotList = new List<UIAtlas>();
		//エフェクト
		static List<UIAtlas> atlasEffectList = new List<UIAtlas>();
		/// <summary>
		/// Atlases whose sprites are played frame by frame through Effect2DItemEx; their frame
		/// counts go into m_vtSpriteMaxNum.
		/// </summary>
		static List<UIAtlas> atlasEffectListEx = new List<UIAtlas>();
		/// <summary>
		/// Full-screen background atlases, also searched after atlasDefaultList by DrawUITexture.
		/// </summary>
		static List<UIAtlas> atlasBackgroundList = new List<UIAtlas>();

		/// <summary>
		/// The z of each atlas's placeholder object, used as the local z of every label or sprite
		/// drawn with that atlas. DrawUILabel and DrawUITex read it with the indexer, so an atlas
		/// must have an entry here before it is drawn with.
		/// </summary>
		static Dictionary<UIAtlas, float> m_vtAtlasZlayer = new Dictionary<UIAtlas, float>();
		/// <summary>
		/// Frame count per effect name prefix, e.g. sprites fire_0000 to fire_0011 give fire → 12.
		/// </summary>
		static Dictionary<string, int> m_vtSpriteMaxNum = new Dictionary<string, int>();
		/// <summary>
		/// Prefixes found in atlases whose name starts with _AtlasEffectEx, in the order they were
		/// found.
		/// </summary>
		static List<string> m_vtEffectExStringList = new List<string>();

		/// <summary>
		/// Panel, Panel2 … Panel10 in that order; panel and camera number arguments index this
		/// list, so 0 is Panel and 1 is Panel2.
		/// </summary>
		static List<GameObject> rootPanelList = new List<GameObject>();

		/// <summary>
		/// Replaces every list and map with an empty one; fonts, atlases and overlay objects are
		/// left as they are. Run it before calling Initialize again, because Initialize appends to
		/// the atlas, camera and panel lists rather than clearing them.
		/// </summary>
		public static void Init2()
		{
			/*UIのせってい*/
			m_vtCameraList  = new List<Camera>();
			m_vAnimationList = new List<Animation>();
			m_vtParentDictionary = new Dictionary<GameObject, GameObject>();

			atlasDefaultList = new List<UIAtlas>();
			atlasTatieList = new List<UIAtlas>();
			atlasDotList = new List<UIAtlas>();
			atlasEffectList = new List<UIAtlas>();
			atlasEffectListEx = new List<UIAtlas>();
			atlasBackgroundList = new List<UIAtlas>();

			m_vtAtlasZlayer = new Dictionary<UIAtlas, float>();
			m_vtSpriteMaxNum = new Dictionary<string, int>();
			m_vtEffectExStringList = new List<string>();
			rootPanelList = new List<GameObject>();
			m_vtEffect2DList = new Dictionary<string, Effect2DItem>();
			m_vtEffect2DListEx = new Dictionary<string, Effect2DItemEx>();
			
			m_vtUILabel = new Dictionary<string, UILabel>();
			m_vtUITexture = new Dictionary<string, UISprite>();
			m_vtUIButton = new Dictionary<string, TextureItem>();
			m_vtMyFrameErase = new Dictionary<string, UIWidget>();
			m_vtMyFrameErase2 = new Dictionary<string, UIWidget>();
		}

		public static List<Camera> CameraList {
			get {
				return m_vtCameraList;
			}
		}

		
		public static List<string> EffectExStringList {
			get {
				return m_vtEffectExStringList;
			}
		}

		/// <summary>
		/// Returns -1 for an unknown prefix, so callers can tell an unregistered effect from one
		/// with zero frames.
		/// </summary>
		public static int EffectMaxNum(string sHead)
		{
			if (m_vtSpriteMaxNum.ContainsKey(sHead)) {
				return m_vtSpriteMaxNum[sHead];
			}
			return -1;
		}
		
		/// <summary>
		/// Keeps the larger of the stored and given counts and returns it: stored 5 with maxNum 3
		/// returns 5, with maxNum 8 stores and returns 8.
		/// </summary>
		public static int AddEffectMaxNum(string sHead, int maxNum)
		{
			if (!m_vtSpriteMaxNum.ContainsKey(sHead)) {
				m_vtSpriteMaxNum.Add(sHead, maxNum);
			} else if (m_vtSpriteMaxNum[sHead] < maxNum) {
				m_vtSpriteMaxNum[sHead] = maxNum;
			}
			return m_vtSpriteMaxNum[sHead];
		}

		public static List<UIAtlas> EffectExAtlas {
			get {
				return atlasEffectListEx;
			}
		}
		
		public static List<UIAtlas> DotAtlasList {
			get {
				return atlasDotList;
			}
		}
		
		/// <summary>
		/// All three click sound helpers play the same named sound effect.
		/// </summary>
		protected static void ClickSound() 
		{
			GameStartScript.GD.AudioSound.PlayAsSE("クリック2", false);
		}
		
		protected static void ClickSound2() 
		{
			GameStartScript.GD.AudioSound.PlayAsSE("クリック2", false);
		}
		
		protected static void ClickSound3() 
		{
			GameStartScript.GD.AudioSound.PlayAsSE("クリック2", false);
		}

		/// <summary>
		/// Must run once the scene is loaded, because every object is found by name with
		/// GameObject.Find and a missing one makes the next GetComponent or SetActive on it throw.
		/// Returns the UI root object.
		/// </summary>
		public static GameObject Initialize()
		{

			/*画面上下の黒い帯の情報*/
			black2D = GameObject.Find("Sprite (black)");
			Set2DToFullScreen(black2D);
			SetFadeNum(black2D, 0);
			// The fade overlay's atlas counts as a default atlas; the z-layer map is recreated
			// just before its entry is added, so each call starts that map afresh.
			frontAtlas = black2D.GetComponent<UISprite>().atlas;
			atlasDefaultList.Add(frontAtlas);
			m_vtAtlasZlayer = new Dictionary<UIAtlas, float>();
			m_vtAtlasZlayer.Add(frontAtlas, black2D.transform.position.z);

			black2D_2 = GameObject.Find("Sprite (black)2");
			Set2DToFullScreen(black2D_2);
			SetFadeNum(black2D_2, 0);
			
			rootNGUI = GameObject.Find("UI Root (2D)");

			// Panels are added in a fixed order because every panel index argument relies on it.
			rootPanelList.Add(GameObject.Find("Panel"));
			rootPanelList.Add(GameObject.Find("Panel2"));
			rootPanelList.Add(GameObject.Find("Panel3"));
			rootPanelList.Add(GameObject.Find("Panel4"));
			rootPanelList.Add(GameObject.Find("Panel5"));
			rootPanelList.Add(GameObject.Find("Panel6"));
			rootPanelList.Add(GameObject.Find("Panel7"));
			rootPanelList.Add(GameObject.Find("Panel8"));
			rootPanelList.Add(GameObject.Find("Panel9"));
			rootPanelList.Add(GameObject.Find("Panel10"));

			baseButton = GameObject.Find("BaseButton");
			// The template is hidden so only its clones made in Button are shown.
			baseButton.SetActive(false);
			baseAnimeTexture = GameObject.Find("BaseAnimeTexture");

			//カメラの指定
			GameObject obCamera1 = GameObject.Find("Camera1");
			m_vtCameraList.Add(obCamera1.camera);
			GameObject obCamera2 = GameObject.Find("Camera2");
			m_vtCameraList.Add(obCamera2.camera);

			m_vtUILabel = new Dictionary<string, UILabel>();
			m_vtUITexture = new Dictionary<string, UISprite>();
			m_vtUIButton = new Dictionary<string, TextureItem>();

			GameObject fontGO = GameObject.Find("fontLabel");
			GameObject fontGO2 = GameObject.Find("fontLabel2");
			font1 = fontGO.GetComponent<UILabel>().font;
			font2 = fontGO2.GetComponent<UILabel>().font;
			// Labels take their z from the font's atlas, so both font atlases need an entry.
			m_vtAtlasZlayer.Add(font1.atlas, fontGO.transform.position.z);
			m_vtAtlasZlayer.Add(font2.atlas, fontGO2.transform.position.z);
			// Placeholders are hidden once their font or atlas has been read; the font and atlas
			// stay usable by new widgets.
			fontGO.SetActive(false);
			fontGO2.SetActive(false);

			GameObject obAtlas2 = GameObject.Find("SpriteAtlas");
			atlas2 = obAtlas2.GetComponent<UISprite>().atlas;
			obAtlas2.SetActive(false);
			atlasDefaultList.Add(atlas2);
			m_vtAtlasZlayer.Add(atlas2, obAtlas2.transform.position.z);

			GameObject obNguiAtlas = GameObject.Find("NguiAtlas");
			nguiAtlas = obNguiAtlas.GetComponent<UISprite>().atlas;
			obNguiAtlas.SetActive(false);
			atlasDefaultList.Add(nguiAtlas);
			m_vtAtlasZlayer.Add(nguiAtlas, obNguiAtlas.transform.position.z);

			//チルノ専用図しくみ
			if (Global.G_dwGameTitle == 1) {
				SetAtlasList("チルノAtlas", 10, atlasDefaultList);
			}

			GameObject obNguiAtlasWooden = GameObject.Find("NguiWoodenAtlas");
			nguiWoodenAtlas = obNguiAtlasWooden.GetComponent<UISprite>().atlas;
			obNguiAtlasWooden.SetActive(false);
			atlasDefaultList.Add(nguiWoodenAtlas);
			m_vtAtlasZlayer.Add(nguiWoodenAtlas, obNguiAtlasWooden.transform.position.z);
			
			GameObject obNguiAtlasSci = GameObject.Find("NguiSciAtlas");
			nguiSciAtlas = obNguiAtlasSci.GetComponent<UISprite>().atlas;
			obNguiAtlasSci.SetActive(false);
			atlasDefaultList.Add(nguiSciAtlas);
			m_vtAtlasZlayer.Add(nguiSciAtlas, obNguiAtlasSci.transform.position.z);

			
			// Each call loads consecutively numbered atlases up to the given count; loading Effect
			// and EffectEx also fills the effect templates and frame counts.
			SetAtlasList("background", 20, atlasBackgroundList);
			SetAtlasList("Tatie", 30, atlasTatieList);
			SetAtlasList("Dot", 10, atlasDotList);

			SetAtlasList("Effect", 20, atlasEffectList);
			SetAtlasList("EffectEx", 20, atlasEffectListEx);
			// Title-specific sets go after the common ones, so a sprite name present in both
			// resolves to the common atlas.
			if (Global.G_dwGameTitle == 1) {
				SetAtlasList("チルノbackground", 10, atlasBackgroundList);
				SetAtlasList("チルノTatie", 50, atlasTatieList);
			}

			UpdateDrawOff();

			//エフェクト用アニメーション
			SetAnimationsList();

			// The temporary-widget maps are recreated, so any registrations made before this call
			// are dropped.
			m_vtMyFrameErase = new Dictionary<string, UIWidget>();
			m_vtMyFrameErase2 = new Dictionary<string, UIWidget>();



			return rootNGUI;
		}

		/// <summary>
		/// Looks up sHeadName1, sHeadName2 … up to maxNum and stops at the first gap: with Dot1,
		/// Dot2 and Dot4 in the scene only Dot1 and Dot2 load. Dot atlases switch to point
		/// filtering, Effect and EffectEx atlases to the additive particle shader, and each found
		/// placeholder is hidden, listed and given its z entry.
		/// </summary>
		protected static void SetAtlasList(string sHeadName, int maxNum, List<UIAtlas> vtAtlas)
		{
			for (int i = 1; i <= maxNum; i++) {
				string sName = sHeadName + i.ToString();
				GameObject obNguiAtlas = GameObject.Find(sName);
				if (obNguiAtlas != null) {
					UIAtlas atlas = obNguiAtlas.GetComponent<UISprite>().atlas;
					//ドットフィルタ
					if (sHeadName == "Dot") {
						atlas.texture.filterMode = FilterMode.Point;
					} else if (sHeadName == "Effect") {
						atlas.spriteMaterial.shader = Shader.Find("Particles/Additive");
						SetEffectList(atlas);
					} else if (sHeadName == "EffectEx") {
						atlas.spriteMaterial.shader = Shader.Find("Particles/Additive");
						SetEffectNum(atlas);
					}
					obNguiAtlas.SetActive(false);
					vtAtlas.Add(atlas);
					m_vtAtlasZlayer.Add(atlas, obNguiAtlas.transform.position.z);
				} else {
					break;
				}
			}
		}

		/// <summary>
		/// Derives an effect prefix by cutting the last five characters from each sprite name, e.g.
		/// fire_0003 → fire, so every name needs at least five characters. The count is the number
		/// of sprites in this atlas whose name starts with the prefix, so a longer name sharing it,
		/// such as fireball_0000, is counted too. A prefix already known keeps its first count and
		/// is not listed again.
		/// </summary>
		protected static void SetEffectNum(UIAtlas atlas)
		{
			List<string> sList = new List<string>();
			atlas.spriteList.ForEach((sp) => {
				string sHead = sp.name.Substring(0, sp.name.Length - 5);
				if (!m_vtSpriteMaxNum.ContainsKey(sHead)) {
					int num = atlas.spriteList.Count((sp2) => sp2.name.StartsWith(sHead));
					m_vtSpriteMaxNum.Add(sHead, num);
					if (atlas.name.StartsWith("_AtlasEffectEx")) {
						m_vtEffectExStringList.Add(sHead);
					}
				}
			});
		}

		/// <summary>
		/// Caches each sprite's outer rectangle in a text file named after the atlas, relative to
		/// the working directory, writing it only when it does not exist yet, then reads positions
		/// back from that file rather than from the atlas. Each sprite found in the file becomes an
		/// Effect2DItem template keyed by sprite name; the first atlas to define a name wins.
		/// </summary>
		protected static void SetEffectList(UIAtlas atlas)
		{
			//エフェクトの座標設定
			string sFileName = atlas.name + ".dat";
			//ない場合、ファイルを出力する
			if (!File.Exists (sFileName)) {
				using (FileStream fs = File.OpenWrite(sFileName)) {
					using (StreamWriter sw = new StreamWriter(fs)) {
						atlas.spriteList.ForEach ((s) => {
							// One line per sprite: name,xMin,yMin,width,height.
							string str = s.name + "," + s.outer.xMin + "," + s.outer.yMin + "," + s.outer.width + "," + s.outer.height;
							sw.WriteLine(str);
						});
					}
				}
			}
			Dictionary<string, Rect> dicEffectData = new Dictionary<string, Rect>();
			using (FileStream stream = File.OpenRead(sFileName)) {
				using (StreamReader reader = new StreamReader(stream))
				{
					string sResult = reader.ReadToEnd();
					// Split on newline only; a carriage return left by WriteLine stays at the end
					// of the last field, which float.Parse accepts as trailing white space.
					List<string> sLineList = sResult.Split('\n').ToList();
					foreach (string sLine in sLineList) {
						List<string> sList = sLine.Split(',').ToList();
						// Lines without exactly five fields, such as the empty final line or a
						// sprite name containing a comma, are skipped.
						if (sList.Count == 5) {
							dicEffectData.Add(sList[0], 
							                  new Rect(float.Parse(sList[1]), float.Parse(sList[2]), float.Parse(sList[3]), float.Parse(sList[4])));
						}
					}
				}
			}
			atlas.spriteList.ForEach((s) => {
				if (dicEffectData.ContainsKey(s.name)) {
					if (!m_vtEffect2DList.Keys.Contains(s.name)) {
						Effect2DItem effect = new Effect2DItem(s.name, dicEffectData[s.name], atlas);
						m_vtEffect2DList.Add(s.name, effect);
					}
				} else {
					// A sprite absent from the cached file, for example one added to the atlas
					// after the file was written, is logged and the editor is paused.
					Debug.Log(s.name);
					Debug.Break();
				}
			});
		}

		/// <summary>
		/// Takes all Animation components on the AnimationObjects object; GetAnimation later
		/// searches them by name.
		/// </summary>
		protected static void SetAnimationsList()
		{
			GameObject obAnimeList = GameObject.Find("AnimationObjects");
			m_vAnimationList.AddRange(obAnimeList.GetComponents<Animation>().ToList());
		}

		/*フェード機能*/
		protected static void SetFadeNum(GameObject texGO, float num)
		{
			UISprite tex = texGO.GetComponent<UISprite>();
			// num is on a 0 to 255 scale: 255 gives alpha 1 and 128 gives about 0.5.
			tex.color = new Color(tex.color.r, tex.color.r, tex.color.r, num / 255f);
		}
		
		/// <summary>
		/// Layer 0 fades black2D; any other value fades black2D_2.
		/// </summary>
		public static void SetFadeNum(int layer, float num)
		{
			if (layer == 0) {
				GameObject texGO = black2D;
				SetFadeNum(texGO, num);
			} else {
				GameObject texGO = black2D_2;
				SetFadeNum(texGO, num);
			}
		}

		protected static void Set2DToFullScreen(GameObject gameOb)
		{
			// Scales to 1.5 times the screen size, e.g. 1920 by 1080 on a 1280 by 720 screen.
			gameOb.transform.localScale = new Vector3 (Screen.width * 1.5f, Screen.height * 1.5f, 0);
		}
		
		/// <summary>
		/// Hides every label and sprite and calls DrawOff on every button; nothing is removed, so
		/// the next draw of a key brings it back. Each loop runs over a ToList copy.
		/// </summary>
		public static void UpdateDrawOff()
		{
			m_vtUILabel.ToList ().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtUITexture.ToList ().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtUIButton.ToList ().ForEach ((u) => {
				u.Value.DrawOff();
			});
		}

		/// <summary>
		/// Same as UpdateDrawOff but only for the listed keys; keys that are not registered are
		/// ignored.
		/// </summary>
		public static void UpdateDrawOff(List<string> sKeyList)
		{
			m_vtUILabel.Where(s => sKeyList.Contains(s.Key)).ToList().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtUITexture.Where(s => sKeyList.Contains(s.Key)).ToList().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtUIButton.Where(s => sKeyList.Contains(s.Key)).ToList().ForEach ((u) => {
				u.Value.DrawOff();
			});
		}

		/// <summary>
		/// Converts top-left screen coordinates with y down into local coordinates centred on the
		/// screen with y up: on a 1280 by 720 screen, x 100 and y 50 give (-540, 310). Screen.width
		/// / 2 is integer division, so an odd width loses half a unit.
		/// </summary>
		protected static void SetPosition(UIWidget gameObject, float x, float y, float z)
		{
			gameObject.transform.localPosition = new Vector3(x - Screen.width / 2, Screen.height/2 - y, z);
		}

		/// <summary>
		/// Same conversion for a plain GameObject.
		/// </summary>
		protected static void SetPosition(GameObject gameObject, float x, float y, float z)
		{
			gameObject.transform.localPosition = new Vector3(x - Screen.width / 2, Screen.height/2 - y, z);
		}

		/*UI*/
		public static GameObject DrawUILabel(Rect rect, string sContent, int fontsize, 
		                                     Color fontColor, 
		                                     UIWidget.Pivot pivot)
		{
			// These first two overloads use the text itself as the key, so two calls with the same
			// text share one label.
			return DrawUILabel (sContent, rect, sContent, fontsize, fontColor, 
			                    pivot, false, 0);
		}
		
		public static GameObject DrawUILabel(Rect rect, string sContent, int fontsize, 
		                                     Color fontColor, 
		                                     UIWidget.Pivot pivot,
		                                     bool isTmp)
		{
			return DrawUILabel (sContent, rect, sContent, fontsize, fontColor, 
			                    pivot, isTmp, 0);
		}
		/// <summary>
		/// The shorter overloads fill in alpha 1, no scale check and panel 0.
		/// </summary>
		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			return DrawUILabel (sKey, rect, sContent,
			                    fontsize, fontColor,
			                    pivot, 1.0f, false, 
			                    0, 0);
		}
		
		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot,
		                                     bool isTmp)
		{
			return DrawUILabel (sKey, rect, sContent,
			                    fontsize, fontColor,
			                    pivot, 1.0f, isTmp,
			                    0, 0);
		}

		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot,
		                                     bool isTmp, int panelNum)
		{
			return DrawUILabel (sKey, rect, sContent,
			                    fontsize, fontColor,
			                    pivot, 1.0f, isTmp,
			                    panelNum, 0);
		}

		/// <summary>
		/// Shows the message in a label keyed Error, placed at a rectangle built from the screen
		/// centre, logs it and pauses the editor.
		/// </summary>
		public static void Error(string sLine)
		{
			DrawUILabel("Error", CommonFunctions.MakeRect (Screen.width / 2, Screen.height / 2, sLine, 20), sLine);
			Debug.LogError(sLine);
			Debug.Break();
		}

		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot,
		                                     float alpha)
		{
			return DrawUILabel (sKey, rect, sContent,
			                    fontsize, fontColor,
			                    pivot, alpha, false,
			                    0, 0);
		}
		
		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot,
		                                     float alpha, bool isTmp)
		{
			return DrawUILabel (sKey, rect, sContent,
			                    fontsize, fontColor,
			                    pivot, alpha, isTmp,
			                    0, 0);
		}

		/// <summary>
		/// Creates the label on the first call for a key, as a child of the panel at panelNum, and
		/// reuses it on later calls, so panelNum only matters the first time. isTmp is applied on
		/// every call: true lists the label for per-frame hiding, false takes it off that list.
		/// Text, font, colour, outline, alpha, scale, depth and position are set anew each call.
		/// </summary>
		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent,
		                                     int fontsize, Color fontColor, UIWidget.Pivot pivot,
		                                     float alpha, bool isTmp, int panelNum, int isScaleCheck)
		{
			string targetKey = sKey;
			UILabel obLabel;
			if (m_vtUILabel.Keys.Contains (targetKey)) {
				obLabel = m_vtUILabel [targetKey];
				if (!isTmp && m_vtMyFrameErase.ContainsKey (sKey))
				{
					m_vtMyFrameErase.Remove (sKey);
				}
				else if (isTmp && !m_vtMyFrameErase.ContainsKey (sKey)) {
					m_vtMyFrameErase.Add (sKey, obLabel);
				}
			} else {
				obLabel = NGUITools.AddChild<UILabel>(rootPanelList[panelNum]);				
				m_vtUILabel.Add (targetKey, obLabel);
				if (isTmp) {
					m_vtMyFrameErase.Add (targetKey, obLabel);
				}
			}
			//ラベルフォント選択
			int dwT;
			// A number above size 30 uses font2: "123" at size 40 does, while "12a" at size 40 or
			// "123" at size 20 use font1.
			if (fontsize > 30 && int.TryParse (sContent, out dwT)) {
				obLabel.font = font2;
			} else {
				obLabel.font = font1;
			}
			// The label's z comes from its font atlas's entry.
			float layer = m_vtAtlasZlayer[obLabel.font.atlas];
			obLabel.name = sKey;
			obLabel.gameObject.SetActive (true);
			obLabel.text = sContent;
			obLabel.color = fontColor;

			obLabel.effectStyle = UILabel.Effect.Outline;
			obLabel.effectColor = Color.black;
			// The outline is black, or white when the text itself is black.
			if (fontColor == Color.black) {
				obLabel.effectColor = Color.white;
			}
			obLabel.alpha = alpha;
			// The label is sized by its local scale, equal to fontsize in x and y.
			obLabel.transform.localScale = new Vector3 (fontsize, fontsize, 0);
			//奥行きを深くする
			obLabel.depth = 2;
			obLabel.pivot = pivot;
			// The two chains cover all nine pivots; each puts the label's pivot at the matching
			// point of rect, e.g. Right uses the right edge at the vertical centre.
			if (pivot == UIWidget.Pivot.Right) {
				SetPosition (obLabel, rect.xMax, (rect.yMin + rect.yMax)/2, layer);
			} else if (pivot == UIWidget.Pivot.Left) {
				SetPosition (obLabel, rect.x, (rect.yMin + rect.yMax)/2, layer);
			} else if (pivot == UIWidget.Pivot.Center) {
				SetPosition (obLabel, (rect.x + rect.xMax)/2, (rect.yMin + rect.yMax)/2, layer);
			}

			if (pivot == UIWidget.Pivot.BottomRight) {
				SetPosition (obLabel, rect.xMax, rect.yMax, layer);
			} else if (pivot == UIWidget.Pivot.BottomLeft) {
				SetPosition (obLabel, rect.x, rect.yMax, layer);
			} else if (pivot == UIWidget.Pivot.Bottom) {
				SetPosition (obLabel, (rect.x + rect.xMax)/2, rect.yMax, layer);
			} else if (pivot == UIWidget.Pivot.Top) {
				SetPosition (obLabel, (rect.x + rect.xMax)/2, rect.yMin, layer);
			} else if (pivot == UIWidget.Pivot.TopLeft) {
				SetPosition (obLabel, rect.x, rect.yMin, layer);
			} else if (pivot == UIWidget.Pivot.TopRight) {
				SetPosition (obLabel, rect.xMax, rect.yMin, layer);
			}
			
			// isScaleCheck 1 always squeezes the text into rect.width; 2 does so only when
			// characters times fontsize reach the width, e.g. "HELLO" at 20 is 100 against a width
			// of 80, giving x scale 80 / 5 = 16 while y stays 20; 0 leaves the scale alone.
			// Squeezing also sets z scale to 1.
			Vector3 sc = obLabel.transform.localScale;
			if (!string.IsNullOrEmpty (sContent)) {
				if (isScaleCheck == 1 || (isScaleCheck == 2 && sContent.Length * fontsize >= rect.width)) {
					obLabel.transform.localScale = new Vector3 (rect.width / sContent.Length, sc.y, 1f);
				}
			}
			return obLabel.gameObject;
		}

		/// <summary>
		/// Changes the outline colour of an existing label; an unknown key does nothing.
		/// </summary>
		public static void SetEdgeColor(string sKey, Color edgeColor)
		{
			if (m_vtUILabel.Any (m => m.Key == sKey)) {
				UILabel obLabel = m_vtUILabel.First(m => m.Key == sKey).Value;
				obLabel.effectColor = edgeColor;
			}
		}
		
		/// <summary>
		/// Defaults: size 20, white, centred, panel 0.
		/// </summary>
		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent)
		{
			return DrawUILabel (sKey, rect, sContent, 20, Color.white, UIWidget.Pivot.Center, false, 0);
		}

		public static GameObject DrawUILabel(string sKey, Rect rect, string sContent, bool isTmp)
		{
			return DrawUILabel (sKey, rect, sContent, 20, Color.white, UIWidget.Pivot.Center, isTmp, 0);
		}

		/// <summary>
		/// Stretches a background atlas sprite over the whole screen; dwNguiNum selects the panel.
		/// </summary>
		public static GameObject DrawUITextureAsBackground(string sKey, string sName, bool isErasePerFrame, 
		                                                   float alpha, int layer, int dwNguiNum = 0)
		{
			return DrawUITex (sKey, new Rect (0, 0, Screen.width, Screen.height), sName, isErasePerFrame, false, alpha, layer, atlasBackgroundList, Vector3.one,
			                  false, dwNguiNum);
		}

		/// <summary>
		/// All calls share one sprite keyed BG at depth -10; see DrawUITex for what a reused key
		/// keeps.
		/// </summary>
		public static GameObject DrawUITextureAsBackground(string sName, bool isErasePerFrame)
		{
			return DrawUITex ("BG", new Rect (0, 0, Screen.width, Screen.height), sName, isErasePerFrame, false, 1.0f, -10, atlasBackgroundList, Vector3.one,
			                  false, 0);
		}

		/// <summary>
		/// Searches default then background atlases and places the sprite on panel 1.
		/// </summary>
		public static GameObject DrawUITextureInAttack(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                          float alpha, int layer)
		{
			List<UIAtlas> atlasList = new List<UIAtlas>();
			atlasList.AddRange (atlasDefaultList);
			atlasList.AddRange (atlasBackgroundList);
			return DrawUITex (sKey, rect, sName, isErasePerFrame, isMakePixelPerfect, alpha, layer, 
			                  atlasList, Vector3.one, false, 1);
		}

		public static GameObject DrawUITexture(string sKey, Rect rect, string sName, bool isErasePerFrame, 
		                                       float alpha)
		{
			// Default depth -5 and panel 0.
			return DrawUITexture (sKey, rect, sName, isErasePerFrame, false, alpha, -5);
		}

		public static GameObject DrawUITexture(string sKey, Rect rect, string sName, bool isErasePerFrame = false)
		{
			return DrawUITexture (sKey, rect, sName, isErasePerFrame, false, 1.0f, -5);
		}
		public static GameObject DrawUITexture(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                       float alpha, int layer = -5)
		{
			return DrawUITexture (sKey, rect, sName, isErasePerFrame, isMakePixelPerfect, alpha, layer, 0);
		}

		public static GameObject DrawUITexture(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                       float alpha, int layer, int panelNum)
		{
			// Builds a fresh search list each call: default atlases first, then backgrounds.
			List<UIAtlas> atlasList = new List<UIAtlas>();
			atlasList.AddRange (atlasDefaultList);
			atlasList.AddRange (atlasBackgroundList);
			return DrawUITex (sKey, rect, sName, isErasePerFrame, isMakePixelPerfect, alpha, layer, 
			                  atlasList, Vector3.one, false, panelNum);
		}

		/// <summary>
		/// True when any atlas in the list has a sprite of exactly that name.
		/// </summary>
		public static bool IsExist(string sName, List<UIAtlas> aList)
		{
			foreach (UIAtlas atlas in aList) {
				if (atlas.GetListOfSprites().Contains(sName)) {
					return true;
				}
			}
			return false;
		}

		public static UIAtlas GetTargetAtlas(string sName, List<UIAtlas> aList)
		{
			return GetTargetAtlas (sName, aList, false);
		}

		/// <summary>
		/// Returns the first atlas in list order that has the sprite. When none does, returns null
		/// if canReturnNull is set, otherwise logs the name and returns atlas2.
		/// </summary>
		public static UIAtlas GetTargetAtlas(string sName, List<UIAtlas> aList, bool canReturnNull)
		{
			foreach (UIAtlas atlas in aList) {
				if (atlas.GetListOfSprites().Contains(sName)) {
					return atlas;
				}
			}
			if (canReturnNull)
			{
				return null;
			}
			Debug.Log ("no atlas(" + sName + ")");
			return atlas2;
		}

		/// <summary>
		/// Draws one step of a frame-by-frame effect under sKey and returns true on the call where
		/// it ends. The first call for a key finds the EffectEx atlas holding frame sName_0000 and
		/// creates the item; the item is dropped when it ends, so the next call with that key
		/// starts the effect over.
		/// </summary>
		public static bool DrawEffectEx(string sKey, Rect rect, string sName, float alpha, Vector3 rotation, EffectMoveType effectType)
		{
			string tempName = sName + "_0000";
			
			if (!m_vtEffect2DListEx.ContainsKey(sKey)) {
				UIAtlas tAtlas = GetTargetAtlas(tempName, atlasEffectListEx);
				m_vtEffect2DListEx.Add(sKey, new Effect2DItemEx(sName, tAtlas));
			}
			m_vtEffect2DListEx[sKey].Draw(sKey, rect, alpha, rotation, effectType);
			if (m_vtEffect2DListEx[sKey].IsEnd)
			{
				m_vtEffect2DListEx.Remove(sKey);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Holds both the templates keyed by sprite name from SetEffectList and the running copies
		/// keyed by caller keys.
		/// </summary>
		static Dictionary<string, Effect2DItem> m_vtEffect2DList = new Dictionary<string, Effect2DItem>();
		/// <summary>
		/// Running EffectEx items keyed by caller key.
		/// </summary>
		static Dictionary<string, Effect2DItemEx> m_vtEffect2DListEx = new Dictionary<string, Effect2DItemEx>();

		/// <summary>
		/// On the first call for sKey, copies the template registered under sName, which must
		/// already exist from SetEffectList or the lookup throws KeyNotFoundException. Draws one
		/// step each call and removes the copy when it ends, returning true that once.
		/// </summary>
		public static bool DrawEffect(string sKey, Rect rect, string sName, float alpha, Vector3 rotation, EffectMoveType effectType)
		{
			if (!m_vtEffect2DList.ContainsKey(sKey))
			{
				m_vtEffect2DList.Add(sKey, new Effect2DItem(m_vtEffect2DList[sName]));
			}
			m_vtEffect2DList[sKey].Draw(sKey, rect, alpha, rotation, effectType);
			if (m_vtEffect2DList[sKey].IsEnd)
			{
				m_vtEffect2DList.Remove(sKey);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Creates the sprite on the first call for a key, using the first atlas in aList that has
		/// sName, under the panel at cameraNum; later calls reuse it, so its atlas, sprite name and
		/// panel stay as first created. isErasePerFrame adds the key to or takes it off the
		/// per-frame hide list on every call.
		/// </summary>
		public static GameObject DrawUITex(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                   float alpha, int layer, List<UIAtlas> aList, Vector3 rotation, bool isWidthRate = false, int cameraNum = 1)
		{
			UISprite objTexture;
			if (m_vtUITexture.Keys.Contains (sKey)) {
				objTexture = m_vtUITexture[sKey];
				if (!isErasePerFrame && m_vtMyFrameErase.ContainsKey (sKey))
				{
					m_vtMyFrameErase.Remove (sKey);
				} else if (isErasePerFrame && !m_vtMyFrameErase.ContainsKey (sKey)) {
					m_vtMyFrameErase.Add (sKey, objTexture);
				}
			} else {
				UIAtlas tAtlas = GetTargetAtlas(sName, aList);
				objTexture = NGUITools.AddSprite (rootPanelList [cameraNum], tAtlas, sName);
				objTexture.name = sKey;
				m_vtUITexture.Add (sKey, objTexture);
				
				if (isErasePerFrame) {
					if (m_vtMyFrameErase.ContainsKey (sKey))
					{
						Debug.LogError ("error. key already exists");
						m_vtMyFrameErase.Remove (sKey);
					}
					m_vtMyFrameErase.Add (sKey, objTexture);
				}
			}

			// Depth, scale, position and alpha are reapplied on each call.
			objTexture.gameObject.SetActive (true);
			objTexture.depth = layer;
			
			if (!isWidthRate) {
				// The sprite named line is always drawn as a cyan bar 2 units high at alpha 0.25,
				// whatever height and alpha were passed.
				if (sName == "line") {
					objTexture.pivot = UIWidget.Pivot.Center;
					rect.height = 2.0f;
					alpha = 0.25f;
					objTexture.color = Color.cyan;
				}
				objTexture.transform.localScale = new Vector3 (rect.width, rect.height, 0);
			} else {
				// With isWidthRate the sprite keeps its own aspect ratio, fitted by its longer
				// side: a 200 by 100 sprite in a 300 by 300 rect is scaled to 300 by 150, a 100 by
				// 200 one to 150 by 300.
				if (objTexture.sprite.outer.height < objTexture.sprite.outer.width) {
					objTexture.transform.localScale = new Vector3 (rect.width, rect.width * (objTexture.sprite.outer.height / objTexture.sprite.outer.width), 0);	
				} else {
					objTexture.transform.localScale = new Vector3 (rect.height * (objTexture.sprite.outer.width / objTexture.sprite.outer.height), rect.height , 0);					
				}
			}
			// Centre of rect converted to centred, y-up coordinates as in SetPosition; z comes
			// from the atlas entry.
			objTexture.transform.localPosition = new Vector3 (-Screen.width / 2 + rect.center.x, Screen.height / 2 - rect.center.y, m_vtAtlasZlayer[objTexture.atlas]);
			Color color = objTexture.color;
			color.a = alpha;
			objTexture.color = color;

			if (isMakePixelPerfect) {
				objTexture.MakePixelPerfect();
			}
			// Vector3.one means leave the rotation alone; any other value, zero included, is
			// applied as Euler angles, so zero resets it.
			if (rotation != Vector3.one) {
				objTexture.transform.rotation = Quaternion.Euler(rotation);
			}
			return objTexture.gameObject;
			
		}

		/// <summary>
		/// Draws a character image from the Tatie atlases with its aspect ratio kept; isReverse
		/// turns it 180 degrees about y, mirroring it.
		/// </summary>
		public static GameObject DrawTatieTexture(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                          float alpha, int layer, bool isReverse)
		{
			return DrawTatieTexture (sKey, rect, sName, isErasePerFrame, isMakePixelPerfect, alpha, layer, isReverse, 0);
		}

		public static GameObject DrawTatieTexture(string sKey, Rect rect, string sName, bool isErasePerFrame, bool isMakePixelPerfect, 
		                                          float alpha, int layer, bool isReverse, int dwPanelNum)
		{
			return DrawUITex (sKey, rect, sName, isErasePerFrame, isMakePixelPerfect, alpha, layer, 
			                  atlasTatieList, !isReverse ? new Vector3(0, 0, 0) : new Vector3(0, 180, 0),
			                  true, dwPanelNum);
		}

		/// <summary>
		/// Collects, across all Tatie atlases in order, sprite names starting with sName, leaving
		/// out any name that contains one of the three listed words.
		/// </summary>
		public static List<string> GetSabunTatieList(string sName)
		{
			List<string> specialTargetFileName = new List<string>() {"リボン", "長髪", "闇"};

			List<string> vtList = new List<string>();
			atlasTatieList.ForEach((atlas) =>
                                       vtList.AddRange(
										atlas.spriteList.Where(sp => 
                                                 sp.name.StartsWith(sName) &&
                                                 !specialTargetFileName.Any(s => sp.name.Contains(s))).Select(
                                                 sp => sp.name).ToList()));
			return vtList;
		}

		//透けのアップデートはしない
		public static UIWidget GetObjectUIWidget(string sKey)
		{
			// Looks in sprites, then labels, then buttons and returns the first match or null; for
			// a button the widget is its SpriteTexture.
			UIWidget i = null;
			if (m_vtUITexture.Keys.Contains (sKey)) {
				i = m_vtUITexture [sKey];		
			} else if (m_vtUILabel.Keys.Contains (sKey)) {
				i = m_vtUILabel [sKey];				
			}
			else if (m_vtUIButton.ContainsKey (sKey)) {
				i = m_vtUIButton[sKey].SpriteTexture;		
			}
			return i;
		}

		/// <summary>
		/// Unknown keys are ignored here and in the other setters below.
		/// </summary>
		public static void SetObjLayer(string sKey, int layer)
		{
			UIWidget widge = GetObjectUIWidget(sKey);
			if (widge != null)
			{
				widge.depth = layer;
			}
		}

		/// <summary>
		/// Sets the world z, unlike the draw methods, which set local z; the next draw of the key
		/// sets local z again from the atlas entry.
		/// </summary>
		public static void SetObjLayerZ(string sKey, float dwZ)
		{
			UIWidget widge = GetObjectUIWidget(sKey);
			if (widge != null)
			{
				Vector3 v = widge.transform.position;
				v.z = dwZ;
				widge.transform.position = v;
			}
		}

		/// <summary>
		/// Replaces the colour but keeps the widget's current alpha.
		/// </summary>
		public static void SetObjColor(string sKey, Color color)
		{
			UIWidget widge = GetObjectUIWidget (sKey);
			if (widge != null) {
				color.a = widge.color.a;
				widge.color = color;
			}
		}

		/// <summary>
		/// Hides every widget on the temporary lists; they stay registered, so calling this once
		/// per frame and then redrawing only what is still wanted leaves the rest hidden.
		/// </summary>
		public static void UpdateDrawOffForFrame()
		{
			m_vtMyFrameErase.ToList ().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtMyFrameErase2.ToList ().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Takes space-separated keys, e.g. "a b" hides a and b if they are temporary.
		/// </summary>
		public static void UpDrawOff(string name)
		{
			UpDrawOff (name.Split (' ').ToList ());
		}

		/// <summary>
		/// Only widgets on the temporary lists are affected; other keys are ignored.
		/// </summary>
		public static void UpDrawOff(List<string> vtNames)
		{
			m_vtMyFrameErase.ToList().Where(m => vtNames.Contains(m.Key)).ToList().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
			m_vtMyFrameErase2.ToList().Where(m => vtNames.Contains(m.Key)).ToList().ForEach ((u) => {
				u.Value.gameObject.SetActive(false);
			});
		}

		/// <summary>
		/// Keys are gathered first because the dictionary cannot be changed while it is enumerated.
		/// Matching entries leave the sprite map and both temporary lists, then their components
		/// and all the given objects are destroyed, including objects not found in the map.
		/// </summary>
		public static void DestoryUITexture(List<GameObject> vtGameObjects)
		{
			//ドレインするオブジェクトのキーを抽出
			List<string> sKeyList = new List<string>();
			List<UIWidget> widgeList = new List<UIWidget>();
			foreach(string key in m_vtUITexture.Keys)
			{
				if (vtGameObjects.Contains(m_vtUITexture[key].gameObject))
				{
					sKeyList.Add(key);
					widgeList.Add(m_vtUITexture[key]);
				}
			}
			sKeyList.ForEach(s => m_vtUITexture.Remove(s));
			sKeyList.ForEach(s => m_vtMyFrameErase.Remove(s));
			sKeyList.ForEach(s => m_vtMyFrameErase2.Remove(s));

			widgeList.ForEach(wi => GameObject.Destroy(wi));
			vtGameObjects.ForEach(wi => GameObject.Destroy(wi));
		}

		/// <summary>
		/// Expects a label: the result is cast to UILabel, so a key that resolves to any other
		/// widget type makes the cast throw. Keeps alpha, sets text and outline colour and forces
		/// the outline style.
		/// </summary>
		public static void SetObjColor(string sKey, Color color, Color edgeColor)
		{
			UILabel widge = (UILabel)GetObjectUIWidget(sKey);
			if (widge != null) {
				color.a = widge.color.a;
				widge.color = color;
				widge.effectColor = edgeColor;
				widge.effectStyle = UILabel.Effect.Outline;
			}
		}
		
		public static void DrawBrightFlatOutline(string sName, Rect rect, Color color, bool isPerFrame = true, float alpha = 0.8f, int layer = -7)
		{
			DrawBrightFlatOutline (sName, rect, color, isPerFrame, alpha, layer, 0);
		}
		/// <summary>
		/// Draws two sprites on the same rect, Bright under sName and Flat Outline under sName_2
		/// one depth higher; only the first gets the colour.
		/// </summary>
		public static void DrawBrightFlatOutline(string sName, Rect rect, Color color, bool isPerFrame, float alpha, int layer, int dwPanel)
		{
			DrawUITexture( sName, rect, "Bright", isPerFrame, false, alpha, layer, dwPanel);
			DrawUITexture(sName + "_2", rect, "Flat Outline", isPerFrame, false, alpha, layer + 1, dwPanel);
			SetObjColor(sName, color);
		}
		
		public static void DrawIcon(string sKey, string sIconName, Rect vec2, int layer)
		{
			DrawIcon (sKey, sIconName, vec2, false, layer, 0);
		}

		/// <summary>
		/// Falls back to the itemicon sprite when no Dot atlas has the name. The icon is always put
		/// on the per-frame hide list, keeps its aspect ratio and has its rotation reset by the
		/// zero vector.
		/// </summary>
		public static void DrawIcon(string sKey, string sIconName, Rect vec2, bool isTmp, int layer, int dwPanel)
		{
			if (!atlasDotList.Any(at => at.spriteList.Any(s => s.name == sIconName))) {
				sIconName = "itemicon";
			}
			DrawUITex(sKey, vec2, sIconName,true, false, 1.0f, layer,
			          atlasDotList,Vector3.zero, true, dwPanel);
		}

		/// <summary>
		/// Clones the hidden button template on panel 0 the first time a name is used; later calls
		/// only show it, move it and set the font colour, so size, label text, sprite and alpha
		/// stay as first given. The position is the rect centre with z 0.
		/// </summary>
		public static ButtonItem Button(string sName, Rect rect, 
		                                string sTextureName, float alpha,
		                                string label, int fontsize, Color fontColor)
		{
			ButtonItem button;
			GameObject obButton;
			if (m_vtUIButton.Keys.Contains(sName)) {
				button = (ButtonItem)m_vtUIButton[sName];
				button.DrawOn();
				obButton = button.ObjectHontai;
			} else {
				//ボタンオブジェクトを作成して、個々の要素を設定していく
				obButton = NGUITools.AddChild (rootPanelList[0], baseButton);
				obButton.name = sName;
				obButton.SetActive (true);
				
				//BoxCollider
				BoxCollider obBoxCollider = obButton.GetComponent<BoxCollider> ();
				obBoxCollider.size = new Vector3(rect.width, rect.height, 1);
				
				//Label
				UILabel obLabel = obButton.GetComponentInChildren<UILabel>();
				obLabel.text = label;
				
				//Neguiラベルはフォントによってサイズが異なるので、それも設定しながら調節する
				obLabel.transform.localScale = new Vector3 (fontsize, fontsize, 1);

				//文字消しはドロップシャドウにしとく
				
				obLabel.effectColor = Color.black;
				obLabel.effectDistance = new Vector2(2, 2);
				obLabel.effectStyle = UILabel.Effect.Shadow;
				
				//背景設定
				UISprite obTexture = obButton.GetComponentInChildren<UISprite>();
				obTexture.spriteName = sTextureName;
				obTexture.transform.localScale = new Vector3(rect.width, rect.height, 1);
				// Keeps the template's colour and sets only alpha.
				obTexture.color = new Color(obTexture.color.r, obTexture.color.g, obTexture.color.b, alpha);
				
				button = new ButtonItem(obButton, obTexture, obLabel);
				m_vtUIButton.Add(sName, button);
			}
			
			SetPosition(obButton, (rect.x + rect.xMax) / 2, (rect.y + rect.yMax) / 2, 0);

			button.SetFontColor (fontColor);
			return button;
		}

		/// <summary>
		/// Adds a new sprite without the reuse check in DrawUITex, so the key must not be in use:
		/// Dictionary.Add throws on a duplicate.
		/// </summary>
		public static UISprite AddSprite(string sKey, UIAtlas tAtlas, string sName, int cameraNum = 1)
		{
			UISprite tex = NGUITools.AddSprite (rootPanelList [cameraNum], tAtlas, sName);
			tex.name = sKey;
			m_vtUITexture.Add(sKey, tex);
			return tex;
		}

		/// <summary>
		/// Like Button but cloned from the anime texture template on the given panel, with depth -5
		/// and no label; an existing name is only shown and moved.
		/// </summary>
		public static TextureItem DrawTextureForAnime(string sName, Rect rect, string sTextureName, float alpha, int cameraNum)
		{
			TextureItem button;
			GameObject obButton;
			if (m_vtUIButton.Keys.Contains(sName)) {
				button = m_vtUIButton[sName];
				button.DrawOn();
				obButton = button.ObjectHontai;
			} else {
				//ボタンオブジェクトを作成して、個々の要素を設定していく
				obButton = NGUITools.AddChild (rootPanelList[cameraNum], baseAnimeTexture);
				obButton.name = sName;
				
				//背景設定
				UISprite obTexture = obButton.GetComponentInChildren<UISprite>();
				obTexture.spriteName = sTextureName;
				obTexture.transform.localScale = new Vector3(rect.width, rect.height, 1);
				obTexture.color = new Color(obTexture.color.r, obTexture.color.g, obTexture.color.b, alpha);
				obTexture.depth = -5;
				
				button = new TextureItem(obButton, obTexture);
				m_vtUIButton.Add(sName, button);
			}
			SetPosition(obButton, (rect.x + rect.xMax) / 2, (rect.y + rect.yMax) / 2, 0);
			return button;
		}

		/// <summary>
		/// Destroys only the sprite components in the sprite map and unlists their keys; labels and
		/// buttons are untouched, and the sprites' game objects are not destroyed here.
		/// </summary>
		public static void DestoryAll()
		{
			foreach (UIWidget wi in m_vtUITexture.Values)
			{
				GameObject.Destroy(wi);
			}
			foreach (string key in m_vtUITexture.Keys)
			{
				m_vtMyFrameErase.Remove(key);
				m_vtMyFrameErase2.Remove(key);
			}
			m_vtUITexture.Clear();

		}

		/// <summary>
		/// Returns the first Animation whose name matches, or null.
		/// </summary>
		public static Animation GetAnimation(string sName)
		{
			if (m_vAnimationList.Any (ani => ani.name == sName)) {
				return m_vAnimationList.First(ani => ani.name == sName);
			}
			return null;
		}

		/// <summary>
		/// The first call for an object wraps it in a new parent named _anime plus sKey, on the
		/// panel chosen from the object's layer, gives the parent the named clip and remembers the
		/// pair; later calls for the same object replay the parent's animation and return it.
		/// isAutoPlay sets playAutomatically and isPlayDone starts playback at once. sAnimeName
		/// must name a component from AnimationObjects, since a null result from GetAnimation is
		/// dereferenced.
		/// </summary>
		public static GameObject SetAnimation(string sKey, GameObject go, string sAnimeName, string sClip, 
		                                      bool isAutoPlay = true, bool isPlayDone = true)
		{
			int dwCamera = ParticleCameraScript.GetCameraNum(go.layer, 14);
			
			if (!m_vtParentDictionary.ContainsKey(go)) {
				Animation anime = GetAnimation(sAnimeName);
				AnimationClip clip = anime.GetClip(sClip);
				
				
				if (anime.animation != null) {
					
					GameObject goSet = NGUITools.AddChild(rootPanelList[dwCamera]);
					goSet.name = "_anime" + sKey;
					Animation animeObject = goSet.AddComponent<Animation>();
					goSet.animation.playAutomatically = true;
					goSet.transform.position = new Vector3(goSet.transform.position.x, goSet.transform.position.y, 0);
					animeObject.AddClip(clip, sClip);
					animeObject.clip = clip;
					// Reparenting puts go under the wrapper, so whatever the clip does to the
					// wrapper's transform carries go along.
					go.transform.parent = goSet.transform;
					m_vtParentDictionary.Add(go, goSet);
					
					goSet.animation.playAutomatically = isAutoPlay;
					if (isPlayDone) {
						goSet.animation.Play();
					}
					return goSet;
				}
			} else {
				m_vtParentDictionary[go].animation.Play();
				if (isPlayDone) {
					m_vtParentDictionary[go].animation.Play();
				}
				return m_vtParentDictionary[go];
			}
			return null;
		}

	}
}
