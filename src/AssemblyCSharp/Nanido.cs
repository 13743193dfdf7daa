/*
 * Runs the game settings screen with three rows: game mode, difficulty and a start entry. Move is
 * the per-frame step: it moves the cursor, copies the chosen values into setting1 through Update,
 * draws the boxes and runs a background effect. Draw shows an explanation of the current row.
 * Cancelling with button 1 and pressing button 0 on the start row both set m_isEnd and begin a
 * fade-out. Only the start path sets m_isStart, so IsCancel can turn true only after a cancel,
 * once the fade state is back to fade-in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
	public class Nanido : BaseState
	{
		List<CommandBoxSystem> m_vtCommandBoxList;
		/// <summary>
		/// Index of the active row; the last index is the start entry.
		/// </summary>
		int m_dwRowCnt;
		/// <summary>
		/// Set only when the start entry is chosen, which keeps IsCancel false for that exit.
		/// </summary>
		bool m_isStart;
		public bool IsCancel
		{
			get 
			{
				// Reading this when it returns true has side effects: it turns drawing off and
				// destroys and clears the effects. A second read finds the list empty.
				if (m_isEnd && !m_isStart && GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
				{
					NGUI2D.UpdateDrawOff();
					effectList.ForEach(ef=>ef.Destory());
					effectList.Clear();
					return true;
				}
				return false;
			}
		}

		List<BulletDataBase> effectList = new List<BulletDataBase>();

		public Nanido()
		{
			List<CommandItem> vt1 = new List<CommandItem>(){new CommandItem("クラシック"),new CommandItem("カジュアル")};
			List<CommandItem> vt2 = new List<CommandItem>(){new CommandItem("イージー"),new CommandItem("ノーマル")};
			List<CommandItem> vt3 = new List<CommandItem>(){new CommandItem("ゲーム開始")};
			m_vtCommandBoxList = new List<CommandBoxSystem>();
			// The stored settings give the initial selected index of each box (difficulty is stored offset by one, see Update).
			m_vtCommandBoxList.Add(new CommandBoxSystem("ゲームモード",Screen.width/2,150,GameStartScript.GD.setting1.IsCasual,vt1));
			// Example: a stored Nanido of -1 selects index 0, and 0 selects index 1.
			m_vtCommandBoxList.Add(new CommandBoxSystem("難易度",Screen.width/2,250,GameStartScript.GD.setting1.Nanido+1,vt2));
			m_vtCommandBoxList.Add(new CommandBoxSystem(string.Empty,Screen.width/2+150,400,0,vt3));
			m_vtCommandBoxList.ForEach(m=>{
				m.SetFontSize(20);
				m.SetTitleFontSize(24);
			});
			// Comes after the ForEach so that it overrides the size of 20 for the start entry
			// only.
			m_vtCommandBoxList.Last().SetFontSize(24);

			// The effect is centred horizontally and placed 200 pixels below the bottom of the
			// screen.
			BulletDataBase oBullet2 = EffectData.GetBulletData("Ground Vortex*life=0*size=4.5",9,EffectMoveType.E_ONCESAISEI_LOOP);
			oBullet2.CenterX = Screen.width/2;
			oBullet2.CenterY = Screen.height+200;
			effectList.Add(oBullet2);
		}

		protected void Update()
		{
			// Runs every frame in which the list has focus, so setting1 always matches the boxes,
			// and Draw reads setting1 to pick its text.
			GameStartScript.GD.setting1.IsCasual = m_vtCommandBoxList[0].GetSelectedCnt();
			// Index 0 gives -1 and index 1 gives 0.
			GameStartScript.GD.setting1.Nanido = m_vtCommandBoxList[1].GetSelectedCnt()-1;
		}

		public override void Move ()
		{
			// Once m_isEnd is set, every later call returns here and draws nothing.
			if (!m_isEnd && InputKey.IsButton1Down)
			{
				m_isEnd = true;
				GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
			}
			if (m_isEnd)
			{
				return;
			}

			// Updates m_dwRowCnt by reference against the box count before the start-row check
			// reads it.
			CommonFunctions.NumUpLoop(ref m_dwRowCnt,m_vtCommandBoxList.Count);
			// The start path cleans up the effects right away, unlike the cancel path, which
			// leaves that to IsCancel.
			if (InputKey.IsButton0Down && m_dwRowCnt == m_vtCommandBoxList.Count-1)
			{
				GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
				NGUI2D.UpdateDrawOff();
				effectList.ForEach(e=>e.Destory());
				effectList.Clear();
				m_isEnd = true;
				m_isStart = true;
			}
			else
			{
				// Only the box at the current row is active; the others are drawn inactive.
				m_vtCommandBoxList.ForEach(m=> m.SetActive(m_vtCommandBoxList.IndexOf(m) == m_dwRowCnt));
				m_vtCommandBoxList[m_dwRowCnt].Move();
				Update();
			}
			NGUI2D.DrawBrightFlatOutline("環境設定",new Rect(Screen.width/2-150,70,300,50),new Color(0.1f,0.1f,0.5f),false,0.75f,-7);
			NGUI2D.DrawUILabel("環境設定_Moji",new Rect(Screen.width/2-150,70,300,50),"ゲーム設定",24,Color.white,UIWidget.Pivot.Center);
			NGUI2D.DrawBrightFlatOutline("_Back",new Rect(Screen.width/2-300,130,600,200),new Color(0,0f,0.3f),false,0.8f,-7);
			m_vtCommandBoxList.ForEach(c=>c.Draw());
			Rect rect = new Rect(Screen.width/2-280,m_vtCommandBoxList[m_dwRowCnt].DispRect.yMin+12,24,24);
			rect.x += GameStartScript.GenericUpDownCnt/5f;
			// Each effect gets the list by ref in Move and is then moved and drawn, once per
			// frame.
			effectList.ForEach (ef => {
				ef.Move (ref effectList);
				ef.MoveBullet (string.Empty);
				ef.Draw (string.Empty, Vector2.zero);
			});
		}

		public override void Draw ()
		{
			// A panel near the bottom of the screen; the text area is inset by 10 pixels on every
			// side.
			Rect rect = new Rect(Screen.width/2-300,Screen.height-130,600,100);
			NGUI2D.DrawBrightFlatOutline("_Back2",rect,new Color(0,0f,0.3f),false,0.8f,-7);
			rect.x += 10;
			rect.y += 10;
			rect.width -= 20;
			rect.height -= 20;
			// The start row (index 2) matches no branch, so only the empty panel shows.
			if (m_dwRowCnt == 0)
			{
				if (GameStartScript.GD.setting1.IsCasual == 0)
				{
					DrawExplation(rect,"クラシックモード","ユニットが敗北したらもう二度と使用できません。\n経験者、上級者向きです");
				}
				else
				{
					DrawExplation(rect,"カジュアルモード","ユニットが敗北しても次の章で復活します。\n初めてプレイする方はこちらをオススメします");
				}
			}
			else if (m_dwRowCnt == 1)
			{
				// These values follow Update's index-minus-one mapping: -1 is easy and 0 is
				// normal.
				if (GameStartScript.GD.setting1.Nanido == -1)
				{
					DrawExplation(rect,"イージーモード","ノーマルより敵が弱いです。\n初心者やさくさく進みたい方、無双したい方向け");
				}
				else if (GameStartScript.GD.setting1.Nanido == 0)
				{
					DrawExplation(rect,"ノーマルモード","それなりに歯ごたえがあって、じっくり考えたい人向け");
				}
				else if (GameStartScript.GD.setting1.Nanido == 1)
				{
					DrawExplation(rect,"ハードモード","ノーマルで飽き足らない人向け");
				}
			}
		}

		/// <summary>
		/// Draws the title at the top-left of rect and the body 20 pixels lower and 10 to the
		/// right. Rect is a struct, so the caller's rect is unchanged.
		/// </summary>
		protected void DrawExplation(Rect rect,string s1,string s2)
		{
			NGUI2D.DrawUILabel("環境設定_Moji2",rect,s1,20,Color.white,UIWidget.Pivot.TopLeft);
			rect.y += 20;
			rect.x += 10;
			NGUI2D.DrawUILabel("環境設定_Moji3",rect,s2,20,Color.white,UIWidget.Pivot.TopLeft);
		}
	}
}
