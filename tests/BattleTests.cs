/*
 * Plays the battle map through simulated key presses and checks what each action leaves behind:
 * cursor panels, enemy range marks, movement, the unit command menu, combat results, item use,
 * storage and trades. Every test begins with Game.NewGame, and many then send Game.Script lines
 * that set stats, items or skills before any input. The helpers build on each other: MoveUnit
 * selects, moves and waits for the command menu, Command picks a label from the drawn menu, and
 * Settle presses confirm until the free cursor is back, so the asserts read the state after the
 * action. Most tests end by requiring Game.Exceptions to be empty, with Seen as the failure text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AssemblyCSharp;

public class BattleTests
{
	/// <summary>
	/// Every label the unit command menu can show. Command keeps only drawn lines found here, so a
	/// label missing from this array could never be picked. The array's own order does not matter,
	/// because the position used is the one among the drawn lines.
	/// </summary>
	static readonly string[] s_commands = { "話す", "再動", "札", "攻撃", "大ちゃんポケット", "持ち物", "物交換", "共鳴", "三位一体", "人交換", "交代", "降ろす", "待機" };

	static string At(PersonScript p)
	{
		// Gives the unit's square as "x,y" so it can be compared with literal strings such as
		// "5,2".
		return p.MasData.m_x + "," + p.MasData.m_y;
	}

	static string Seen()
	{
		// Failure text: both state enums, every drawn line and the exceptions so far, so a failed
		// assert shows which screen the game was on.
		return StageScript.EState + " " + StageScript.ENormalState + "\n" + string.Join("\n", Game.Text()) + "\n" + Game.Exceptions;
	}

	// selects the unit on (x,y), moves it to (tx,ty) and waits for the command menu
	static void MoveUnit(int x, int y, int tx, int ty)
	{
		Game.CursorTo(x, y);
		Game.Press(KeyCode.Z);
		Game.CursorTo(tx, ty);
		Game.Press(KeyCode.Z);
		// Until gives up after 300 rather than waiting forever, so a move that never opens the
		// menu fails in the asserts that follow.
		Game.Until(() => StageScript.ENormalState == E_NormalState.E_PERSONCOMMAND, 300);
		Game.Frames(5);
	}

	// picks a command of the unit menu by its place in the menu drawn
	static void Command(string label)
	{
		// The number of down presses is the label's index among the drawn command labels. With 攻撃,
		// 持ち物 and 待機 drawn in that order, Command("待機") presses DownArrow twice and then Z. A
		// label drawn twice is counted at its first place.
		List<string> menu = Game.Text().Where(l => s_commands.Contains(l)).ToList();
		Assert.True(menu.Contains(label), Seen());
		for (int i = 0; i < menu.IndexOf(label); i++) Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Z);
	}

	static void Pick(int downs, int wait = 10)
	{
		// Pick(0) confirms the row already under the cursor.
		for (int i = 0; i < downs; i++) Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Z, wait);
	}

	// presses confirm until the player's free cursor is back
	static void Settle()
	{
		// Capped at 200 presses so a screen that never returns to the map ends the loop, and the
		// asserts after it then fail on the state left behind.
		for (int i = 0; i < 200 && !Game.OnMap(); i++) Game.Press(KeyCode.Z, 5);
	}

	// Chirno from (1,1) to (5,2), two squares from the fairy on (6,3), then 攻撃 on it
	static void ChirnoAttacksFairy()
	{
		MoveUnit(1, 1, 5, 2);
		Command("攻撃");
		Game.Frames(10);
	}

	static int Forecast(string key)
	{
		// Takes the first drawn line that starts with key and parses all of its digits joined
		// together, so "命中 100%" gives 100. If no line matches, First throws.
		string line = Game.Text().First(l => l.StartsWith(key));
		return int.Parse(new string(line.Where(char.IsDigit).ToArray()));
	}

	[Fact]
	public void CursorShowsTheUnitAndTerrainAndRJumpsToTheNextAlly()
	{
		Game.NewGame();
		Game.CursorTo(1, 2);
		// With the cursor on (1,2), the panel must show the terrain, its 守 and 避 figures and the
		// unit standing there.
		Assert.Equal("1,2", CursorScript.CursorMas.m_x + "," + CursorScript.CursorMas.m_y);
		Assert.True(Game.Shows("森林") && Game.Shows("守:1  避:20%") && Game.Shows("レティ"), Seen());
		// S moves the cursor from (1,2) to (2,1), the square of the next ally, 大妖精.
		Game.Press(KeyCode.S);
		Assert.Equal("2,1", CursorScript.CursorMas.m_x + "," + CursorScript.CursorMas.m_y);
		// The camera height is taken before twenty frames with V and UpArrow given. Those frames
		// must move the camera but leave the cursor square as it was.
		float y = GameStartScript.GCameraScript.transform.position.y;
		Game.Frames(20, KeyCode.V, KeyCode.UpArrow);
		Assert.NotEqual(y, GameStartScript.GCameraScript.transform.position.y);
		Assert.Equal("2,1", CursorScript.CursorMas.m_x + "," + CursorScript.CursorMas.m_y);
		Assert.Equal("", Game.Exceptions);
	}

	static int Lit()
	{
		// GetComponentsInChildren also returns masObjects' own Transform, hence the minus one.
		// What remains is the count of active objects beneath it.
		return GameObject.Find("masObjects").GetComponentsInChildren<Transform>().Count(t => t.gameObject.activeInHierarchy) - 1;
	}

	[Fact]
	public void ConfirmOnAnEnemyMarksItsRangeAndCancelClearsIt()
	{
		Game.NewGame();
		Game.CursorTo(6, 3);
		// The count taken before any mark is the baseline that both the cancel and the later
		// toggles must return to.
		int before = Lit();
		Game.Press(KeyCode.Z);
		Assert.True(Game.Unit("妖精").PersonData.TekiSelected);
		Assert.True(Lit() > before, Seen());
		Game.Press(KeyCode.X);
		Assert.False(Game.Unit("妖精").PersonData.TekiSelected);
		Assert.Equal(before, Lit());
		// X on an unmarked enemy clears every mark; the all-enemy range on and off leaves none lit
		Game.Press(KeyCode.Z);
		Game.CursorTo(7, 5);
		Game.Press(KeyCode.X);
		Assert.False(Game.Unit("妖精").PersonData.TekiSelected);
		int cleared = Lit();
		// C toggles the range of all enemies: the first press lights more, and the second brings
		// the count back.
		Game.Press(KeyCode.C);
		Assert.True(Lit() > cleared);
		Game.Press(KeyCode.C);
		Assert.Equal(cleared, Lit());
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void YOnAUnitOpensItsStatusAndCancelCloses()
	{
		Game.NewGame();
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.V);
		Assert.Equal(E_NormalState.E_PERSONSTATUS, StageScript.ENormalState);
		Assert.True(Game.Shows("氷精"), Seen());
		Game.Press(KeyCode.X);
		Assert.True(Game.OnMap(), Seen());
		Assert.Equal("", Game.Exceptions);
	}

	// the status screen (its portrait viewer at 1 HP in classic), the command
	// menu's faces and the forecast find their art in the atlases
	[Fact]
	public void ThePanelsFindTheirSprites()
	{
		Game.NewGame();
		Game.Script("*DMG 99% チルノ");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.V);
		// confirm twice on 名前 opens the portrait viewer; button 3 steps to the next portrait
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.V);
		Assert.Equal("チルノ脱衣", Game.Unit("チルノ").CurrentSabun);
		Assert.False(Game.Shows("はありません"), Seen());
		// Two cancels close the portrait viewer and then the status screen, so ChirnoAttacksFairy
		// starts from the free cursor.
		Game.Press(KeyCode.X);
		Game.Press(KeyCode.X);
		ChirnoAttacksFairy();
		Assert.False(Game.Shows("はありません"), Seen());
		Assert.DoesNotContain("no atlas", Game.Errors);
	}

	[Fact]
	public void MovingPutsTheUnitOnTheSquareAndCancelPutsItBack()
	{
		Game.NewGame();
		MoveUnit(1, 1, 5, 2);
		Assert.Equal("5,2", At(Game.Unit("チルノ")));
		// Cancel in the command menu puts the unit back on (1,1) but keeps it selected, in
		// E_PERSONSELECTED, ready for another target square.
		Game.Press(KeyCode.X);
		Assert.Equal("1,1", At(Game.Unit("チルノ")));
		Assert.Equal(E_NormalState.E_PERSONSELECTED, StageScript.ENormalState);
		Assert.Equal("", Game.Exceptions);
	}

	// forest costs two, a river cannot be entered
	[Fact]
	public void SquaresBeyondTheMoveCostCannotBeChosen()
	{
		Game.NewGame();
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z);
		Game.CursorTo(6, 1);
		Game.Press(KeyCode.Z, 30);
		// Each refused target must leave the unit selected at (1,1) rather than cancel the
		// selection. Choosing (5,1) afterwards shows that the selection was still live.
		Game.CursorTo(4, 3);
		Game.Press(KeyCode.Z, 30);
		Assert.Equal(E_NormalState.E_PERSONSELECTED, StageScript.ENormalState);
		Assert.Equal("1,1", At(Game.Unit("チルノ")));
		Game.CursorTo(5, 1);
		Game.Press(KeyCode.Z, 60);
		Assert.Equal("5,1", At(Game.Unit("チルノ")));
	}

	[Fact]
	public void TheCommandMenuOffersWhatTheSquareAllowsAndWaitEndsTheUnit()
	{
		Game.NewGame();
		// Moving onto its own square (1,1), next to 大妖精 on (2,1), offers 物交換 and no 攻撃. At (5,2)
		// the fairy is in reach and the menu is the other way round.
		MoveUnit(1, 1, 1, 1);
		Assert.True(Game.Shows("物交換") && !Game.Shows("攻撃"), Seen());
		// The first X returns the unit to E_PERSONSELECTED and the second drops the selection, so
		// MoveUnit can select it again.
		Game.Press(KeyCode.X);
		Game.Press(KeyCode.X);
		MoveUnit(1, 1, 5, 2);
		Assert.True(Game.Shows("攻撃") && !Game.Shows("物交換"), Seen());
		Command("待機");
		Settle();
		Assert.True(Game.Unit("チルノ").PersonData.IsActionEnd);
		Assert.Equal("5,2", At(Game.Unit("チルノ")));
	}

	[Fact]
	public void AHitTakesTheForecastDamage()
	{
		Game.NewGame();
		// Sets チルノ's 技 and the fairy's 幸運 to 99. The test then requires a hit forecast of at least
		// 100, which makes the HP check below exact.
		Game.Script("*STP チルノ 技 99\n*STP 妖精 幸運 99");
		ChirnoAttacksFairy();
		Assert.True(Forecast("命中") >= 100, Seen());
		int damage = Forecast("攻撃");
		Game.Press(KeyCode.Z);
		Settle();
		PersonScript fairy = GameStartScript.GD.GetPeopleData(new Mas(6, 3), false).First();
		// 15 is the fairy's starting HP, the same value the miss test expects unchanged; a
		// forecast of 6 damage would leave 9.
		Assert.Equal(15 - damage, fairy.PersonData.HP);
		Assert.True(Game.Unit("チルノ").PersonData.EXP > 0);
		// Row 0 is チルノ's 追尾蒼弾, which starts at 30 uses, so one attack leaves 29.
		Assert.Equal(29, Game.Unit("チルノ").PersonData.ItemList[0].Kaisuu);
		Assert.Equal("", Game.Exceptions);
	}

	// a miss leaves HP as it was
	[Fact]
	public void AMissLeavesTheTargetsHP()
	{
		Game.NewGame();
		Game.Script("*STP 妖精 速さ 99");
		ChirnoAttacksFairy();
		// With the fairy's 速さ at 99 the forecast hit chance must be 0, so the attack misses and HP
		// stays at 15.
		Assert.Equal(0, Forecast("命中"));
		Game.Press(KeyCode.Z);
		Settle();
		Assert.Equal(15, GameStartScript.GD.GetPeopleData(new Mas(6, 3), false).First().PersonData.HP);
	}

	// a kill drops the target's item, gives EXP enough for a level and breaks a last-use weapon
	[Fact]
	public void AKillDropsTheItemLevelsUpAndBreaksTheWeapon()
	{
		Game.NewGame();
		// Leaves チルノ equipped with 追尾蒼弾 at one use and gives the fairy 特効薬. This one attack
		// therefore kills, spends the weapon's last use and drops the item.
		Game.Script("*STP チルノ 力 99\n*STP チルノ 技 99\n*RIT チルノ 追尾蒼弾\n*IT3 チルノ 追尾蒼弾 1\n*EQP チルノ 追尾蒼弾\n*IT2 妖精 特効薬");
		// Set to 95 so that the EXP from one kill takes チルノ to Level 2.
		Game.Unit("チルノ").PersonData.EXP = 95;
		ChirnoAttacksFairy();
		Game.Press(KeyCode.Z);
		Settle();
		PersonScript chirno = Game.Unit("チルノ");
		Assert.False(GameStartScript.GD.GetPeopleData(new Mas(6, 3), false).Any(), Seen());
		Assert.Equal(2, chirno.PersonData.Level);
		Assert.Equal(0, chirno.PersonData.ItemList.First(i => i.BaseName == "追尾蒼弾").Kaisuu);
		Assert.Null(chirno.PersonData.EquipItem);
		Assert.Contains(chirno.PersonData.ItemList, i => i.BaseName == "特効薬");
		Assert.Equal("", Game.Exceptions);
	}

	// uses the item at place `index` of the unit's inventory menu
	static void UseItem(int x, int y, int index)
	{
		// Moving to the square the unit already stands on opens the command menu without moving
		// it. Pick(index) then presses down index times and confirms that row.
		MoveUnit(x, y, x, y);
		Command("持ち物");
		Pick(index);
	}

	[Fact]
	public void TheEvolutionOrbChangesClassAndTheRebirthOrbGoesBackToLevelOne()
	{
		Game.NewGame();
		// The orbs are added behind チルノ's two starting items, so 進化の宝玉 is row 2. Once it is used
		// up, 転生の宝玉 moves up to row 2, which is why the second UseItem picks the same row.
		Game.Script("*LVU チルノ 9\n*ITM チルノ 進化の宝玉 転生の宝玉");
		UseItem(1, 1, 2);
		Pick(0, 30);
		Settle();
		Assert.Equal("大氷精", Game.Unit("チルノ").PersonData.JobName);
		Assert.DoesNotContain(Game.Unit("チルノ").PersonData.ItemList, i => i.BaseName == "進化の宝玉");
		// The first item use ended チルノ's action, and this line lets her take a command again for
		// the second use.
		Game.Script("*ACT チルノ ON");
		UseItem(1, 1, 2);
		Pick(0, 30);
		Settle();
		Assert.Equal(1, Game.Unit("チルノ").PersonData.Level);
		Assert.Equal(1, Game.Unit("チルノ").PersonData.TenseiNum);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TheTalismanHealsTheAdjacentAlly()
	{
		Game.NewGame();
		// Leaves チルノ below full HP so that the heal can show up as a rise.
		Game.Script("*DMG 50% チルノ");
		int hp = Game.Unit("チルノ").PersonData.HP;
		MoveUnit(2, 1, 2, 1);
		Command("札");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z);
		Settle();
		Assert.True(Game.Unit("チルノ").PersonData.HP > hp, Seen());
		// Row 1 of 大妖精's items is her 回復札, and one heal leaves it at 19 uses.
		Assert.Equal(19, Game.Unit("大妖精").PersonData.ItemList[1].Kaisuu);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void ReActionLetsAnAdjacentAllyActAgain()
	{
		Game.NewGame();
		Game.Script("*SKL 大妖精 再動");
		MoveUnit(1, 1, 1, 1);
		// チルノ waits first so that her action is ended, giving 再動 something to undo.
		Command("待機");
		Settle();
		Assert.True(Game.Unit("チルノ").PersonData.IsActionEnd);
		MoveUnit(2, 1, 2, 1);
		Command("再動");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z);
		Settle();
		Assert.False(Game.Unit("チルノ").PersonData.IsActionEnd, Seen());
		Assert.True(Game.Unit("大妖精").PersonData.IsActionEnd);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TalkPlaysThePairsEvent()
	{
		Game.NewGame();
		Game.Script("*TLK 大妖精 チルノ 1");
		MoveUnit(2, 1, 2, 1);
		Command("話す");
		Game.CursorTo(1, 1);
		Game.Press(KeyCode.Z);
		// Until returns whether the line appeared within 300, so the assert fails instead of the
		// test waiting forever.
		Assert.True(Game.Until(() => Game.Shows("そーなのかー"), 300), Seen());
		Settle();
		Assert.True(Game.Unit("大妖精").PersonData.IsActionEnd);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TheInventoryEquipsUsesAndDiscards()
	{
		Game.NewGame();
		Game.Script("*DMG 50% レティ");
		// Row 1 is 術式弾 and Pick(0) equips it. The next two picks use the item that brings レティ back
		// from the *DMG 50% to MaxHP.
		UseItem(1, 2, 1);
		Pick(0);
		Assert.Equal("術式弾", Game.Unit("レティ").PersonData.EquipItem.BaseName);
		Pick(2);
		Pick(0, 30);
		Settle();
		Assert.Equal(Game.Unit("レティ").PersonData.MaxHP, Game.Unit("レティ").PersonData.HP);
		// As with the orbs, レティ must be able to act again before her inventory is opened a second
		// time. The two picks on row 0 then remove 大型蒼弾.
		Game.Script("*ACT レティ ON");
		UseItem(1, 2, 0);
		Pick(1);
		Pick(0);
		Assert.DoesNotContain(Game.Unit("レティ").PersonData.ItemList, i => i.BaseName == "大型蒼弾");
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void StorageTakesADepositedItem()
	{
		Game.NewGame();
		// Row 0 of 大妖精's items is 高速蒼弾. Cutting it to 10 uses gives 補充 something to fill, and the
		// new 高速蒼弾 put into storage is the source.
		Item spent = Game.Unit("大妖精").PersonData.ItemList[0];
		spent.Kaisuu = 10;
		Item stored = new Item("高速蒼弾");
		GameStartScript.GD.YusouData.AddItem(stored);
		MoveUnit(2, 1, 2, 1);
		Command("大ちゃんポケット");
		// Two downs and two confirms deposit 大妖精's 傷薬 into storage.
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z);
		Assert.Contains(GameStartScript.GD.YusouItems, i => i.BaseName == "傷薬");
		Assert.DoesNotContain(Game.Unit("大妖精").PersonData.ItemList, i => i.BaseName == "傷薬");
		// 補充 fills the spent 高速蒼弾 from the one stored under 速
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.Z);
		Pick(2);
		// If a new 高速蒼弾 holds 35 uses, filling spent from 10 to 35 moves 25 of them and leaves 10
		// in stored, which is the asserted pair.
		Assert.Equal(new[] { 35, 10 }, new[] { spent.Kaisuu, stored.Kaisuu });
		// 交換 with R turned to 追, which holds nothing: confirming swaps nothing
		Game.Press(KeyCode.X);
		Game.Press(KeyCode.Z);
		Pick(1);
		Game.Press(KeyCode.S);
		Game.Press(KeyCode.S);
		Game.Press(KeyCode.Z);
		// Assert.Same requires row 0 to still be the very same Item object, so nothing was swapped
		// in.
		Assert.Same(spent, Game.Unit("大妖精").PersonData.ItemList[0]);
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void TradeSwapsTheChosenItems()
	{
		Game.NewGame();
		MoveUnit(1, 1, 1, 1);
		Command("物交換");
		Game.CursorTo(2, 1);
		// 大妖精 on (2,1) is the partner. The two confirms pick row 0 on each side, swapping チルノ's
		// 追尾蒼弾 with 大妖精's 高速蒼弾.
		Game.Press(KeyCode.Z, 20);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z);
		Assert.Equal("高速蒼弾", Game.Unit("チルノ").PersonData.ItemList[0].BaseName);
		Assert.Equal("追尾蒼弾", Game.Unit("大妖精").PersonData.ItemList[0].BaseName);
		Assert.Equal("", Game.Exceptions);
	}
}
