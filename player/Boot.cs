// The host's scenes: the boot scene (GameStartScript, the NGUI UI set, audio objects, prefab
// templates) and the placeholder objects of each level. Blank placeholders only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Boot
{
	// effect prefabs named in the code (the data adds more, see EffectNames)
	static readonly string[] s_effects = {
		"Ground Vortex", "Energy Ring", "arcaneExplosionBase", "Warp FX Prefab", "iceBlockBaseMap",
		"ConfusionBombEffect", "CFX_MagicPoof", "sacredGround", "Blue Rune", "Red Rune", "HitEffect03",
		"GroundHit01", "manaRitual", "iceExplosionBase", "blackHoleBase", "LightningBlast",
		"hitEffect4Base", "miniHitEffect", "Purple Ball FX Prefab",
	};

	static readonly string[] s_skyboxes = { "MoonShine", "Forest", "DawnDusk", "StarryNight", "MoonLight", "Sunny1" };

	// sets the level filler and builds the boot scene
	public static void Start()
	{
		Host.LevelFiller = FillLevel;
		Host.Rendered = Program.Render;
		Host.BuildScene(FillBoot);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static Material Mat()
	{
		Material m = new Material(Shader.Find("Unlit/Transparent"));
		m.mainTexture = new Texture2D(1, 1);
		return m;
	}

	static T Rend<T>(GameObject go) where T : Renderer
	{
		T r = go.AddComponent<T>();
		r.material = Mat();
		return r;
	}

	// a UISprite holding its own blank atlas
	static UIAtlas AtlasObject(GameObject parent, string name, IEnumerable<string> sprites)
	{
		GameObject go = Child(parent, name);
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		atlas.spriteMaterial = Mat();
		foreach (string s in sprites)
		{
			atlas.spriteList.Add(new UIAtlas.Sprite { name = s, outer = new Rect(0, 0, 100, 100), inner = new Rect(0, 0, 100, 100) });
		}
		go.AddComponent<UISprite>().atlas = atlas;
		return atlas;
	}

	static void FontLabel(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		UIFont font = go.AddComponent<UIFont>();
		font.atlas = go.AddComponent<UIAtlas>();
		go.AddComponent<UILabel>().font = font;
	}

	static IEnumerable<string> Lines(string path)
	{
		string file = Path.Combine(Host.ResourcesRoot, path);
		return File.Exists(file) ? File.ReadAllText(file).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
	}

	// names of portraits drawn for each character ("<name>", "<name>基本", "<name>_通常", and the
	// whole images "<name>顔" and "<name>脱衣" PersonScript.DrawTatieImage draws alone)
	static IEnumerable<string> TatieNames()
	{
		foreach (string line in Lines("チルノdata/キャラ初期値.txt").Skip(1))
		{
			string n = line.Split(',')[0].Trim();
			if (n.Length == 0) continue;
			yield return n;
			yield return n + "基本";
			yield return n + "_通常";
			yield return n + "顔";
			yield return n + "脱衣";
		}
	}

	// the battle forecast's boxes: "戦闘確認_<part>_<Person.MikataString>"
	static IEnumerable<string> KakuninNames()
	{
		return from part in new[] { "数値", "武器", "名前" }
			from side in new[] { "味方", "敵", "第三", "第四" }
			select "戦闘確認_" + part + "_" + side;
	}

	// battle-animation frames of each character ("<name>_待機_000", "<name>_攻撃_000", "<name>_回避")
	static IEnumerable<string> DotNames()
	{
		foreach (string line in Lines("チルノdata/キャラ初期値.txt").Skip(1))
		{
			string n = line.Split(',')[0].Trim();
			if (n.Length == 0) continue;
			yield return n + "_待機_000";
			yield return n + "_攻撃_000";
			yield return n + "_回避";
		}
	}

	// effect names: the code's, the effect list's and the scripts' *EFT/*EF2 (the part without '=')
	static IEnumerable<string> EffectNames()
	{
		List<string> specs = new List<string>();
		foreach (string line in Lines("data_others/effectlist.txt").Skip(1))
		{
			specs.AddRange(line.Split(',').Skip(1));
		}
		string stages = Path.Combine(Host.ResourcesRoot, "チルノdata_stages");
		if (Directory.Exists(stages))
		{
			foreach (string f in Directory.GetFiles(stages, "*.txt", SearchOption.AllDirectories))
			{
				foreach (string line in File.ReadAllLines(f))
				{
					if (line.StartsWith("*EFT ") || line.StartsWith("*EF2 "))
					{
						specs.Add(line.Split(' ').Last().Replace('?', ' '));
					}
				}
			}
		}
		HashSet<string> names = new HashSet<string>(s_effects);
		foreach (string spec in specs)
		{
			string name = spec.Split('*').FirstOrDefault(s => !s.Contains("="));
			if (!string.IsNullOrEmpty(name) && name.Trim().Length > 0) names.Add(name.Trim());
		}
		return names;
	}

	static void FillBoot()
	{
		GameObject root = new GameObject("GameStart");
		GameStartScript gs = root.AddComponent<GameStartScript>();
		gs.CustomGuiSKin = new GUISkin();

		// NGUI UI set
		GameObject ui = Child(root, "UI Root (2D)");
		Child(ui, "Camera1").AddComponent<Camera>();
		Child(ui, "Camera2").AddComponent<Camera>();
		for (int i = 1; i <= 10; i++)
		{
			// the panel index is the layer minus 14 (NGUI2D.SetAnimation)
			Child(ui, i == 1 ? "Panel" : "Panel" + i).layer = 13 + i;
		}
		AtlasObject(ui, "Sprite (black)", new[] { "black" });
		AtlasObject(ui, "Sprite (black)2", new[] { "black" });
		GameObject button = Child(ui, "BaseButton");
		button.AddComponent<BoxCollider>();
		Child(button, "Label").AddComponent<UILabel>();
		Child(button, "Sprite").AddComponent<UISprite>();
		Child(Child(ui, "BaseAnimeTexture"), "Sprite").AddComponent<UISprite>();
		FontLabel(ui, "fontLabel");
		FontLabel(ui, "fontLabel2");
		AtlasObject(ui, "SpriteAtlas", new[] { "black", "button", "Bright", "Flat Outline", "line", "矢印",
			"HPBar", "HPBar0", "HPBar2", "HP枠", "status", "status2", "skillSkin", "skillSkin2", "white", "上", "下", "左", "右",
			"change", "E", "横線", "bukigage", "bukigagevalue", "attackBG上", "attackBG下", "ステータス陰陽玉",
			"右上ステータス枠", "左下ステータス枠", "ステータス右下", "ステータス説明", "マジカル咲夜ちゃん" }.Concat(KakuninNames()));
		AtlasObject(ui, "NguiAtlas", new string[0]);
		AtlasObject(ui, "NguiWoodenAtlas", new string[0]);
		AtlasObject(ui, "NguiSciAtlas", new string[0]);
		AtlasObject(ui, "チルノAtlas1", new[] { "タイトルロゴ", "フィールドUI追加部分" });
		AtlasObject(ui, "background1", new string[0]);
		// the title, the status screen's frame and the preparation backgrounds (Junbi.GetHaikeiName)
		AtlasObject(ui, "チルノbackground1", new[] { "チルノtitle", "ステータス枠", "stage1背景", "stage8背景", "stage3_2背景",
			"stage11.5背景_冬", "stage21背景" }.Concat(new[] { 4, 5, 6 }.Select(i => "チルノステージ" + i + "背景")));
		AtlasObject(ui, "Tatie1", TatieNames().Distinct());
		AtlasObject(ui, "Dot1", new[] { "itemicon" }.Concat(DotNames()));
		Animation anim = Child(ui, "AnimationObjects").AddComponent<Animation>();
		foreach (string clip in new[] { "Button", "Logo" })
		{
			anim.AddClip(new AnimationClip { name = clip }, clip);
		}

		// audio
		Child(root, "BGM").AddComponent<AudioSource>().loop = true;
		Child(root, "koukaObjects");

		// objects used in place and switched on and off
		GameObject bg = Child(root, "AttackAnimeBGCamera");
		bg.AddComponent<Camera>();
		bg.AddComponent<Skybox>().material = Mat();
		bg.SetActive(false);
		foreach (string sky in s_skyboxes)
		{
			GameObject go = Child(root, sky);
			go.AddComponent<Skybox>().material = Mat();
			go.SetActive(false);
		}
		Child(root, "CpuThinking").SetActive(false);
		GameObject light = Child(root, "SakutekiLight");
		light.AddComponent<Light>();
		light.SetActive(false);
		GameObject loading = Child(root, "NowLoading");
		loading.AddComponent<NowLoadingScript>();
		loading.SetActive(false);

		// prefab templates: under a switched-off holder, so that they never run but their copies do
		GameObject prefabs = Child(root, "Prefabs");
		prefabs.SetActive(false);
		GameObject dot = Child(prefabs, "DotHokou");
		Rend<ParticleRenderer>(dot);
		dot.AddComponent<PersonScript>();
		Child(dot, "Light").AddComponent<Light>();
		for (int i = 1; i <= 3; i++)
		{
			Rend<MeshRenderer>(Child(dot, "Double" + i));
		}
		foreach (string name in new[] { "GateSample", "rock1", "rock2", "rock3" })
		{
			GameObject gate = Child(prefabs, name);
			Rend<ParticleRenderer>(gate);
			gate.AddComponent<GatePersonScript>();
			Child(gate, "Light").AddComponent<Light>();
		}
		Child(prefabs, "SkimaEffect");
		foreach (string name in new[] { "darkmass", "sakutekimass", "redMass", "blueMass", "yellowMass" })
		{
			Rend<MeshRenderer>(Child(prefabs, name));
		}

		// the particle camera (switched off: its copies are switched on) with the effect prefabs
		GameObject pc = Child(root, "ParticleCamera");
		pc.AddComponent<Camera>().cullingMask = 1 << 16;
		pc.AddComponent<ParticleCameraScript>();
		foreach (string name in EffectNames())
		{
			Child(pc, name);
		}
		pc.SetActive(false);
	}

	// rows and columns of a stage map (comma-separated, one row a line)
	static Vector2 MapCells(string stage)
	{
		string[] rows = Lines("チルノdata_stages/chirno_stage" + stage + "/chirno_stage" + stage + "map.txt").Where(l => l.Trim().Length > 0).ToArray();
		return new Vector2(rows.Length == 0 ? 0 : rows[0].Split(',').Length, rows.Length);
	}

	// the placeholder objects of a level the game looks up
	public static void FillLevel(string level)
	{
		if (!level.StartsWith("T_Chirno_Stage")) return;
		string stage = level.Substring(14);
		Vector2 cells = MapCells(stage);
		Vector3 size = new Vector3(cells.x * 4, 100, cells.y * 4);

		new GameObject("StageScript").AddComponent<StageScript>();
		GameObject terrain = new GameObject("Terrain" + level);
		terrain.AddComponent<Terrain>().terrainData.size = size;
		Child(terrain, "Light").AddComponent<Light>();
		if (stage == "7")
		{
			new GameObject("Terrain_Sukima").AddComponent<Terrain>();
		}

		// looking down as CameraScript.Start expects (-(up*2)+forward), at the map's centre
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(size.x / 2, 30, size.z / 2 - 15);
		cam.transform.rotation = Quaternion.LookRotation(-(Vector3.up * 2f) + Vector3.forward);
		cam.AddComponent<CameraScript>();

		GameObject cursor = new GameObject("Cursor");
		cursor.transform.position = new Vector3(2, 0.25f, 2);
		Rend<MeshRenderer>(cursor);
		cursor.AddComponent<CursorScript>();

		new GameObject("MapObjects");
		new GameObject("masObjects");
		new GameObject("GridProjector").AddComponent<Projector>();
		Rend<MeshRenderer>(new GameObject("TransparentPlane"));
	}
}
