/*
 * Tests play whole turns and chapters through key presses and check the game's data and its drawn
 * text. Every test starts with Game.NewGame and drives the map through small helpers built on
 * Game.Press and Game.Text. Pick, Act, Menu and EndTurn open and walk the command menus, and
 * ToPlayer and ToBattle confirm messages until the free cursor is back. Scripts sent with
 * Game.Script set up units, items and enemies directly. Most tests end by requiring that nothing
 * was printed as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssemblyCSharp;
using Xunit;

public class TurnTests
{
	/// <summary>
	/// Only these words count as menu commands when the drawn text is parsed, so a command missing
	/// here can never be picked or listed.
	/// </summary>
	static readonly string[] s_commands = { "話す", "再動", "札", "攻撃", "大ちゃんポケット", "持ち物", "物交換", "共鳴", "三位一体", "人交換", "交代", "降ろす", "待機", "勝利条件", "中断", "環境", "ターン終了" };

	// picks a command of the open menu (the drawn menu lines, top to bottom), from the one lit yellow
	static void Pick(string label)
	{
		// A drawn line can hold several entries separated by two spaces, so lines are split first
		// and then filtered down to known commands, keeping their top-to-bottom order.
		List<string> items = Game.Text().SelectMany(l => l.Split(new[] { "  " }, StringSplitOptions.None)).Where(l => s_commands.Contains(l)).ToList();
		Assert.Contains(label, items);
		// The lit entry is found as an active UILabel coloured exactly yellow whose text is one of
		// the parsed commands.
		UILabel at = Host.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<UILabel>()).FirstOrDefault(l => l != null && l.color == Color.yellow && items.Contains(l.text));
		// With no lit label found, the cursor is taken to be on the first entry.
		int from = at == null ? 0 : items.IndexOf(at.text);
		// The number of DownArrow presses is the forward distance modulo the menu length, which
		// relies on the cursor wrapping from the last entry to the first. For example, with 5
		// entries, the cursor on index 3 and the target on index 1, (1 - 3 + 5) % 5 = 3 presses go
		// 3→4→0→1.
		for (int i = 0; i < (items.IndexOf(label) - from + items.Count) % items.Count; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z);
	}

	// the unit at (x,y) acts from where it stands with the command
	static void Act(int x, int y, string label)
	{
		Game.CursorTo(x, y);
		Game.Press(KeyCode.Z);
		// The second press is given a longer wait so the command menu is drawn before Pick reads
		// the text.
		Game.Press(KeyCode.Z, 20);
		Pick(label);
	}

	// plays on (confirming each message) until the player's free cursor is back
	static bool ToPlayer(int max = 200)
	{
		// Two frames run first so a change just triggered can take effect before OnMap is checked;
		// otherwise the loop could return at once on the old state.
		Game.Frames(2);
		for (int i = 0; i < max && !Game.OnMap(); i++) Game.Press(KeyCode.Z, 20);
		return Game.OnMap();
	}

	// field menu on an empty square: ターン終了, yes to the confirm
	static void EndTurn()
	{
		Game.CursorTo(0, 0);
		Game.Press(KeyCode.Z);
		Pick("ターン終了");
		// Z is pressed only when the game is in its confirm state, so no extra press lands
		// elsewhere when there is no confirm step.
		if (StageScript.ENormalState == E_NormalState.E_TURNENDCONFIRM) Game.Press(KeyCode.Z);
	}

	static string Pair(string name)
	{
		// This is an empty string when the unit has no partner; names are comma-joined in
		// DoublePeople order.
		return string.Join(",", Game.Unit(name).PersonData.DoublePeople);
	}

	static bool OnTitle()
	{
		// This waits up to 900 frames for the title's first entry to be drawn.
		return Game.Until(() => Game.Shows("さいしょから"), 900);
	}

	[Fact]
	public void PairSwapSwitchAndDropOffWithTheKeys()
	{
		Game.NewGame();
		Act(1, 2, "共鳴");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z, 60);
		Assert.Equal("レティ", Pair("チルノ"));
		Act(2, 1, "人交換");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z, 60);
		Assert.Equal("", Pair("チルノ"));
		Assert.Equal("レティ", Pair("大妖精"));
		// 交代 is picked straight away, with no Act, because the swap leaves a command menu open.
		Pick("交代");
		Game.Frames(30);
		Assert.Equal("大妖精", Pair("レティ"));
		Pick("降ろす");
		Game.Press(KeyCode.Z, 60);
		Assert.Equal("", Pair("レティ"));
		// After 降ろす, 大妖精 is no longer a child and stands on a square of its own.
		Assert.False(Game.Unit("大妖精").PersonData.IsChild);
		Assert.NotEqual(Game.Unit("大妖精").MasData, Game.Unit("レティ").MasData);
		Assert.True(Game.OnMap());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void WaitingWithEveryUnitEndsTheTurnWhenAutoTurnEndIsOn()
	{
		Game.NewGame();
		// The option is reset in finally whether or not the assertions pass.
		Global.setting3.IsAutoTurnEnd = 1;
		try
		{
			Act(1, 1, "待機");
			Act(2, 1, "待機");
			// With one unit still free, the turn stays with the player.
			Assert.True(Game.OnMap());
			Assert.True(Game.Unit("チルノ").PersonData.IsActionEnd);
			Act(1, 2, "待機");
			// The last 待機 alone ends the turn; EndTurn is never called.
			Assert.True(Game.Until(() => Game.Stage.m_isPlayerTurn == 0, 300));
		}
		finally
		{
			Global.setting3.IsAutoTurnEnd = 0;
		}
	}

	[Fact]
	public void FieldMenuShowsTheWinAndLoseConditions()
	{
		Game.NewGame();
		Game.CursorTo(0, 0);
		Game.Press(KeyCode.Z);
		Pick("勝利条件");
		Assert.True(Game.Shows("ミスティアの撃破"), string.Join("\n", Game.Text()));
		Assert.True(Game.Shows("大妖精の敗走"));
		// The first X closes the conditions view and the second closes the field menu.
		Game.Press(KeyCode.X, 20);
		Game.Press(KeyCode.X, 20);
		Assert.True(Game.OnMap());
		Assert.False(Game.Shows("ミスティアの撃破"));
	}

	[Fact]
	public void SuspendEndsTheGameAndResumeComesBackToTheSameTurn()
	{
		Game.NewGame();
		Act(1, 1, "待機");
		Game.CursorTo(0, 0);
		Game.Press(KeyCode.Z);
		Pick("中断");
		Assert.True(Game.Shows("中断してゲームを終了します"), string.Join("\n", Game.Text()));
		Game.Press(KeyCode.Z, 30);
		Assert.True(OnTitle());
		// Z on the title's first entry resumes the suspended game.
		Game.Press(KeyCode.Z);
		Assert.True(Game.Until(() => Game.OnMap(), 600));
		// The per-unit action flags survive the suspend and resume.
		Assert.True(Game.Unit("チルノ").PersonData.IsActionEnd);
		Assert.False(Game.Unit("大妖精").PersonData.IsActionEnd);
		Assert.Equal("", Game.Exceptions);
	}

	// runs and draws a script the way StageScript runs its own
	class Runner : MonoBehaviour
	{
		/// <summary>
		/// Update advances the script each frame and OnGUI draws it, so its text reaches Game.Text
		/// like a stage's own script.
		/// </summary>
		public MessageDisp m_tMessage;
		void Update() { m_tMessage.Move(); }
		void OnGUI() { m_tMessage.Draw(); }
	}

	[Fact]
	public void EndingTheTurnLetsTheEnemyMoveAndCountsTheTurn()
	{
		Game.NewGame();
		// Enemy positions are kept as strings so they can be compared after the enemy phase.
		var before = GameStartScript.GD.AllTekiPeople(false).Select(p => p.MasData.ToString()).ToList();
		EndTurn();
		Assert.True(Game.Until(() => Game.Stage.m_isPlayerTurn == 0, 300));
		// The turn number stays 1 during the enemy phase and only rises to 2 when the player's
		// turn comes back.
		Assert.Equal(1, Game.Stage.m_dwTurnNum);
		Assert.True(ToPlayer());
		Assert.Equal(2, Game.Stage.m_dwTurnNum);
		// The test passes if at least one enemy position changed.
		Assert.NotEqual(before, GameStartScript.GD.AllTekiPeople(false).Select(p => p.MasData.ToString()).ToList());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TurnStartBringsReinforcementsAndPoisonHurts()
	{
		Game.NewGame();
		Game.Script("*EG3 0 妖精 9,9 ID09 B G1 妖精 1 高速蒼弾\n*JO1 チルノ 猛毒 味方 3");
		int hp = Game.Unit("チルノ").PersonData.HP;
		EndTurn();
		Assert.True(ToPlayer());
		Assert.Contains(GameStartScript.GD.AllTekiPeople(true), p => p.PersonData.TekiID == "ID09");
		// Poison is checked by HP only dropping across the turn change.
		Assert.True(Game.Unit("チルノ").PersonData.HP < hp);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void AnNpcTakesItsOwnTurnBetweenThePlayerAndTheEnemy()
	{
		Game.NewGame();
		Game.Script("*NPC 妖精 0,4 ID20 A G9 妖精 1 高速蒼弾");
		EndTurn();
		List<int> sides = new List<int>();
		// Only changes of the side to move are recorded. Because LastOrDefault of the empty list
		// is 0, a starting value of 1 is always appended, giving the expected player (1), NPC (2),
		// enemy (0) order.
		Game.Until(() => { if (sides.LastOrDefault() != Game.Stage.m_isPlayerTurn) sides.Add(Game.Stage.m_isPlayerTurn); return Game.Stage.m_isPlayerTurn == 0; }, 2000);
		Assert.Equal(new List<int> { 1, 2, 0 }, sides.Take(3).ToList());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void ClearingChapterOneLoadsChapterTwo()
	{
		Game.NewGame();
		Game.Script("*RMA 妖精\n*REM ルーミア\n*REM ミスティア");
		for (int i = 0; i < 300 && StageScript.EState != E_StageState.E_CLEARSCRIPT; i++) Game.Press(KeyCode.Z, 20);
		Assert.Equal(E_StageState.E_CLEARSCRIPT, StageScript.EState);
		// If the level does not load while frames run on their own, ToStage2 presses Z through
		// whatever prompts stand in the way.
		Assert.True(Game.Until(() => Application.loadedLevelName == "T_Chirno_Stage2" && GameStartScript.GStageScript != null, 3000) || ToStage2());
		Assert.Equal("2", Game.Stage.m_dwStage);
		// The clear turn of chapter one is stored under the key "1".
		Assert.True(GameStartScript.GD.setting2.VtClearTurn.ContainsKey("1"));
		Assert.Equal("", Game.Exceptions);
	}

	static bool ToStage2()
	{
		for (int i = 0; i < 300 && Application.loadedLevelName != "T_Chirno_Stage2"; i++) Game.Press(KeyCode.Z, 20);
		return Application.loadedLevelName == "T_Chirno_Stage2";
	}

	// a chapter loaded as the clear before it loads it: its save screen cancelled, the opening skipped, 戦闘開始 picked
	static void ToBattle()
	{
		// The save screen shows "NO DATA" for an empty slot, and X cancels it.
		Assert.True(Game.Until(() => Game.Shows("NO DATA"), 3000));
		Game.Press(KeyCode.X, 20);
		Game.Press(KeyCode.Space, 40);
		Assert.True(Game.Until(() => Game.Shows("戦闘開始"), 300), string.Join("\n", Game.Text()));
		// The press count assumes the cursor starts on the entry right after 出撃準備. For example,
		// with 出撃準備 at index 4 and 戦闘開始 at index 6, this gives 6 - 4 - 1 = 1 press.
		int at = Game.Text().IndexOf("戦闘開始") - Game.Text().IndexOf("出撃準備") - 1;
		for (int i = 0; i < at; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
		Assert.True(ToPlayer());
	}

	// chapters 4 to 6 each end by their own rule (6 on turn 24 with the field cleared, its gate standing) and load the next
	[Fact]
	public void ClearingChaptersFourToSixLoadsTheNext()
	{
		Game.NewGame();
		// Chapter flags for 2 and 3 are set as if those chapters had been played, before stage 4
		// is loaded directly.
		GameStartScript.GD.setting2.InitStageFlg("2");
		GameStartScript.GD.setting2.InitStageFlg("3");
		// Entries are indexed by n - 4, so chapters 4, 5 and 6 use entries 0, 1 and 2.
		string[] wins = { "*REM 文\n*REM にとり\n*REM 椛\n*REM はたて", "*RMA 妖精\n*REM 天子", "*RMA 妖精" };
		Application.LoadLevel("T_Chirno_Stage4");
		for (int n = 4; n <= 7; n++)
		{
			ToBattle();
			Assert.Equal(n.ToString(), Game.Stage.m_dwStage);
			// Chapter 7 is only checked to load; it has no win script here.
			if (n == 7) break;
			Game.Script(wins[n - 4]);
			if (n == 6)
			{
				Assert.True(ToPlayer());
				Assert.Equal(E_StageState.E_NORMAL, StageScript.EState);
				Assert.True(EventWinLose.IsAlive("門0"));
				// Chapter 6 stays in normal play with its gate alive until the turn number is set
				// to 24, which lets its clear rule fire.
				Game.Stage.m_dwTurnNum = 24;
			}
			// Z is pressed through the clear scenes until the next chapter's level name is loaded.
			for (int i = 0; i < 300 && Application.loadedLevelName != "T_Chirno_Stage" + (n + 1); i++) Game.Press(KeyCode.Z, 20);
		}
		Assert.Equal("", Game.Exceptions);
	}

	// a clear of chapter 7 plays the ending, the record and the staff roll, then the title
	[Fact]
	public void ClearingChapterSevenPlaysTheEndingThenTheTitle()
	{
		Game.NewGame();
		Application.LoadLevel("T_Chirno_Stage7");
		ToBattle();
		Game.Script("*REM 紫\n*REM 巫女\n*FLG 24 ON");
		Assert.True(Game.Until(() => Game.Shows("NO DATA"), 3000) || PressUntil("NO DATA"));
		Game.Press(KeyCode.X, 20);
		// The texts must appear in this order, each within 300 presses.
		foreach (string s in new[] { "これであたいが幻想郷で最強ね！", "チルノは今日も最強を目指している。", "ここまで遊んでくれてありがとう", "さいしょから" })
		{
			Assert.True(PressUntil(s), s);
		}
		Assert.Equal("", Game.Exceptions);
	}

	static bool PressUntil(string s)
	{
		for (int i = 0; i < 300 && !Game.Shows(s); i++) Game.Press(KeyCode.Z, 20);
		return Game.Shows(s);
	}

	[Fact]
	public void LosingDaiyouseiIsGameOverAndBackToTheTitle()
	{
		Game.NewGame();
		Game.Script("*REM 大妖精");
		Assert.True(Game.Until(() => StageScript.EState == E_StageState.E_GAMEOVER, 300));
		Assert.True(OnTitle());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void HoldingLAndRResetsToTheTitle()
	{
		Game.NewGame();
		// Holding for 100 frames is not enough to reset, so the game stays on the map.
		Game.Frames(100, KeyCode.A, KeyCode.S);
		Game.Frames(5);
		Assert.True(Game.OnMap());
		// An item is put in storage so the new game that follows can be shown to start with it
		// empty.
		GameStartScript.GD.YusouData.AddItem(new Item("傷薬"));
		// This 125-frame hold does reach the title.
		Game.Frames(125, KeyCode.A, KeyCode.S);
		Assert.True(OnTitle());
		// a new game from there starts with a new game's storage and shop
		Game.NewGameFromTitle();
		Assert.NotNull(GameStartScript.GStageScript);
		Assert.Empty(GameStartScript.GD.YusouItems);
		// The shop stock is back to exactly these two items.
		Assert.Equal("特効薬,傷薬", Game.Stock());
	}

	[Fact]
	public void BattleRecordShowsWhatBecameOfEachAlly()
	{
		Game.NewGame();
		Runner r = new GameObject("Senseki").AddComponent<Runner>();
		r.m_tMessage = new MessageDisp("*SSK\n*END", false);
		bool shown = false;
		for (int i = 0; i < 3000 && !r.m_tMessage.IsEnd; i++)
		{
			// Z is held for one frame of every 20 to step the record's messages.
			Game.Frames(1, i % 20 == 0 ? new[] { KeyCode.Z } : new KeyCode[0]);
			// Shown is accumulated because the line can be gone again before the script ends.
			shown |= Game.Shows("チルノは今日も最強を目指している。");
		}
		Assert.True(shown);
		Assert.True(r.m_tMessage.IsEnd);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void AHintShowsForAWhileWhenAnItemGoesToStorage()
	{
		Game.NewGame();
		// Seven items go to チルノ, and the storage hint appears at once.
		Game.Script("*ITM チルノ 傷薬 傷薬 傷薬 傷薬 傷薬 傷薬 傷薬");
		Assert.True(Game.Shows("傷薬は輸送隊へ送られます"));
		Game.Frames(100);
		Assert.True(Game.Shows("傷薬は輸送隊へ送られます"));
		Game.Frames(100);
		// The hint lasts more than 100 frames and less than 200.
		Assert.False(Game.Shows("傷薬は輸送隊へ送られます"));
	}

	// 持ち物 → 使う; 毒消し is offered only to a poisoned unit and keeps its other uses; ほこほこ焼き芋 levels up
	[Fact]
	public void MapItemsCurePoisonAndLevelUp()
	{
		Game.NewGame();
		Game.Script("*ITM チルノ 毒消し\n*ITM 大妖精 ほこほこ焼き芋");
		Act(1, 1, "持ち物");
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z);
		// 毒消し, the third entry, offers no 使う while チルノ is not poisoned.
		Assert.False(Game.Shows("使う"));
		Game.Press(KeyCode.X, 20);
		// Poison is applied while the item list is still open, then the same entry is opened
		// again.
		Game.Script("*JO1 チルノ 猛毒 味方 3");
		Game.Press(KeyCode.Z);
		Assert.True(Game.Shows("使う"));
		Game.Press(KeyCode.Z, 20);
		Assert.False(Game.Unit("チルノ").PersonData.IsPoison);
		// One use leaves 2 uses on the item.
		Assert.Equal(2, Game.Unit("チルノ").PersonData.ItemList.Single(i => i.BaseName == "毒消し").Kaisuu);
		Assert.True(ToPlayer());
		int level = Game.Unit("大妖精").PersonData.Level;
		Act(2, 1, "持ち物");
		// Three presses reach ほこほこ焼き芋, the fourth entry.
		for (int i = 0; i < 3; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z, 20);
		Assert.True(ToPlayer());
		Assert.Equal(level + 1, Game.Unit("大妖精").PersonData.Level);
		Assert.DoesNotContain(Game.Unit("大妖精").PersonData.ItemList, i => i.BaseName == "ほこほこ焼き芋");
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void NeitherTheBossAloneNorLettyFallingEndsChapterOne()
	{
		Game.NewGame();
		Game.Script("*REM ミスティア\n*REM レティ");
		Assert.True(ToPlayer());
		// Chapter one's event flag 31 is 1, yet the stage stays in normal play on chapter 1.
		Assert.Equal(1, GameStartScript.GD.setting2.vvtEvent["1"][31]);
		Assert.Equal(E_StageState.E_NORMAL, StageScript.EState);
		Assert.Equal("1", Game.Stage.m_dwStage);
	}

	// the commands of the menu the unit at (x,y) opens where it stands; then back to the map
	static List<string> Menu(int x, int y)
	{
		Game.CursorTo(x, y);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z, 20);
		List<string> items = Game.Text().SelectMany(l => l.Split(new[] { "  " }, StringSplitOptions.None)).Where(l => s_commands.Contains(l)).ToList();
		// The first X leaves the command menu and the second leaves the unit's selection,
		// returning to the free cursor.
		Game.Press(KeyCode.X, 20);
		Game.Press(KeyCode.X, 20);
		Assert.True(Game.OnMap());
		return items;
	}

	// a pair and a single ally next to it whose three names are a listed trio
	[Fact]
	public void TrioFormsFromAPairAndTheThirdOfAListedTrio()
	{
		Game.NewGame();
		Game.Script("*MAK リリーホワイト レティ\n*MAK 静葉 レティ");
		int x = Game.Unit("静葉").MasData.m_x, y = Game.Unit("静葉").MasData.m_y;
		// The distance check makes sure 静葉 is beside レティ before the menus are read.
		Assert.Equal(1, CommonFunctions.GetKyori(Game.Unit("静葉"), Game.Unit("レティ")));
		List<string> alone = Menu(x, y);
		Assert.Contains("共鳴", alone);
		Assert.DoesNotContain("三位一体", alone);
		Game.Script("*DBL レティ リリーホワイト");
		// The unit at (1,1) is offered no 三位一体.
		Assert.DoesNotContain("三位一体", Menu(1, 1));
		Act(x, y, "三位一体");
		Game.CursorTo(1, 2);
		Game.Press(KeyCode.Z, 60);
		// The trio keeps both names, listed in this order.
		Assert.Equal("リリーホワイト,静葉", Pair("レティ"));
		Assert.True(Game.Unit("静葉").PersonData.IsChild);
		Assert.True(ToPlayer());
		Assert.Equal("", Game.Exceptions);
	}

	// with the fairies and ルーミア gone, ends turns up to the start of turn `turn`, before its prompts
	static void ToTurnStart(int turn)
	{
		Game.Script("*RMA 妖精\n*REM ルーミア");
		Assert.True(ToPlayer());
		// For turn 5, the loop ends turns 1, 2 and 3 to reach turn 4, and the last EndTurn leads
		// into turn 5 without waiting for the map.
		while (Game.Stage.m_dwTurnNum < turn - 1)
		{
			EndTurn();
			Assert.True(ToPlayer());
		}
		EndTurn();
	}

	[Fact]
	public void TurnFiveOffersASaveThatWritesTheSlot()
	{
		Game.NewGame();
		ToTurnStart(5);
		Assert.True(Game.Until(() => Game.Shows("５ターン毎、開始時にセーブできます。"), 3000), string.Join("\n", Game.Text()));
		Game.Press(KeyCode.Z, 30);
		// Z accepted the prompt and the slot list shows an empty slot; the next Z writes slot 1.
		Assert.True(Game.Shows("NO DATA"), string.Join("\n", Game.Text()));
		Game.Press(KeyCode.Z, 30);
		Assert.True(Game.Until(() => Game.OnMap(), 300));
		using (var fs = System.IO.File.OpenRead(Game.SavePath(1)))
		{
#pragma warning disable SYSLIB0011
			// The slot file is read back with BinaryFormatter, whose obsolete warning is silenced
			// around this call.
			SaveData sd = (SaveData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(fs);
#pragma warning restore SYSLIB0011
			Assert.Equal(E_Status.E_STAGE, sd.GlobalData.EStatus);
			Assert.Equal(5, sd.StageDataContent.m_dwTurnNum);
		}
		Assert.Equal("", Game.Exceptions);
	}

	// 5ターン毎セーブ off in the field menu's options
	[Fact]
	public void WithTheFiveTurnSaveOffTurnFiveStartsWithoutThePrompt()
	{
		Game.NewGame();
		Game.CursorTo(0, 0);
		Game.Press(KeyCode.Z);
		Pick("環境");
		// Ten presses reach the option's row, and RightArrow changes its value.
		for (int i = 0; i < 10; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.RightArrow, 4);
		Game.Press(KeyCode.X, 40);
		Assert.Equal(0, Global.setting3.Is5TurnSave);
		Assert.True(Game.OnMap(), string.Join("\n", Game.Text()));
		ToTurnStart(5);
		// The wait ends on whichever comes first, so a prompt would be caught rather than missed.
		Assert.True(Game.Until(() => Game.OnMap() || Game.Shows("５ターン毎"), 3000));
		Assert.False(Game.Shows("５ターン毎"));
		Assert.Equal(5, Game.Stage.m_dwTurnNum);
		Assert.False(System.IO.File.Exists(Game.SavePath(1)));
	}

	// トドメ before 無抵抗 and ダメージ
	[Fact]
	public void TheEnemyFinishesOffAWeakenedAllyRatherThanHitTheOthers()
	{
		Game.NewGame();
		Game.Script("*RMA 妖精\n*REM ルーミア");
		Assert.True(ToPlayer());
		// The first line leaves レティ at 1 HP, as the next assertion checks, with a new enemy placed
		// beside the allies.
		Game.Script("*DMG 96% レティ\n*TKI 妖精 3,2 ID09 A G1 妖精 1 高速蒼弾\n*STP ID09 力 1\n*STP ID09 幸運 99");
		int[] hp = { Game.Unit("チルノ").PersonData.HP, Game.Unit("大妖精").PersonData.HP };
		Assert.Equal(1, Game.Unit("レティ").PersonData.HP);
		EndTurn();
		Assert.True(ToPlayer());
		// The other allies are left untouched, and Unit returns null for the defeated レティ.
		Assert.Equal(hp[0], Game.Unit("チルノ").PersonData.HP);
		Assert.Equal(hp[1], Game.Unit("大妖精").PersonData.HP);
		Assert.Null(Game.Unit("レティ"));
		Assert.Equal("", Game.Exceptions);
	}
}
