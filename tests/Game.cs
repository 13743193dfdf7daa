// Drives the game the way a player does: through player/Boot (the boot scene with GameStartScript),
// with keys held frame by frame, reading back the text the game draws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using AssemblyCSharp;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string Root = FindRoot();
	public static string Dir;
	static StringWriter s_errors;

	static string FindRoot()
	{
		string d = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(d, "Assets", "Resources"))) d = Path.GetDirectoryName(d);
		return d;
	}

	// starts the game in a fresh working directory (or in the last one, to see what a run kept)
	public static void Start(bool keepDir = false)
	{
		Host.Reset();
		Host.ResourcesRoot = Path.Combine(Root, "Assets", "Resources");
		if (!keepDir || Dir == null)
		{
			Dir = Path.Combine(Path.GetTempPath(), "gametest_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
		}
		Directory.SetCurrentDirectory(Dir);
		s_errors = new StringWriter();
		Console.SetError(s_errors);
		// a new process would start with empty widget tables, fresh shared tables and default
		// options; this one clears what the last run left
		if (GameStartScript.GD != null)
		{
			NGUI2D.Init2();
			Global.Koumoku = new DataContent("data_others/項目");
			Global.SkillKoumoku = new DataContent("data/スキル");
			Global.ShopItemIncrease = new DataContent(CommonFunctions.GetGameDataPath("data_others") + "/お店追加アイテム");
			Global.setting3 = new Setting3();
			CursorScript.ClearLimitedMas();
			Attack.ResetForReset();
			CPU.ResetForReset();
			StageScript.ResetCursorForReset();
		}
		Boot.Start();
		Frames(1);
	}

	// what the game printed as exceptions so far
	public static string Exceptions
	{
		get
		{
			string s = Errors;
			int i = s.IndexOf("[Exception]");
			return i < 0 ? "" : s.Substring(i);
		}
	}

	// all the game printed to stderr so far
	public static string Errors
	{
		get { return s_errors.ToString(); }
	}

	public static void Frames(int n, params KeyCode[] keys)
	{
		Host.SetKeys(keys);
		for (int i = 0; i < n; i++) Host.RunFrame();
		Host.SetKeys(new KeyCode[0]);
	}

	// one press (held two frames), then some frames to let the game react
	public static void Press(KeyCode key, int wait = 10)
	{
		Frames(2, key);
		Frames(wait);
	}

	public static List<string> Text()
	{
		return Program.DrawnText();
	}

	public static bool Shows(string s)
	{
		return Text().Any(l => l.Contains(s));
	}

	// runs frames until the condition holds; false if it never does
	public static bool Until(Func<bool> cond, int max = 1200)
	{
		for (int i = 0; i < max; i++)
		{
			if (cond()) return true;
			Host.RunFrame();
		}
		return cond();
	}

	// the stage's own data (turn, side to move)
	public static StageData Stage
	{
		get { return GameStartScript.GStageScript.GetStageData(); }
	}

	// title → さいしょから → ゲーム開始: the first chapter's opening, played to the battle map
	public static void NewGame()
	{
		NewGameStage();
		for (int i = 0; i < 300 && !OnMap(); i++)
		{
			Press(KeyCode.Z, 8);
		}
	}

	// the same, up to the first chapter's stage coming up (its opening not yet played)
	public static void NewGameStage()
	{
		Start();
		NewGameFromTitle();
	}

	// from the title: さいしょから → ゲーム開始, up to the first chapter's stage coming up
	public static void NewGameFromTitle()
	{
		Until(() => Shows("さいしょから"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.Z);
		Until(() => Shows("ゲーム開始"), 120);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Z);
		Until(() => GameStartScript.GStageScript != null, 600);
	}

	// the player's free cursor on the battle map
	public static bool OnMap()
	{
		return GameStartScript.GStageScript != null && StageScript.EState == E_StageState.E_NORMAL
			&& StageScript.ENormalState == E_NormalState.E_NORMAL && Stage.m_isPlayerTurn == 1;
	}

	public static PersonScript Unit(string name)
	{
		return GameStartScript.GD.GetPersonData(name);
	}

	// runs an event script a call a frame, as the game runs its item and reinforcement scripts
	public static void Script(string text)
	{
		MessageDisp m = new MessageDisp(text + "\n*END", false);
		for (int i = 0; i < 600 && !m.IsEnd; i++)
		{
			m.Move();
			Host.RunFrame();
		}
		Xunit.Assert.True(m.IsEnd);
	}

	// moves the map cursor with the arrows to (x,y)
	public static void CursorTo(int x, int y)
	{
		for (int i = 0; i < 20 && CursorScript.CursorMas.m_x != x; i++) Press(CursorScript.CursorMas.m_x < x ? KeyCode.RightArrow : KeyCode.LeftArrow, 6);
		for (int i = 0; i < 20 && CursorScript.CursorMas.m_y != y; i++) Press(CursorScript.CursorMas.m_y < y ? KeyCode.UpArrow : KeyCode.DownArrow, 6);
	}

	// the shop's stock under 他
	public static string Stock()
	{
		return string.Join(",", ShopData.GetItemsList("他").Select(i => i.BaseName));
	}

	public static string SavePath(int no)
	{
		return Path.Combine(Dir, "savedata_chirno", no + ".dat");
	}
}
