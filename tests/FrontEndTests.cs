/*
 * Exercises the title screen and everything reached from it: the load, new game, options and key
 * config screens, and round trips from a suspend or a save back through loading. Input is given as
 * simulated presses, with restarts in between. ToTitle starts the game and waits for the title
 * menu; passing true keeps the working directory, which Restart relies on so that save files and
 * settings written earlier are read again. TitleChoose, FieldMenu and NewEasyGame chain menu moves
 * into the states the tests need, and some tests read or rewrite save files with BinaryFormatter
 * to check or spoil what was written. Asserts look at GD.EStatus, the loaded level and setting
 * fields, with Screen as the failure text.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using AssemblyCSharp;
using Xunit;

public class FrontEndTests
{
	static string Screen()
	{
		// Failure text: the status, the loaded level, all drawn lines and the exceptions, so an
		// assert shows which screen the game was on.
		return GameStartScript.GD.EStatus + " " + Application.loadedLevelName + "\n" + string.Join("\n", Game.Text()) + "\n" + Game.Exceptions;
	}

	static void ToTitle(bool keepDir = false)
	{
		Game.Start(keepDir);
		// Fails rather than hangs if the title menu does not appear within 120.
		Assert.True(Game.Until(() => Game.Shows("さいしょから"), 120), Screen());
	}

	// a restart: a new process, the same working directory
	void Restart()
	{
		ToTitle(true);
	}

	// title: the cursor starts on the first entry; downs, then confirm
	static void TitleChoose(int downs, KeyCode kettei = KeyCode.Z)
	{
		for (int i = 0; i < downs; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(kettei, 40);
	}

	// battle map: field menu (confirm on an empty square), then the entry downs below the first
	static void FieldMenu(int downs)
	{
		// Confirm on an empty square must open the field menu, and the assert stops the test early
		// if the cursor was on a unit.
		Game.Press(KeyCode.Z, 10);
		Assert.Equal(E_NormalState.E_FIELDCOMMAND, StageScript.ENormalState);
		for (int i = 0; i < downs; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 20);
	}

	// title → さいしょから → the first chapter on easy, played to the battle map
	static void NewEasyGame()
	{
		ToTitle();
		// The second title entry opens the mode and difficulty screen, which starts on クラシック and
		// ノーマル. DownArrow reaches the difficulty row, LeftArrow switches it to イージー, the next
		// DownArrow reaches the start entry and Z starts, leaving Nanido at -1.
		TitleChoose(1);
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.LeftArrow, 4);
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 4);
		Assert.True(Game.Until(() => GameStartScript.GStageScript != null, 600), Screen());
		// Up to 300 confirms push through the opening scenes until the free cursor shows.
		for (int i = 0; i < 300 && !Game.OnMap(); i++) Game.Press(KeyCode.Z, 8);
		Assert.True(Game.OnMap(), Screen());
	}

	[Fact]
	public void StartShowsTheTitleAndItsLogo()
	{
		ToTitle();
		// Host.AllObjects is used because the logo starts inactive, and GameObject.Find returns
		// only active objects.
		GameObject logo = Host.AllObjects().First(go => go.name == "タイトルロゴ");
		Assert.False(logo.activeSelf);
		Game.Frames(60);
		Assert.True(logo.activeSelf);
		Assert.Equal("おてんば恋娘", GameStartScript.GD.AudioSound.CurrentResourceName);
		// a tune with no loop points is left to its own loop, its playhead untouched
		Assert.Equal(0f, GameObject.Find("BGM").GetComponent<AudioSource>().time);
		// Without a suspend save there is no とちゅーから entry.
		Assert.False(Game.Shows("とちゅーから"));
		Assert.True(Game.Shows("2013 sellelin"));
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TitleMenuLeadsToEachScreenAndBack()
	{
		ToTitle();
		TitleChoose(0);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("ロード"), Screen());
		Game.Press(KeyCode.X, 40);
		Assert.True(Game.Shows("さいしょから"), Screen());
		TitleChoose(1);
		Assert.True(Game.Shows("ゲーム開始"), Screen());
		Game.Press(KeyCode.X, 40);
		Assert.True(Game.Shows("さいしょから"), Screen());
		// After each X the title cursor is back on the first entry, so UpArrow wraps it round to
		// the last one, 環境設定.
		Game.Press(KeyCode.UpArrow, 4);
		TitleChoose(0);
		Assert.True(Game.Shows("環境設定"), Screen());
		Game.Press(KeyCode.X, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("さいしょから"), Screen());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void SuspendOnTheMapThenResumeFromTheTitle()
	{
		Game.NewGame();
		// The cursor is moved off its starting square so that the resume check compares a changed
		// position.
		Game.Press(KeyCode.RightArrow, 20);
		Mas cursor = CursorScript.CursorMas;
		// Each live unit is recorded as its name plus its square, in order, so the resume must
		// restore both who is alive and where they stand.
		string[] people = GameStartScript.GD.AllPeopleLive(false).Select(p => p.PersonData.ShortName + p.PersonData.MasData).ToArray();
		// The second field menu entry brings up the suspend prompt, and confirming it writes slot
		// 0 and returns to the title.
		FieldMenu(1);
		Assert.True(Game.Shows("中断してゲームを終了します"), Screen());
		Game.Press(KeyCode.Z, 40);
		Assert.True(File.Exists(Game.SavePath(0)));
		// With a suspend save present, とちゅーから becomes the first title line, so TitleChoose(0)
		// resumes it.
		Assert.Equal("とちゅーから", Game.Text()[0]);
		TitleChoose(0);
		Assert.True(Game.Until(Game.OnMap, 120), Screen());
		Assert.Equal("T_Chirno_Stage1", Application.loadedLevelName);
		Assert.Equal(cursor.ToString(), CursorScript.CursorMas.ToString());
		Assert.Equal(people, GameStartScript.GD.AllPeopleLive(false).Select(p => p.PersonData.ShortName + p.PersonData.MasData).ToArray());
		Assert.Equal(0, GameStartScript.GD.setting1.Nanido);
		Assert.Equal("", Game.Exceptions);
	}

	// answering no to 中断 goes back to the map and writes nothing
	[Fact]
	public void SuspendAnsweredNoKeepsPlaying()
	{
		Game.NewGame();
		FieldMenu(1);
		Game.Press(KeyCode.X, 20);
		Assert.True(Game.OnMap(), Screen());
		// Slot 0 is the suspend slot, so its absence shows that nothing was written.
		Assert.False(File.Exists(Game.SavePath(0)));
	}

	// a save made on the map through 中断's save screen on easy, loaded after a restart
	[Fact]
	public void SaveOnEasyThenLoadItAfterARestart()
	{
		NewEasyGame();
		// On easy the same entry opens the save screen. Z there saves to slot 1, and play returns
		// to the map.
		FieldMenu(1);
		Assert.True(Game.Shows("セーブ"), Screen());
		Game.Press(KeyCode.Z, 20);
		Assert.True(File.Exists(Game.SavePath(1)));
		Assert.True(Game.OnMap(), Screen());
		Restart();
		// A plain save does not offer とちゅーから, so the first entry is still ロード.
		Assert.False(Game.Shows("とちゅーから"));
		TitleChoose(0);
		Assert.True(Game.Shows("一章"), Screen());
		Assert.True(Game.Shows("イージー"), Screen());
		Game.Press(KeyCode.Z, 10);
		Assert.True(Game.Until(Game.OnMap, 120), Screen());
		Assert.Equal("T_Chirno_Stage1", Application.loadedLevelName);
		// -1 is the easy setting chosen in NewEasyGame, and DwLastSaveNo records slot 1 as the
		// last save.
		Assert.Equal(-1, GameStartScript.GD.setting1.Nanido);
		Assert.Equal(1, Global.setting3.DwLastSaveNo);
		Assert.Equal("", Game.Exceptions);
	}

	// an empty slot, a save of the other game title and a damaged file (slot 4) are not loaded
	[Fact]
	public void LoadRefusesAnEmptySlotAndTheOtherTitlesSave()
	{
		NewEasyGame();
		FieldMenu(1);
		Game.Press(KeyCode.Z, 20);
		SaveData sd;
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream fs = File.OpenRead(Game.SavePath(1))) sd = (SaveData)bf.Deserialize(fs);
		// GameTitle 0 marks the save as the other title's, while this game's new games carry 1.
		sd.GlobalData.setting1.GameTitle = 0;
		using (FileStream fs = File.Create(Game.SavePath(1))) bf.Serialize(fs, sd);
		// Slot 4 gets only the first 2000 bytes of the same file, a cut-off copy.
		File.WriteAllBytes(Game.SavePath(4), File.ReadAllBytes(Game.SavePath(1)).Take(2000).ToArray());
		Restart();
		TitleChoose(0);
		// Slot 1 is drawn as unusable data, and confirming it leaves the load screen up.
		Assert.True(Game.Shows("使用不可データ"), Screen());
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("ロード"), Screen());
		// The next two confirms land on the empty slot and on slot 4, and each must leave EStatus
		// at E_LOAD.
		Game.Press(KeyCode.RightArrow, 4);
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("ロード"), Screen());
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Assert.Equal("", Game.Exceptions);
	}

	// L and R turn the slot pages; only the page turned to is drawn (page 1 wraps to 241-256)
	[Fact]
	public void LoadScreenPagesDrawOnlyTheirOwnSlots()
	{
		ToTitle();
		TitleChoose(0);
		// Pages hold sixteen slots, so page 2 begins at 17. One S forward and two A presses back
		// end on the last page.
		Game.Press(KeyCode.S, 20);
		Game.Press(KeyCode.A, 20);
		Game.Press(KeyCode.A, 20);
		// Labels drawn on one line are split on double spaces so each slot number is checked on
		// its own. "1" and "17" are the first slots of pages 1 and 2.
		string[] labels = Game.Text().SelectMany(l => l.Split("  ")).ToArray();
		Assert.Single(labels, "ロード");
		Assert.Contains("241", labels);
		Assert.DoesNotContain("1", labels);
		Assert.DoesNotContain("17", labels);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void NewGameStartsWithTheChosenModeAndDifficulty()
	{
		ToTitle();
		TitleChoose(1);
		Assert.True(Game.Shows("クラシックモード"), Screen());
		// RightArrow flips クラシック to カジュアル, DownArrow goes to the difficulty row on ノーマル, and
		// LeftArrow turns that to イージー. The result is stored as IsCasual 1 and Nanido -1.
		Game.Press(KeyCode.RightArrow, 4);
		Assert.True(Game.Shows("カジュアルモード"), Screen());
		Game.Press(KeyCode.DownArrow, 4);
		Assert.True(Game.Shows("ノーマルモード"), Screen());
		Game.Press(KeyCode.LeftArrow, 4);
		Assert.True(Game.Shows("イージーモード"), Screen());
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
		Assert.True(Game.Until(() => GameStartScript.GStageScript != null, 120), Screen());
		Assert.Equal("T_Chirno_Stage1", Application.loadedLevelName);
		Assert.Equal(E_Status.E_STAGE, GameStartScript.GD.EStatus);
		Assert.Equal(1, GameStartScript.GD.setting1.IsCasual);
		Assert.Equal(-1, GameStartScript.GD.setting1.Nanido);
		Assert.Equal(1, GameStartScript.GD.setting1.GameTitle);
		Assert.Equal("", Game.Exceptions);
	}

	// leaving the difficulty screen and coming back keeps the choice shown and stored
	[Fact]
	public void DifficultyScreenKeepsTheChoiceAfterACancel()
	{
		ToTitle();
		TitleChoose(1);
		// The DownArrow moves to the difficulty row. After the X and the return to this screen,
		// the same move must still show ノーマル, with Nanido 0 stored.
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.X, 40);
		TitleChoose(1);
		Game.Press(KeyCode.DownArrow, 4);
		Assert.True(Game.Shows("ノーマルモード"), Screen());
		Assert.Equal(0, GameStartScript.GD.setting1.Nanido);
	}

	[Fact]
	public void OptionsTakeEffectAndSurviveARestart()
	{
		ToTitle();
		Game.Press(KeyCode.UpArrow, 4);
		TitleChoose(0);
		Assert.True(Game.Shows("環境設定"), Screen());
		// Each key changes the option row the cursor is on, and the DownArrow after it moves to
		// the next row, so these eleven keys set eleven rows in turn from the top.
		KeyCode[] change = { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow,
			KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow };
		foreach (KeyCode k in change)
		{
			Game.Press(k, 4);
			Game.Press(KeyCode.DownArrow, 4);
		}
		// Volume, full screen and the battle background camera's far plane must already have
		// changed before the options screen is left.
		Assert.Equal(0.3f, GameStartScript.GD.AudioSound.CurrentAudioSource.volume, 3);
		Assert.True(UnityEngine.Screen.fullScreen);
		Assert.Equal(1000f, Attack.AttackBGCamera.camera.far);
		Game.Press(KeyCode.X, 40);
		// After the restart the same values are read back from Setting3, so they are kept across
		// the restart and applied again.
		Restart();
		Setting3 s = Global.setting3;
		Assert.Equal(new[] { 0, 1, 0, 1, 1, 90, 90, 0, 1, 2, 0, 0 }, new[] { s.IsAnime, s.MessageWait, s.IsTurnEndConfirm, s.IsAutoTurnEnd,
			s.IsAutoCursor, s.BGMVolumn, s.KOUKAON, s.Grid, s.IsFullScreen, s.QualityLevel, s.Is5TurnSave, s.IsKeyboardDisable });
		Assert.Equal(0.3f, GameStartScript.GD.AudioSound.CurrentAudioSource.volume, 3);
		TitleChoose(1);
		// Two downs and Z start a classic game on normal, where the grid setting must have left
		// the grid projector off.
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
		Assert.True(Game.Until(() => GameStartScript.GStageScript != null, 120), Screen());
		Assert.False(GameObject.Find("GridProjector").GetComponent<Projector>().enabled);
		Assert.Equal(1000f, Attack.AttackBGCamera.camera.far);
		Assert.Equal("", Game.Exceptions);
	}

	// switching the keyboard off asks first; once off, only the joypad works
	[Fact]
	public void KeyboardOffAsksFirstThenOnlyTheJoypadWorks()
	{
		ToTitle();
		Game.Press(KeyCode.UpArrow, 4);
		TitleChoose(0);
		// From the first options row, two UpArrows reach the keyboard row. RightArrow there asks
		// for confirmation, and X answers no, keeping the setting at 0.
		Game.Press(KeyCode.UpArrow, 4);
		Game.Press(KeyCode.UpArrow, 4);
		Game.Press(KeyCode.RightArrow, 4);
		Assert.True(Game.Shows("全てのキーボード操作を無効にします。"), Screen());
		Game.Press(KeyCode.X, 4);
		Assert.Equal(0, Global.setting3.IsKeyboardDisable);
		Game.Press(KeyCode.RightArrow, 4);
		Game.Press(KeyCode.Z, 4);
		Assert.Equal(1, Global.setting3.IsKeyboardDisable);
		// With the keyboard off, X no longer leaves the options but JoystickButton1 does. After
		// the restart, Z is still ignored and JoystickButton0 opens the load screen.
		Game.Press(KeyCode.X, 40);
		Assert.Equal(E_Status.E_OPTION, GameStartScript.GD.EStatus);
		Game.Press(KeyCode.JoystickButton1, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Restart();
		Assert.Equal(1, Global.setting3.IsKeyboardDisable);
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Game.Press(KeyCode.JoystickButton0, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
	}

	[Fact]
	public void KeyConfigChangesTheKeyTheGameReads()
	{
		ToTitle();
		Game.Press(KeyCode.UpArrow, 4);
		TitleChoose(0);
		Game.Press(KeyCode.UpArrow, 4);
		// One UpArrow reaches the key config row, and RightArrow selects its keyboard page; the
		// joypad test reaches its page without the RightArrow.
		Game.Press(KeyCode.RightArrow, 4);
		Game.Press(KeyCode.Z, 4);
		Assert.True(Game.Shows("キーコンフィグ(キーボード)"), Screen());
		// The first entry is rebound to Return. Afterwards Z no longer confirms on the title but
		// Return does, and it still does after the restart.
		Game.Press(KeyCode.Z, 4);
		Assert.True(Game.Shows("キーを押してください"), Screen());
		Game.Press(KeyCode.Return, 4);
		Assert.True(Game.Shows("Return"), Screen());
		Game.Press(KeyCode.X, 4);
		Game.Press(KeyCode.X, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Game.Press(KeyCode.Return, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Restart();
		Game.Press(KeyCode.Z, 40);
		Assert.Equal(E_Status.E_TITLE, GameStartScript.GD.EStatus);
		Game.Press(KeyCode.Return, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
		Assert.Equal("", Game.Exceptions);
	}

	// the joypad screen takes only joypad buttons
	[Fact]
	public void JoypadKeyConfigIgnoresKeyboardKeys()
	{
		ToTitle();
		Game.Press(KeyCode.UpArrow, 4);
		TitleChoose(0);
		Game.Press(KeyCode.UpArrow, 4);
		Game.Press(KeyCode.Z, 4);
		Assert.True(Game.Shows("キーコンフィグ(ジョイパッド)"), Screen());
		Game.Press(KeyCode.Z, 4);
		// A Return pressed while the prompt is up is not taken: the prompt stays, and
		// JoystickButton9 becomes the key, which then opens the load screen from the title.
		Game.Press(KeyCode.Return, 4);
		Assert.True(Game.Shows("キーを押してください"), Screen());
		Game.Press(KeyCode.JoystickButton9, 4);
		Assert.True(Game.Shows("JoystickButton9"), Screen());
		Game.Press(KeyCode.X, 4);
		Game.Press(KeyCode.X, 40);
		Game.Press(KeyCode.JoystickButton9, 40);
		Assert.Equal(E_Status.E_LOAD, GameStartScript.GD.EStatus);
	}

	// the party as a save keeps it: money, storage, supports, each ally's level and items, the shop's added stock
	static string Party()
	{
		Global gd = GameStartScript.GD;
		// Builds one string for the party so that a single Assert.Equal covers money, storage
		// size, the 大妖精 and レティ support level, each ally's name, level and item names, and the
		// shop stock.
		return gd.setting2.DwMoeny + " " + gd.YusouItems.Count + " " + gd.ShienList.GetShienLevel("大妖精", "レティ") + " "
			+ string.Join(" ", gd.MasterAllMikataPeople.Select(p => p.ShortName + p.PersonData.Level + string.Join("", p.PersonData.ItemList.Select(i => i.BaseName))))
			+ " " + Game.Stock();
	}

	// chapter 2 opens with the save screen; the save made there, loaded after a restart, starts the chapter afresh: opening, 出撃準備, then its enemies
	[Fact]
	public void ChapterTwoOpensWithTheSaveScreen()
	{
		Game.NewGame();
		// Money and チルノ's level are changed first so that the reloaded party cannot match a fresh
		// game's by chance.
		GameStartScript.GD.setting2.DwMoeny = 4321;
		Game.Unit("チルノ").PersonData.Level = 5;
		// Loading chapter 2 directly opens its save screen. Z saves to slot 1, and the chapter
		// then goes on to its opening script.
		Application.LoadLevel("T_Chirno_Stage2");
		Game.Frames(40);
		Assert.Equal(E_Status.E_SAVE, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("セーブ"), Screen());
		Game.Press(KeyCode.Z, 60);
		Assert.True(File.Exists(Game.SavePath(1)));
		Assert.Equal(E_Status.E_STAGE, GameStartScript.GD.EStatus);
		Assert.Equal(E_StageState.E_STARTSCRIPT, StageScript.EState);
		string party = Party();
		Restart();
		TitleChoose(0);
		// The first title entry opens ロード, and Z loads slot 1.
		Game.Press(KeyCode.Z, 60);
		Assert.Equal("T_Chirno_Stage2", Application.loadedLevelName);
		Assert.True(Game.Until(() => Game.Shows("あなたが"), 300), Screen());
		for (int i = 0; i < 20 && !Game.Shows("出撃準備"); i++) Game.Press(KeyCode.Z, 8);
		Assert.True(Game.Shows("出撃準備"), Screen());
		Assert.Equal(party, Party());
		// Three downs reach 戦闘開始, the fourth 出撃準備 entry.
		for (int i = 0; i < 3; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
		for (int i = 0; i < 20 && !Game.OnMap(); i++) Game.Press(KeyCode.Z, 8);
		Assert.True(Game.OnMap(), Screen());
		Assert.Equal(1, Game.Stage.m_dwTurnNum);
		// 阿弥 on the map shows that the chapter's enemies were placed.
		Assert.NotNull(Game.Unit("阿弥"));
		// the next turn start heals and hurts on the reloaded stage's camera: poisoned チルノ loses HP
		Person c = Game.Unit("チルノ").PersonData;
		c.SetPoison();
		int hp = c.HP;
		// FieldMenu(3) from (0,0) picks the fourth field menu entry. The loop then confirms
		// through whatever follows until turn 2 begins, capped at 200 presses.
		Game.CursorTo(0, 0);
		FieldMenu(3);
		for (int i = 0; i < 200 && !(Game.OnMap() && Game.Stage.m_dwTurnNum == 2); i++) Game.Press(KeyCode.Z, 20);
		Assert.True(Game.OnMap() && Game.Stage.m_dwTurnNum == 2, Screen());
		Assert.True(c.HP < hp);
		Assert.Equal("", Game.Exceptions);
	}

	// a used slot asks before it is overwritten; cancelling starts the chapter without a save
	[Fact]
	public void ChapterSaveScreenAsksBeforeOverwritingAndCancels()
	{
		NewEasyGame();
		FieldMenu(1);
		// This save puts a chapter 1 save in slot 1, so chapter 2's save screen finds the slot in
		// use.
		Game.Press(KeyCode.Z, 20);
		Application.LoadLevel("T_Chirno_Stage2");
		Game.Frames(40);
		// Z on the used slot asks to overwrite. RightArrow and Z answer with the other choice and
		// return to the slot list, and X then leaves without saving.
		Game.Press(KeyCode.Z, 10);
		Assert.True(Game.Shows("上書きします。"), Screen());
		Game.Press(KeyCode.RightArrow, 4);
		Game.Press(KeyCode.Z, 10);
		Assert.True(Game.Shows("セーブ"), Screen());
		Game.Press(KeyCode.X, 60);
		Assert.Equal(E_Status.E_STAGE, GameStartScript.GD.EStatus);
		Assert.Equal(E_StageState.E_STARTSCRIPT, StageScript.EState);
		SaveData sd;
		using (FileStream fs = File.OpenRead(Game.SavePath(1))) sd = (SaveData)new BinaryFormatter().Deserialize(fs);
		// Slot 1 still holds the chapter 1 save, stage "1".
		Assert.Equal("1", sd.StageDataContent.m_dwStage);
		Assert.Equal("", Game.Exceptions);
	}
}
