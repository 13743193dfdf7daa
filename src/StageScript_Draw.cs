/*
 * Builds the unit status screens and their explanation popup from a `PersonScript`, using NGUI2D
 * labels and textures plus immediate-mode `GUI.Box` text. `PersonStatusDraw` is the entry point
 * and picks a layout from `m_dwStatusCursor`: 0–2 draw the normal page through
 * `DrawPersonStatusMain`, `DrawEquipItemData` and the item and skill panels, and 3 draws the
 * record page. While drawing, `AddRect` fills the shared `m_dwStatusCursorRectList`, which maps
 * each selectable rectangle to a key string. In cursor mode 2, the popup reads the key stored for
 * `m_rectStatusCursor` and looks it up in the item, item-field or skill tables. The same partial
 * class also holds the win, lose and event checks, which pick a `m_tWinLose` variant by
 * `G_dwGameTitle`.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp; 


public partial class StageScript : MonoBehaviour {

  /***************************************************/
   /***************************************************/
 /******************* ステータス詳細 ******************/
/***************************************************/
/***************************************************/
  //==============================
 //==ステータス表示
//==============================
public static void DrawPersonStatusMain(ref Rect rect1, PersonScript p, StatusUp hpUp, int dwLevelUpNum)
{
// Every row returns to this left edge, so the columns below are offsets from `kugiri1`.
float kugiri1 = rect1.xMin;
	rect1.y += Global.UI_HeightNum * 1.5f;
	// Selectable rectangles are only registered when `dwLevelUpNum` is 0, so a level-up preview
	// draws the same rows without adding cursor targets.
	if(0 == dwLevelUpNum) AddRect(rect1,"名前");
	string p_Name = p.PersonData.DispName;
	// When `IsGateKind` is nonzero, only the first character of the display name is shown.
	if(p.IsGateKind != 0) p_Name = p_Name.Substring(0,1);
	NGUI2D.DrawUILabel ("name", rect1, p_Name, 37, Color.white, UIWidget.Pivot.Bottom, 1f, false, 0, 2);
	NGUI2D.DrawUITexture ("name_line", CommonFunctions.GetLineRect (rect1), "line", false);
	rect1.y += Global.UI_HeightNum * 1.25f;
	
	if(0 == dwLevelUpNum) AddRect(rect1,"通り名");
	NGUI2D.DrawUILabel ("通り名", rect1, p.PersonData.JobName, (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	NGUI2D.DrawUITexture ("通り名_line", CommonFunctions.GetLineRect (rect1), "line", false);
	rect1.y += Global.UI_HeightNum * 1.25f;
	// The columns are 2×`UI_HeightNum` (H) wide. On this row, "LV" sits at kugiri1 and its value
	// sits at kugiri1+2H.
	rect1.width = Global.UI_HeightNum * 2;
	if(0 == dwLevelUpNum) AddRect(rect1,"LV");
	NGUI2D.DrawUILabel ("LV", rect1, "LV", (int)(Global.UI_HeightNum), SkinClass.OrangeColor, UIWidget.Pivot.Bottom, false);
	rect1.x += rect1.width;
	// With an `hpUp` object, the level is drawn in yellow at a larger size as `Level +
	// dwLevelUpNum`. Without one, it shows the plain current level.
	if(hpUp != null)
		NGUI2D.DrawUILabel ("LVV", rect1, (p.PersonData.Level + dwLevelUpNum).ToString (), (int)(1.1f * Global.UI_HeightNum), Color.yellow, UIWidget.Pivot.Bottom, false);
	else
		NGUI2D.DrawUILabel ("LVV", rect1, p.PersonData.Level.ToString (), (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	
	// Skips the value column plus 2H more, so "EX" starts at kugiri1+6H and its value at
	// kugiri1+8H. The underline below spans the full 10H.
	rect1.x += rect1.width + Global.UI_HeightNum + Global.UI_HeightNum;
	if(0 == dwLevelUpNum) AddRect(rect1,"EX");
	NGUI2D.DrawUILabel ("EX", rect1, "EX", (int)(Global.UI_HeightNum), SkinClass.OrangeColor, UIWidget.Pivot.Bottom, false);
	
	rect1.x += rect1.width;
	NGUI2D.DrawUILabel ("EXV", rect1, p.PersonData.EXP.ToString (), (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	
	rect1.x = kugiri1;
	rect1.width = Global.UI_HeightNum * 2 * 5;
	NGUI2D.DrawUITexture ("EXV_line", CommonFunctions.GetLineRect (rect1), "line", false);
	rect1.y += Global.UI_HeightNum * 1.25f;
	
	
	rect1.width = Global.UI_HeightNum * 2 ;
	
	if(0 == dwLevelUpNum) AddRect(rect1,"HP");
	NGUI2D.DrawUILabel ("HP", rect1, "HP", (int)(Global.UI_HeightNum), SkinClass.OrangeColor, UIWidget.Pivot.Bottom, false);
	rect1.x += rect1.width;
	NGUI2D.DrawUILabel ("HPV", rect1, p.PersonData.HP.ToString (), (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	rect1.x += rect1.width;
	// The slash takes one eighth of a column (0.25H), which puts max HP at kugiri1+4.25H.
	rect1.width = Global.UI_HeightNum * 2 * 0.125f;
	NGUI2D.DrawUILabel ("/", rect1, "/", (int)(Global.UI_HeightNum), SkinClass.OrangeColor, UIWidget.Pivot.Bottom, false);
	rect1.x += rect1.width;
	
	rect1.width = Global.UI_HeightNum * 2;
	// The raised max HP is shown only if `hpUp` exists, has a positive `UpNum` and has `IsDisp`
	// set. Otherwise the stored `MaxHP` is drawn in white.
	if(hpUp != null  && hpUp.UpNum > 0 &&hpUp.IsDisp)
		NGUI2D.DrawUILabel ("MAXP", rect1, (p.PersonData.MaxHP + hpUp.UpNum).ToString (), (int)(1.1f * Global.UI_HeightNum), Color.yellow, UIWidget.Pivot.Bottom, false);
	else
		NGUI2D.DrawUILabel ("MAXP", rect1, p.PersonData.MaxHP.ToString (), (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	
	rect1.width = Global.UI_HeightNum * 2;
	// Moves forward by 2H minus the slash width: 4.25H + 2H − 0.25H = 6H. This puts "MV" in the
	// same column as "EX" above it.
	rect1.x += rect1.width - Global.UI_HeightNum * 2 * 0.125f;
	if(0 == dwLevelUpNum) AddRect(rect1,"移動");
	NGUI2D.DrawUILabel ("移動", rect1, "MV", (int)(Global.UI_HeightNum), SkinClass.OrangeColor, UIWidget.Pivot.Bottom, false);
	rect1.x += rect1.width;
	NGUI2D.DrawUILabel ("移動V", rect1, p.PersonData.Idou.ToString (), (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	
	rect1.x = kugiri1;
	rect1.width = Global.UI_HeightNum * 2 * 5;
	NGUI2D.DrawUITexture ("移動_line", CommonFunctions.GetLineRect (rect1), "line", false);
	rect1.y += Global.UI_HeightNum * 1.25f;
	
	// The status-effect row is drawn only when a condition is active. `y` still advances
	// afterwards, so the block's final height does not change, and the caller sees it through
	// `ref`.
	if(p.PersonData.IsJoutaiHenka)
	{
		NGUI2D.DrawUILabel ("状態変化V", rect1, p.PersonData.JoutaiHenkaString, (int)(Global.UI_HeightNum), Color.green, UIWidget.Pivot.Bottom, false);
		NGUI2D.DrawUITexture ("Joutai_line", CommonFunctions.GetLineRect (rect1), "line", false);
		
	}
	rect1.y += Global.UI_HeightNum * 1.25f;
}
//==============================
//==ステータス表示
//==============================
public static void DrawEquipItemData(Rect rect2, Item pItem, PersonScript p)
{
// The frame is 6.25 wider on each side than the content rect. A 73×73 decoration is pinned to its
// top-right corner.
Rect rect3 = new Rect(rect2.xMin - 6.25f, rect2.yMin, rect2.width + 12.5f, rect2.height);
NGUI2D.DrawUITexture("statusRightUp", rect3, "右上ステータス枠", true, false, 0.8f, -9);
GameObject g = NGUI2D.DrawUITexture("statusRightUpInyou", new Rect(rect3.xMax - 73, rect3.yMin, 73, 73), "ステータス陰陽玉", false, false, 0.5f, -5);
// `Transform.Rotate` with `forward/4` turns the returned object by a quarter degree about z on
// each call.
g.transform.Rotate(Vector3.forward/4);

	// Insets the rows inside the frame: 12.5 on each side, 11.5 from the top, and each row is 31.5
	// tall.
	rect2.y += 11.5f;
	rect2.x += 12.5f;
	rect2.width -= 25;
	rect2.height = 31.5f;
	Color sColor = new Color(1, 0.7529412f, 0.5019608f);
	
int DispFont = 25;
	AddRect(rect2,"攻撃");
	NGUI2D.DrawUILabel("攻撃", rect2, "攻撃", DispFont, sColor, UIWidget.Pivot.Left);
	NGUI2D.DrawUILabel("攻撃V", rect2, p.AttackNumStr, DispFont, Color.white, UIWidget.Pivot.Right);
	NGUI2D.DrawUITexture ("攻撃_line", CommonFunctions.GetLineRect (rect2), "line", false);
	// Rows step 34 while each is 31.5 tall, leaving a small gap under each underline. Each row is
	// registered with `AddRect` under its title, so the explanation popup can find it.
	rect2.y += 34;
	
	AddRect(rect2,"必殺");
	NGUI2D.DrawUILabel("必殺", rect2, "必殺", DispFont, sColor, UIWidget.Pivot.Left);
	NGUI2D.DrawUILabel("必殺V", rect2, p.HissatsuStr.ToString(), DispFont, Color.white, UIWidget.Pivot.Right);
	NGUI2D.DrawUITexture ("必殺_line", CommonFunctions.GetLineRect (rect2), "line", false);
	rect2.y += 34;
	
	AddRect(rect2,"命中");
	NGUI2D.DrawUILabel("命中", rect2, "命中", DispFont, sColor, UIWidget.Pivot.Left);
	NGUI2D.DrawUILabel("命中V", rect2, p.MeichuuNum.ToString(), DispFont, Color.white, UIWidget.Pivot.Right);
	NGUI2D.DrawUITexture ("命中_line", CommonFunctions.GetLineRect (rect2), "line", false);
	rect2.y += 34;
	
	AddRect(rect2,"回避");
	NGUI2D.DrawUILabel("回避", rect2, "回避", DispFont, sColor, UIWidget.Pivot.Left);
	NGUI2D.DrawUILabel("回避V", rect2, p.KaihiNum.ToString(), DispFont, Color.white, UIWidget.Pivot.Right);
	NGUI2D.DrawUITexture ("回避_line", CommonFunctions.GetLineRect (rect2), "line", false);
	rect2.y += 34;
	
	
	
	AddRect(rect2,"射程");
	NGUI2D.DrawUILabel("射程", rect2, "射程", DispFont, sColor, UIWidget.Pivot.Left);
	// The range text is built from the item's minimum distance and its maximum distance as
	// computed for this person.
	NGUI2D.DrawUILabel("射程V", rect2, CommonFunctions.GetShateiString(pItem.MinKyori,pItem.MaxKyori(p)), DispFont, Color.white, UIWidget.Pivot.Right);
	NGUI2D.DrawUITexture ("射程_line", CommonFunctions.GetLineRect (rect2), "line", false);
}

protected void RetsudenPersonDraw(PersonScript p)
{	
	// Record page, used when the status cursor is 3. The screen-sized base rect starts 30 down and
	// only sets the origin of the name block.
	Rect _LeftUp = new Rect(0, 30, Screen.width, Screen.height - 20);
	//===========背景のステータス=====
	NGUI2D.DrawUITextureAsBackground("statusBG", "ステータス枠", false, 0.9f, -10, 0);
	// Tints the status frame with the unit's colour. This matches the normal page.
	NGUI2D.SetObjColor ("personstatuc", p.UnitColor);
	//4=====名前
	Rect _LeftUpLabel = new Rect(_LeftUp.xMin + 50, _LeftUp.yMin, 250, 31.25f);
	
	_LeftUpLabel.y += Global.UI_HeightNum * 1.5f;
	AddRect(_LeftUpLabel,"名前");
	// This page shows `FullName` at 1.5×H, where the normal page shows `DispName` and has no level
	// or HP rows.
	NGUI2D.DrawUILabel ("name", _LeftUpLabel, p.PersonData.FullName, (int)(Global.UI_HeightNum * 1.5f), Color.white, UIWidget.Pivot.Bottom, false);
	NGUI2D.DrawUITexture ("name_line", CommonFunctions.GetLineRect (_LeftUpLabel), "line", false);
	_LeftUpLabel.y += Global.UI_HeightNum * 1.25f;
	//5========通り名
	AddRect(_LeftUpLabel,"通り名");
	NGUI2D.DrawUILabel ("通り名", _LeftUpLabel, p.PersonData.JobName, (int)(Global.UI_HeightNum), Color.white, UIWidget.Pivot.Bottom, false);
	NGUI2D.DrawUITexture ("通り名_line", CommonFunctions.GetLineRect (_LeftUpLabel), "line", false);
	
	
	
	
	//6================================
	
	
	Rect _LeftUpExp = new Rect(_LeftUpLabel.xMin - Global.UI_HeightNum, _LeftUpLabel.yMax + 20, Global.UI_HeightNum * 17, Global.UI_HeightNum * 17);
	// The explanation panel is a 17H square that starts 20 below the job-name row. The win/loss
	// line and the text box are laid out inside it.
	NGUI2D.DrawUITexture("status_person_explanation",_LeftUpExp, "ステータス右下", true, 0.8f);

	//7====================立ち絵======
	
	Rect _RightDown = new Rect(Screen.width - Global.UI_HeightNum * 16, 0, 456, Screen.height);
	// Portrait on the right half, drawn with `CurrentSabun`, where the normal page uses
	// `CurrentHyoujou`.
	p.DrawTatieImage("statuswaku", _RightDown, p.CurrentSabun, -9, false, false, -1, 0, true);

//8 戦績
	Rect _LeftUpLabel_s = new Rect(_LeftUpExp);
	// Win/loss row inside the panel. The right-aligned "戦績" label occupies the 2H column that
	// starts 2H in from the panel edge.
	_LeftUpLabel_s.height = 30;
	_LeftUpLabel_s.width = Global.UI_HeightNum * 2;
	_LeftUpLabel_s.y += Global.UI_HeightNum * 1f;
	_LeftUpLabel_s.x += Global.UI_HeightNum * 2f;
NGUI2D.DrawUILabel ("戦績", _LeftUpLabel_s, "戦績", 26, Color.yellow, UIWidget.Pivot.Right, 1f, true, 2, 2);
//勝つ
	_LeftUpLabel_s.x += Global.UI_HeightNum * 4;
// Worked positions with panel x = X: win count at X+6H, "勝" at X+8.4H, loss count at X+10.4H, "敗"
// at X+11.8H. From "勝" on, the columns are 1H wide.
NGUI2D.DrawUILabel ("Win_val", _LeftUpLabel_s, p.PersonData.WinNum.ToString(), 26, Color.white, UIWidget.Pivot.Right, 1f, true, 2, 2);
_LeftUpLabel_s.x += Global.UI_HeightNum * 2 + Global.UI_HeightNum * 0.4f;
	_LeftUpLabel_s.width = Global.UI_HeightNum;
NGUI2D.DrawUILabel ("Win", _LeftUpLabel_s, "勝", 26, new Color(1,128.0f/255.0f,128.0f/255.0f), UIWidget.Pivot.Left, 1f, true, 2, 2);
//負ける
	_LeftUpLabel_s.x += Global.UI_HeightNum * 2;
NGUI2D.DrawUILabel ("Lost_val", _LeftUpLabel_s, p.PersonData.LostNum.ToString(), 26, Color.white, UIWidget.Pivot.Right, 1f, true, 2, 2);
_LeftUpLabel_s.x += _LeftUpLabel_s.width + Global.UI_HeightNum * 0.4f;
	_LeftUpLabel_s.width = Global.UI_HeightNum;
NGUI2D.DrawUILabel ("Lost", _LeftUpLabel_s, "敗", 26, new Color(1,128.0f/255.0f,128.0f/255.0f), UIWidget.Pivot.Left, 1f, true, 2, 2);

	// The underline spans the panel minus a 15 margin on each side.
	_LeftUpLabel_s.width = _LeftUpExp.width - 30;
	_LeftUpLabel_s.x = _LeftUpExp.x + 15;
	
NGUI2D.DrawUITexture ("person_explanation_line", CommonFunctions.GetLineRect (_LeftUpLabel_s), "line", true);
	Rect _LeftUpBOX = new Rect(_LeftUpExp);
	// The text box starts 0.4H below the win/loss line and keeps the panel's height.
	_LeftUpBOX.y = _LeftUpLabel_s.yMax + Global.UI_HeightNum * 0.4f;
	_LeftUpBOX.height = _LeftUpBOX.yMax - _LeftUpBOX.yMin;
	
	
	// The shared box style is edited in place for the borderless, padded, rich-text box. The
	// background texture is saved first and put back after the draw.
	GUIStyle sBackupStyle = GUI.skin.box;
	Texture2D sBackupTex =  GUI.skin.box.normal.background;
	GUI.skin.box.alignment = TextAnchor.UpperLeft;
	GUI.skin.box.wordWrap =  true;
	GUI.skin.box.fontSize =  24;
	GUI.skin.box.padding = new RectOffset(30,30,30,30);
	GUI.skin.box.normal.background = null;
	GUI.skin.box.richText = true;
	 
	// Draws the box with empty text over the panel area.
	GUI.Box(_LeftUpBOX, string.Empty);
	GUI.skin.box = sBackupStyle;
	GUI.skin.box.normal.background = sBackupTex;
}

protected void NormalPersonStatusDraw(PersonScript p)
{	
	Rect _LeftUp = new Rect(0, 30, Screen.width, Screen.height - 20);
	//===========背景のステータス=====
	NGUI2D.DrawUITextureAsBackground("statusBG", "ステータス枠", false, 0.9f, -10, 0);
	NGUI2D.SetObjColor ("personstatuc", p.UnitColor);
	//4=====名前
	Rect _LeftUpLabel = new Rect(_LeftUp.xMin + 50, _LeftUp.yMin, 250, 31.25f);
	
	
	// Passes no `hpUp` and a zero level-up, so every status row is registered as a cursor target.
	DrawPersonStatusMain(ref _LeftUpLabel, p, null, 0);
	
	//7====================立ち絵======
	
	Rect _RightDown = new Rect(Screen.width - Global.UI_HeightNum * 16, Screen.height - 512, 512, 700);
	p.DrawTatieImage("statuswaku", _RightDown, p.CurrentHyoujou, -9, false, false, 1, 0, true);

	//==============================================================
	//8==========装備品==============
	Item equipItem;
	equipItem = p.PersonData.EquipItem;
	
	// The equipment stats block is drawn only when something is equipped, in a 5H×8H rect at the
	// top right of the name block.
	if(equipItem != null)
	{
		Rect rect1 = new Rect(_LeftUp.xMin + 317.5f, _LeftUp.yMin + 7.5f, Global.UI_HeightNum * 5, Global.UI_HeightNum * 8);
		DrawEquipItemData(rect1, equipItem, p);
	}
	
//左下の奴////////
//============= ステータス左下 =======
	Rect _LeftDownSq = new Rect(_LeftUp.xMin + 20, _LeftUp.yMin + 212.5f, 137.5f, 337.5f); 
	// The lower-left panel's content comes from `DrawPersonStatusLeft`, with the frame drawn
	// behind it first.
	NGUI2D.DrawUITexture("statusLeft", _LeftDownSq, "左下ステータス枠", false, false, 0.8f, -8);
	DrawPersonStatusLeft(ref _LeftDownSq, p, false, true);	
//============== ステータス右下 =======
	Rect _RightDownSq = new Rect(_LeftUp.xMin + 157.5f, _LeftUp.yMin + 212.5f, 300, 337.5f);
	NGUI2D.DrawUITexture("statusRightDown", _RightDownSq, "ステータス右下", false, false, 0.8f, -8);
	GameObject g = NGUI2D.DrawUITexture("statusRightDownInyou", new Rect(_RightDownSq.xMax - 73, _RightDownSq.yMax - 73, 73, 73), "ステータス陰陽玉", false, false, 0.5f, -5);
	// Same rotating yin-yang decoration as the equipment block, here pinned to the bottom-right
	// corner.
	g.transform.Rotate(Vector3.forward/4);
	//装備物
	_RightDownSq.x += 50;
	_RightDownSq.width -= 62.5f;
	_RightDownSq.y += 12.5f;
	_RightDownSq.height = 31.5f;
	
	string StorageTitle = "statusItem";
	// One 31.5-tall row per held item: icon, name on the left, uses on the right, underline. Each
	// row is registered under the item's `ID_Name`, which the popup later matches against
	// `ItemList`.
	p.PersonData.ItemList.ForEach(i=>{
			// The list index makes the NGUI object names unique per row.
			int fff = p.PersonData.ItemList.IndexOf(i);
			AddRect(_RightDownSq, i.ID_Name);
			NGUI2D.DrawIcon(StorageTitle + "_icon_" + i.GetIconName() + "_" + fff.ToString(), i.GetIconName(),		new Rect(_RightDownSq.xMin - 24, _RightDownSq.yMin + 4, 24, 24), 0);
			
			NGUI2D.DrawUILabel(StorageTitle + "_" + fff.ToString (), _RightDownSq, i.DispName, (int)(Global.UI_HeightNum * 0.9f), Color.white, UIWidget.Pivot.Left,false);
			
			// Narrows the rect by 20 only for the right-aligned uses text, then restores it.
			_RightDownSq.width -= 20;
			NGUI2D.DrawUILabel(StorageTitle + "_time_" + fff.ToString(), _RightDownSq, i.KaisuuNumStr, (int)(Global.UI_HeightNum * 0.9f), Color.white, UIWidget.Pivot.Right,false);
			_RightDownSq.width += 20;
			
			Rect _LineRect = new Rect(_RightDownSq);
			_LineRect.yMin += _LineRect.height - 2;
			_LineRect.height = 1;
			NGUI2D.DrawUITexture(StorageTitle + "_line_" + fff.ToString (), _LineRect, "line", true);
			
			// The "E" marker is placed by reference equality with `EquipItem`.
			if(p.PersonData.EquipItem == i)
			{
				NGUI2D.DrawUITexture("status_E_", new Rect(_RightDownSq.xMin - 34, _RightDownSq.yMin + 20, 10, 10), "E", false);
			}
			
			
			_RightDownSq.y += 31.5f;
			});
			
	// Reserves seven item slots, so the skill section stays in a fixed place. With 4 items, it
	// moves down a further 3×31.5 = 94.5.
	_RightDownSq.y += 31.5f * (7 - p.PersonData.ItemList.Count);
	_RightDownSq.y += Global.UI_HeightNum / 4;
//============ スキル表記用 =========================
	Rect _YokosenRect = new Rect(_RightDownSq);
	_YokosenRect.height = 7;
	_YokosenRect.xMin -= 50;
	_YokosenRect.xMax += 22;
	NGUI2D.DrawUITexture("status_yoko", _YokosenRect, "横線", false, 0.8f);
	_RightDownSq.y += Global.UI_HeightNum / 4;
	// Widens the rect 37.5 to the left, so the "スキル" heading lines up with the divider rather than
	// the item text.
	_RightDownSq.x -= 30 + 7.5f;
	_RightDownSq.width += 30 + 7.5f;
	DrawKoumoku(_RightDownSq, "スキル", string.Empty);
	_RightDownSq.x += 20;
	// Skill icons start one heading height plus 10 lower and 20 further right.
	_RightDownSq.y += _RightDownSq.height + 10;
//固有スキル
	List<string> _SkillList = new List<string>();
	// Starts with the person's own skills and then adds the equipped item's skills, skipping any
	// name already in the list. This way, a shared skill is shown once.
	_SkillList.AddRange(p.PersonData.SkillList);
	if(p.PersonData.EquipItem != null)
	{
		p.PersonData.EquipItem.SkillList.ForEach(s=>{
			if(!_SkillList.Contains(s))
			{
				_SkillList.Add(s);
			}
		});
	}
	// Each skill is drawn as a 24×24 icon 32 apart on one line, and its rect is registered under
	// the skill name for the popup.
	_SkillList.ForEach(skill=>{
			Rect _RightDownSkillRect = new Rect(_RightDownSq.xMin, _RightDownSq.yMin + 2,  24, 24);
			AddRect(_RightDownSkillRect, skill);
			NGUI2D.DrawIcon("スキルアイコン_" + skill, skill,_RightDownSkillRect, 0);
			_RightDownSq.x += 32;
		});
	
			
}
	
	
  //================================
 //==ステータス表示
//================================
	public void PersonStatusDraw(PersonScript p)
	{
	if(p != null)
	{
		// Cursor values up to 2 use the normal page and 3 uses the record page. Any other value
		// draws neither.
		if(global::StageScript.m_dwStatusCursor <= 2)
		{
			NormalPersonStatusDraw(p);
		}else if(global::StageScript.m_dwStatusCursor == 3)
		{
			RetsudenPersonDraw(p);
		}
		
	//=============選択カーソルの表示======	
		if( global::StageScript.m_dwStatusCursor >= 1 && global::StageScript.m_dwStatusCursor < 3)
		{
			
			// The arrow is drawn in modes 1 and 2, 30 to the left of the selected rect. It is
			// shifted by `GenericUpDownCnt`/4 so it moves as that counter changes.
			NGUI2D.DrawUITexture("status_矢印",new Rect(global::StageScript.m_rectStatusCursor.xMin - 30 + GameStartScript.GenericUpDownCnt /4f, global::StageScript.m_rectStatusCursor.yMin,   30, 24), "矢印", true, true, 1f, 0);
		}
	//=========================================================

	
	//=========詳細説明の表示 ================
	if(global::StageScript.m_dwStatusCursor == 2)
	{
		
		
		
		// The key registered for the selected rect is cut at the first ':'. Keys without a colon
		// are used whole.
		string explantionTitle = StageScript.m_dwStatusCursorRectList[StageScript.m_rectStatusCursor].Split(':')[0];
		// If the key names an item in `ItemData`, the popup shows that item. Otherwise the key is
		// treated as a status field or a skill.
		string _itemName = GameStartScript.GD.ItemData.GetData(explantionTitle, "表示名");
		if(string.IsNullOrEmpty(_itemName))
		{
			string explantionValue = Global.Koumoku.GetData(explantionTitle, "説明");
			// Falls back to the skill table when the field table has no text. It also does so for
			// "必殺" when the cursor is in the lower half of the screen, because that half holds the
			// skill icons and the upper half holds the "必殺" stat row.
			if(string.IsNullOrEmpty(explantionValue) || (explantionTitle == "必殺" && (global::StageScript.m_rectStatusCursor.yMin > Screen.height/2)))
			{
				explantionValue = Global.SkillKoumoku.GetData(explantionTitle, "解説");
			}
			
			// The popup is a fixed 288×277 box centred on the screen. Both branches use it, with
			// the title in yellow at size 26 above the text.
			Rect rect = new Rect(Screen.width / 2 - 144, Screen.height / 2 - 130, 288, 277);
			NGUI2D.DrawUITexture("status_explantion", rect, "ステータス説明", true, false, 0.8f, 2, 2);
			
			// Same in-place style change and background restore as on the record page.
			GUIStyle sBackupStyle = GUI.skin.box;
			Texture2D sBackupTex =  GUI.skin.box.normal.background;
			GUI.skin.box.alignment = TextAnchor.UpperLeft;
			GUI.skin.box.wordWrap =  true;
			GUI.skin.box.fontSize =  24;
			GUI.skin.box.padding = new RectOffset(30,30,30,30);
			GUI.skin.box.normal.background = null;
			GUI.skin.box.richText = true;
			
			GUI.Box(rect, "<size=26><color=yellow>" + explantionTitle + "</color></size>\n" + explantionValue);
			GUI.skin.box = sBackupStyle;
			GUI.skin.box.normal.background = sBackupTex;
			
		}else{
			// Finds the held item by comparing `ID_Name` with the full registered key, not the
			// colon-split title.
			Item _putItem = p.PersonData.ItemList.First(it=>it.ID_Name == StageScript.m_dwStatusCursorRectList[StageScript.m_rectStatusCursor]);
			Rect rect = new Rect(Screen.width / 2 - 144, Screen.height / 2 - 130, 288, 277);
			NGUI2D.DrawUITexture("status_explantion", rect, "ステータス説明", true, false, 0.8f, 2, 2);
			
			GUIStyle sBackupStyle = GUI.skin.box;
			Texture2D sBackupTex =  GUI.skin.box.normal.background;
			GUI.skin.box.alignment = TextAnchor.UpperLeft;
			GUI.skin.box.wordWrap =  true;
			GUI.skin.box.fontSize =  24;
			GUI.skin.box.padding = new RectOffset(30,30,30,30);
			GUI.skin.box.normal.background = null;
			GUI.skin.box.richText = true;
			
			GUI.Box(rect, "<size=26><color=yellow>" + _itemName + "</color></size>\n" + _putItem.Explantion);
				
			GUI.skin.box = sBackupStyle;
			GUI.skin.box.normal.background = sBackupTex;
		}
	//========================		
	}
	}else{
		// With no person given, this calls `PersonStatusMove` for the cursor person instead of
		// drawing.
		PersonStatusMove(m_pCursorPerson, true);
	}
	}
   /***************************************************/
  /******************* ステータス終了 ******************/
 /***************************************************/
/***************************************************/


	private static void AddRect(Rect rectItem, string sString)
	{
		// The key is the `Rect` value, so the first string registered for a position is kept and
		// later ones at the same rect are ignored.
		if(!global::StageScript.m_dwStatusCursorRectList.ContainsKey(rectItem))
		{
			global::StageScript.m_dwStatusCursorRectList.Add(rectItem, sString);
		}
	}
	
	private static void DrawKoumoku(Rect rect, string sTitle, string sValue)
	{
		// The shorter overloads end in the full one, with no extra value, left/right alignment and
		// an underline.
		DrawKoumoku(rect,sTitle,sValue,string.Empty, false);
	}
	private static void DrawKoumoku(Rect rect, string sTitle, string sValue, bool isCenter)
	{
		DrawKoumoku(rect,sTitle,sValue,string.Empty, isCenter);
	}
	private static void DrawKoumoku(Rect rect, string sTitle, string sValue, string sValuePlus, bool isCenter)
	{
		DrawKoumoku(rect,sTitle,sValue,sValuePlus, isCenter, true);
	}
	private static void DrawKoumoku(Rect rect, string sTitle, string sValue, string sValuePlus, bool isCenter, bool isUnderLine)
	{
		// The underline uses the rect before the 10-pixel inset on each side, so it spans the full
		// width.
		Rect rectLine = new Rect(rect);
		rect.xMin += 10;
		rect.xMax -= 10;
		
		// "撃破数" is drawn as a 40-wide texture in place of a text title. Every other title is drawn
		// as a label.
		if(sTitle == "撃破数")
		{
			Rect rectIcon = new Rect(rect);
			rectIcon.width = 40;
			NGUI2D.DrawUITexture(sTitle + "_tex", rectIcon, "マジカル咲夜ちゃん", true, true, 1f, 2);
		}else{
		NGUI2D.DrawUILabel (rect, sTitle, (int)(Global.UI_HeightNum*0.9), new Color(1,192.0f/255.0f,128.0f/255.0f), UIWidget.Pivot.Left, true);
		}
		
		
		UIWidget.Pivot PT = UIWidget.Pivot.Right;
		int dwSize = 0;
		if(isCenter)
		{
			PT = UIWidget.Pivot.Center;
		}
		// Values longer than three characters get size option 2 and start one third of the way
		// across. For example, a 300-wide inner rect starts its value 100 in.
		if(sValue != null &&sValue.Length > 3)
		{
			dwSize = 2;
			rect.xMin += rect.width / 3;
		}
		
		NGUI2D.DrawUILabel(sTitle + "_value", rect, sValue, (int)(Global.UI_HeightNum*0.9), Color.white, PT, 1,true,0, dwSize);
		if(isUnderLine)
		{
			// The 1-pixel line sits 2 above the bottom of the item rect.
			rectLine.yMin += rect.height - 2;
			rectLine.height = 1;
			NGUI2D.DrawUITexture(sTitle + "_value_line", rectLine, "line", true);
		}
	}

    /// <summary>
    /// 勝利条件クリアしたかどうかの判定
    /// </summary>
	private bool IsWinStage()
	{
		// `G_dwGameTitle` 0 uses `IsWin`. Any other value uses `IsWin_Chirno`.
		if(Global.G_dwGameTitle == 0)
		{
			return m_tWinLose.IsWin();
		}else{
			return m_tWinLose.IsWin_Chirno();
		}
		
	}
    /// <summary>
    /// 敗北条件クリアしたかどうかの判定
    /// </summary>
	private bool IsLoseStage()
	{
		// Losing is checked only when `IsEventNormal` returns true. Otherwise this always reports
		// not lost.
		if(IsEventNormal())
		{
			if(Global.G_dwGameTitle == 0)
			{
				return m_tWinLose.IsLose();
			}else{
				return m_tWinLose.IsLose_Chirno();
			}
		}else{
			return false;
		}
	}
	
	private int IsEvent()
	{
	// Returns the event code from the `m_tWinLose` variant matching `G_dwGameTitle`, as the win
	// and lose checks do.
	if(Global.G_dwGameTitle == 0)
	{
		return m_tWinLose.GetEvent();
	}else{
		return m_tWinLose.GetEvent_Chirno();
	}
	}
}
