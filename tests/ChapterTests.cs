using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using AssemblyCSharp;
using Xunit;

public class ChapterTests
{
	static PersonScript Unit(string name)
	{
		return GameStartScript.GD.MasterAllMikataPeople.First(p => p.ShortName == name);
	}

	static int Money
	{
		get { return GameStartScript.GD.setting2.DwMoeny; }
	}

	// a new game, then chapter 2 loaded as a clear of chapter 1 loads it; its save screen cancelled with X
	static void Chapter2Opening()
	{
		Game.NewGame();
		Application.LoadLevel("T_Chirno_Stage2");
		Game.Until(() => Game.Shows("NO DATA"), 300);
		Game.Press(KeyCode.X, 20);
		Game.Until(() => Game.Shows("あなたが"), 300);
	}

	static void Prep()
	{
		Chapter2Opening();
		for (int i = 0; i < 20 && !Game.Shows("出撃準備"); i++) Game.Press(KeyCode.Z, 8);
	}

	// 出撃準備: マップ配置, 支援レベル確認, セーブ, 戦闘開始
	static void Menu(int index)
	{
		for (int i = 0; i < index; i++) Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
	}

	// a new game, then chapter 3 loaded as a clear of chapter 2 loads it: save screen cancelled, opening skipped, アイテム売買整理 picked
	static void ItemScreen()
	{
		Game.NewGame();
		Application.LoadLevel("T_Chirno_Stage3");
		Game.Until(() => Game.Shows("NO DATA"), 300);
		Game.Press(KeyCode.X, 20);
		Game.Press(KeyCode.Space, 40);
		Game.Until(() => Game.Shows("アイテム売買整理"), 300);
		Game.Press(KeyCode.DownArrow, 4);
		Game.Press(KeyCode.Z, 40);
	}

	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys) Game.Press(key, 6);
	}

	static void Times(KeyCode key, int n)
	{
		for (int i = 0; i < n; i++) Game.Press(key, 6);
	}

	// a unit (0 チルノ, 1 大妖精, 2 レティ) → a command (0 アイテム, 1 ショップ, 2 大ちゃんポケット, 3 交換, 4 統合)
	static void Command(int unit, int command)
	{
		Times(KeyCode.RightArrow, unit);
		Keys(KeyCode.Z);
		Times(KeyCode.DownArrow, command);
		Keys(KeyCode.Z);
	}

	// ショップ → 0 買う, 1 売る, 2 修理
	static void Shop(int unit, int command)
	{
		Command(unit, 1);
		Times(KeyCode.DownArrow, command);
		Keys(KeyCode.Z);
	}

	static string[] Items(string name)
	{
		return Unit(name).PersonData.ItemList.Select(i => i.BaseName).ToArray();
	}

	[Fact]
	public void OpeningTypesALineAndZCompletesThenAdvancesIt()
	{
		Chapter2Opening();
		Assert.False(Game.Shows("あなたが最強を名乗る妖精ね。"));
		Game.Press(KeyCode.Z, 2);
		Assert.True(Game.Shows("あなたが最強を名乗る妖精ね。"));
		Game.Press(KeyCode.Z, 2);
		Assert.True(Game.Shows("チルノ"));
		Assert.False(Game.Shows("あなたが"));
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void HoldingCFastForwardsAndSpaceSkipsTheOpening()
	{
		Chapter2Opening();
		Game.Frames(40, KeyCode.C);
		Assert.Equal(E_StageState.E_JUNBI, StageScript.EState);
		Chapter2Opening();
		Game.Press(KeyCode.Space, 40);
		Assert.True(Game.Shows("出撃準備"), string.Join("\n", Game.Text()));
		// chapter 1 (no preparation menu): Space through the opening and Stage1_2 onto the map
		Game.NewGameStage();
		Game.Frames(100);
		Game.Press(KeyCode.Space, 80);
		Game.Press(KeyCode.Space, 80);
		Assert.True(Game.Until(Game.OnMap, 600), StageScript.EState + "\n" + string.Join("\n", Game.Text()));
	}

	[Fact]
	public void TwoChoiceQuestionJumpsToTheLabelPicked()
	{
		Prep();
		StageScript.EState = E_StageState.E_WAIT;
		string script = "*SEN 右:L1 左:L2 どっち？\n;L1\n*FLG 1 ON\n*END\n;L2\n*FLG 2 ON\n*END";
		foreach (KeyCode key in new[] { KeyCode.Z, KeyCode.X })
		{
			MessageDisp m = new MessageDisp(script, false);
			for (int i = 0; i < 30 && !m.IsEnd; i++)
			{
				Game.Frames(1, i == 10 ? key : KeyCode.None);
				m.Move();
				m.Draw();
			}
			Assert.True(m.IsEnd);
		}
		Assert.Equal(new[] { 1, 1 }, GameStartScript.GD.setting2.vvtEvent["2"].Skip(1).Take(2));
	}

	// title 1 offers no ユニット選択; every ally stands on a start square
	[Fact]
	public void PreparationMenuAndEveryAllyDeployed()
	{
		Prep();
		Assert.Equal(new[] { "出撃準備", "マップ配置", "支援レベル確認", "セーブ", "戦闘開始" }, Game.Text());
		string[] squares = { "1,4", "1,5", "0,4" };
		Assert.Equal(squares, new[] { "チルノ", "大妖精", "レティ" }.Select(n => Unit(n).MasData.m_x + "," + Unit(n).MasData.m_y));
		Assert.True(new[] { "チルノ", "大妖精", "レティ" }.All(n => Unit(n).PersonData.StageSelectedAll));
	}

	[Fact]
	public void MapPlacementSwapsTwoUnits()
	{
		Prep();
		Menu(0);
		// picking チルノ twice drops the pick, and her status opened and closed leaves nothing picked
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.V);
		Game.Press(KeyCode.X);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.UpArrow);
		Game.Press(KeyCode.Z, 120);
		Assert.Equal(new[] { 1, 5, 1, 4 }, new[] { Unit("チルノ").MasData.m_x, Unit("チルノ").MasData.m_y, Unit("大妖精").MasData.m_x, Unit("大妖精").MasData.m_y });
		Game.Press(KeyCode.X, 40);
		Assert.True(Game.Shows("出撃準備"));
	}

	// 交換 moves チルノ's 追尾蒼弾 to 大妖精's empty row
	[Fact]
	public void ItemTradeMovesAnItemToAnotherUnit()
	{
		ItemScreen();
		Command(0, 3);
		Keys(KeyCode.RightArrow, KeyCode.Z, KeyCode.Z);
		Times(KeyCode.DownArrow, 3);
		Keys(KeyCode.Z);
		Assert.Equal(new[] { "傷薬" }, Items("チルノ"));
		Assert.Equal(new[] { "高速蒼弾", "回復札", "傷薬", "追尾蒼弾" }, Items("大妖精"));
		// back on the partners, チルノ's item panel no longer shows what she gave away
		Keys(KeyCode.X);
		Assert.False(Game.Shows("追尾蒼弾  30/30"), string.Join("\n", Game.Text()));
		Assert.Equal("", Game.Exceptions);
	}

	// 捨てる asks first; いいえ keeps the item, はい drops it and the unit no longer equips it
	[Fact]
	public void DiscardAsksToConfirm()
	{
		ItemScreen();
		Command(0, 0);
		Keys(KeyCode.Z, KeyCode.DownArrow, KeyCode.Z);
		Assert.True(Game.Shows("追尾蒼弾を捨てます。"), string.Join("\n", Game.Text()));
		Keys(KeyCode.X);
		Assert.Equal(new[] { "追尾蒼弾", "傷薬" }, Items("チルノ"));
		Keys(KeyCode.Z, KeyCode.DownArrow, KeyCode.Z, KeyCode.Z);
		Assert.Equal(new[] { "傷薬" }, Items("チルノ"));
		Assert.Null(Unit("チルノ").PersonData.EquipItem);
		Assert.False(Game.Shows("追尾蒼弾  30/30"), string.Join("\n", Game.Text()));
		// with the last item gone the screen is back on the commands, where アイテム finds nothing
		Keys(KeyCode.Z, KeyCode.DownArrow, KeyCode.Z, KeyCode.Z, KeyCode.Z);
		Assert.Empty(Items("チルノ"));
		Assert.True(Game.Shows("アイテムがありません"), string.Join("\n", Game.Text()));
		Assert.Equal("", Game.Exceptions);
	}

	// 統合 moves 大妖精's uses of 傷薬 into チルノ's, and the emptied copy is removed
	[Fact]
	public void MergeAddsTheUsesOfTheSameItem()
	{
		ItemScreen();
		Unit("チルノ").PersonData.ItemList[1].Kaisuu = 1;
		Unit("大妖精").PersonData.ItemList[2].Kaisuu = 2;
		Command(0, 4);
		Keys(KeyCode.DownArrow, KeyCode.Z, KeyCode.Z);
		Assert.Equal(3, Unit("チルノ").PersonData.ItemList[1].Kaisuu);
		Assert.Equal(new[] { "高速蒼弾", "回復札" }, Items("大妖精"));
	}

	// レティ sells her three items, then buys back one of the two 特効薬 in stock
	[Fact]
	public void ShopSellsThenBuysFromTheStock()
	{
		ItemScreen();
		Shop(2, 1);
		Times(KeyCode.Z, 6);
		Assert.Equal(1025, Money);
		Assert.Null(Unit("レティ").PersonData.EquipItem);
		Assert.Equal(2, ShopData.GetItemsList("他").Count(i => i.BaseName == "特効薬"));
		Keys(KeyCode.UpArrow, KeyCode.Z, KeyCode.LeftArrow, KeyCode.Z, KeyCode.Z);
		Assert.Equal(25, Money);
		Assert.Equal(new[] { "特効薬" }, Items("レティ"));
		Assert.Equal(1, ShopData.GetItemsList("他").Count(i => i.BaseName == "特効薬"));
		// out of the shop, レティ's item panel no longer shows what she sold
		Keys(KeyCode.X, KeyCode.X);
		Assert.True(Game.Shows("統合"), string.Join("\n", Game.Text()));
		Assert.False(Game.Shows("大型蒼弾  25/25"), string.Join("\n", Game.Text()));
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void ShopRefusesWithoutEnoughMoney()
	{
		ItemScreen();
		Shop(0, 0);
		Keys(KeyCode.Z);
		Assert.True(Game.Shows("お金が足りません"));
		Assert.False(Game.Shows("よろしいですか"));
		Assert.Equal(2, Items("チルノ").Length);
	}

	// bought with seven items held, the item goes to storage
	[Fact]
	public void ShopSendsTheItemToStorageWhenTheUnitIsFull()
	{
		ItemScreen();
		for (int i = 0; i < 5; i++) Unit("チルノ").PersonData.ItemList.Add(new Item("傷薬"));
		GameStartScript.GD.setting2.DwMoeny = 400;
		Shop(0, 0);
		Keys(KeyCode.RightArrow, KeyCode.Z, KeyCode.Z);
		Assert.Equal(0, Money);
		Assert.Equal(7, Items("チルノ").Length);
		Assert.Contains(GameStartScript.GD.YusouData.GetItems("全"), i => i.BaseName == "高速蒼弾");
	}

	// 修理 charges 15 a missing use and restores 追尾蒼弾 to 30
	[Fact]
	public void RepairCostsMoneyAndRestoresUses()
	{
		ItemScreen();
		Unit("チルノ").PersonData.ItemList[0].Kaisuu = 20;
		GameStartScript.GD.setting2.DwMoeny = 1000;
		Shop(0, 2);
		Keys(KeyCode.Z, KeyCode.Z);
		Assert.Equal(850, Money);
		Assert.Equal(30, Unit("チルノ").PersonData.ItemList[0].Kaisuu);
	}

	// chapter 3's stock under 他; チルノ buys 太陽の雫 (row 8) and uses it from アイテム
	[Fact]
	public void BoughtStatItemIsUsedFromTheItemScreen()
	{
		ItemScreen();
		GameStartScript.GD.setting2.DwMoeny = 1500;
		int chikara = Unit("チルノ").PersonData.ChikaraOriginal;
		Shop(0, 0);
		Keys(KeyCode.LeftArrow);
		Assert.True(new[] { "ほこほこ焼き芋", "治療薬", "御神酒", "太陽の雫" }.All(Game.Shows), string.Join("\n", Game.Text()));
		Times(KeyCode.DownArrow, 8);
		Keys(KeyCode.Z, KeyCode.Z, KeyCode.X, KeyCode.X, KeyCode.UpArrow, KeyCode.Z, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Z, KeyCode.Z);
		Assert.True(Game.Until(() => Game.Shows("チルノの力が2上がった"), 300), string.Join("\n", Game.Text()));
		Assert.Equal(0, Money);
		Assert.Equal(chikara + 2, Unit("チルノ").PersonData.ChikaraOriginal);
		Assert.Equal(new[] { "追尾蒼弾", "傷薬" }, Items("チルノ"));
		Assert.Equal("", Game.Exceptions);
	}

	// each item the use code names is in chapter 3's stock as its own row, offered for use (毒消し once poisoned), and a use is spent
	[Fact]
	public void EveryItemTheUseCodeNamesIsStockedAndUsable()
	{
		ItemScreen();
		PersonScript p = Unit("チルノ");
		p.PersonData.PoisonTurn = 5;
		string[] names = { "ほこほこ焼き芋", "治療薬", "毒消し", "たいまつ", "御神酒", "金剛酒", "天女の羽衣", "太陽の雫", "月光の粉", "阿礼の書", "大天狗の羽", "龍神の像", "仙界の桃", "天界の桃", "対魔術印", "星の帽章", "懐中時計", "グリモア" };
		foreach (string name in names)
		{
			Item item = ShopData.GetItemsList("他").Single(i => i.BaseName == name);
			Assert.Equal(name, item.DispName);
			Assert.True(p.IsUsable(item), name);
			int left = item.Kaisuu;
			MessageDisp m = null;
			StageScript.MochimonoUseMove(ref m, item, p, false, true);
			Assert.True(left - 1 == item.Kaisuu && left > 0, name);
		}
		// a bonus item's row names the bonus it gives
		Person d = p.PersonData;
		Assert.Equal(new[] { "索敵範囲を" + d.SakutekiRangeBonus + "広げる", "魔防を" + d.MabouBonus + "上げる", "守備を" + d.ShubiBonus + "上げる" }, new[] { "たいまつ", "御神酒", "金剛酒" }.Select(n => new Item(n).Explantion));
	}

	[Fact]
	public void SupportConversationRaisesTheLevel()
	{
		Prep();
		Menu(1);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.Z);
		Assert.True(Game.Shows("大ちゃん、いつも"), string.Join("\n", Game.Text()));
		for (int i = 0; i < 6 && Game.Shows("<i>"); i++) Game.Press(KeyCode.Z);
		Assert.Equal(1, GameStartScript.GD.ShienList.GetShienLevel("チルノ", "大妖精"));
		Game.Press(KeyCode.X, 40);
		Assert.True(Game.Shows("出撃準備"));
	}

	// 大妖精 and レティ have no conversation file: with enough exp the list raises the level itself, and B0 plays nothing
	[Fact]
	public void SupportWithoutAConversationRisesWhenListed()
	{
		Prep();
		GameStartScript.GD.ShienList.SetShienExp("大妖精", "レティ", 50, false);
		Menu(1);
		Game.Press(KeyCode.RightArrow);
		Game.Press(KeyCode.Z);
		Game.Press(KeyCode.DownArrow);
		Game.Press(KeyCode.Z);
		Assert.Equal(1, GameStartScript.GD.ShienList.GetShienLevel("大妖精", "レティ"));
		Assert.False(Game.Shows("<i>"), string.Join("\n", Game.Text()));
	}

	[Fact]
	public void SaveFromPreparationWritesTheSlotWithTheSaveStatus()
	{
		Prep();
		Menu(2);
		Assert.True(Game.Shows("NO DATA"));
		Game.Press(KeyCode.Z, 40);
		string file = Path.Combine(Game.Dir, "savedata_chirno", "1.dat");
		Assert.True(File.Exists(file));
		using (FileStream fs = File.OpenRead(file))
		{
#pragma warning disable SYSLIB0011
			SaveData sd = (SaveData)new BinaryFormatter().Deserialize(fs);
#pragma warning restore SYSLIB0011
			Assert.Equal(E_Status.E_SAVE, sd.GlobalData.EStatus);
			Assert.Equal("2", sd.StageDataContent.m_dwStage);
		}
		Assert.Equal(E_Status.E_STAGE, GameStartScript.GD.EStatus);
		Assert.True(Game.Shows("出撃準備"));
		string stock = Game.Stock();
		// loaded after a restart, the chapter starts afresh: its opening, then 出撃準備
		Game.Start(true);
		Game.Until(() => Game.Shows("さいしょから"), 120);
		Game.Press(KeyCode.Z, 40);
		Game.Press(KeyCode.Z, 60);
		Assert.True(Game.Until(() => Game.Shows("あなたが"), 300), string.Join("\n", Game.Text()));
		Assert.Equal(E_StageState.E_STARTSCRIPT, StageScript.EState);
		for (int i = 0; i < 20 && !Game.Shows("出撃準備"); i++) Game.Press(KeyCode.Z, 8);
		Assert.True(Game.Shows("出撃準備"));
		Assert.Equal(stock, Game.Stock());
		// saved over again there, from the reloaded stage's camera
		File.Delete(file);
		Menu(2);
		Game.Press(KeyCode.Z, 40);
		Assert.True(File.Exists(file));
		Assert.Equal("", Game.Exceptions);
	}

	[Fact]
	public void BattleStartPlaysTheScriptThenTurnOne()
	{
		Prep();
		Menu(3);
		Assert.True(Game.Until(() => Game.Shows("さいきょーのライバル"), 120));
		for (int i = 0; i < 20 && !Game.OnMap(); i++) Game.Press(KeyCode.Z, 8);
		Assert.True(Game.OnMap());
		Assert.Equal(1, Game.Stage.m_dwTurnNum);
		Assert.Equal("", Game.Exceptions);
	}
}
