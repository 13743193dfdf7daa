/*
 * Shows a modal choice dialog: a centred message on a blue outlined background, plus a command box
 * listing the choices, yes/no by default. The box is built lazily by the first SetKey, SetPanel or
 * Move call. Callers call Move each frame until IsEnd, then read IsNo as the chosen entry's index.
 * Sentakushi adds two display labels to a two-choice dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class Confirm
	{
		protected string m_sMessage ="よろしいですか？";				//メッセージ
		protected int m_dwPanel;										//パネル番号
		protected List<string> m_vtStr = new List<string> ();			//コマンドアイテムリスト
		private CommandBox m_tCommandBox;								//コマンドボックス
		protected int m_dwNo = -1;										//選択された項目
		protected string m_sKey = "確認";                               //キー

        public Confirm ()
		{
			m_vtStr.Add ("はい");
			m_vtStr.Add ("いいえ");
		}

		public Confirm (string sMessage)
		{
			m_sMessage = sMessage;
			m_vtStr.Add ("はい");
			m_vtStr.Add ("いいえ");
		}

		public Confirm(string sMessage, string sYes, string sNo)
		{
			m_sMessage = sMessage;
			m_vtStr.Add(sYes);
			m_vtStr.Add(sNo);
		}

		public Confirm (string sMessage, List<string> strList)
		{
			m_sMessage = sMessage;
			m_vtStr.AddRange (strList);
		}

		//選択項目
		public int IsNo { get { return m_dwNo; } }

		//終了したか
		public bool IsEnd { get { return(m_dwNo != -1); } }

		//キーの設定
		public void SetKey (string sKey)
		{
			m_sKey = sKey;

			// Before the box exists the key is applied when it is built; afterwards it is pushed
			// to the existing box.
			if (m_tCommandBox == null) {
				MakeCommandBox ();
			} else {
				m_tCommandBox.SetKey (m_sKey);
			}
		}

		//パネルの設定
		public void SetPanel (int dwPanel)
		{
			m_dwPanel = dwPanel;

			if (m_tCommandBox == null) {
				MakeCommandBox ();
			} else {
				m_tCommandBox.SetPanelNum (m_dwPanel);
			}
		}

		/// <summary>
		/// コマンドボックスの作成
		/// </summary>
		protected void MakeCommandBox ()
		{
			List<CommandItem> vtComItems = new List<CommandItem> ();

			m_vtStr.ForEach (delegate(string s) {
				// Every choice gets the same E_CHUUDAN state, and the box shows as many rows as
				// there are choices.
				vtComItems.Add (new CommandItem (s, E_NormalState.E_CHUUDAN));
			});

			m_tCommandBox = new CommandBox (vtComItems, vtComItems.Count, m_sKey);
			m_tCommandBox.SetPanelNum (m_dwPanel);
		}

		/// <summary>
		/// 式を進める
		/// </summary>
		public void Move ()
		{
			if (m_tCommandBox == null) {
				//コマンドボックスがないとき作成する
				MakeCommandBox ();
			}

			//コマンドボックス式を進める
			string sSelect = m_tCommandBox.Move ();

			//選択された項目を記録する
			if(!string.IsNullOrEmpty(sSelect) || InputKey.IsButton1Down && m_vtStr.Count == 2)
			{
				// On a two-choice dialog Button1 selects the second entry, such as "いいえ", even
				// when the box returned nothing.
				if(InputKey.IsButton1Down && m_vtStr.Count == 2)
				{
					m_dwNo = 1;
				}
				else
				{
					// IndexOf returns the first match, so duplicate labels resolve to the earlier
					// index.
					m_dwNo = m_vtStr.IndexOf(sSelect);
				}
			}
            
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Draw ()
		{
			Draw (true);
		}
		public void Draw (bool isTmp)
		{
			// For example, two lines with the longest at 8 characters give a box 8*25+10=210 px
			// wide and 50 px tall, placed 100 px above screen centre.
			int nrow = m_sMessage.Split (new char[]{ '\n' }).Length;
			int ncolumn = m_sMessage.Split (new char[]{ '\n' }).Max (delegate(string s) {
				return s.Length;
			});
			ncolumn *= 25;
			ncolumn += 10;

			Rect rect = new Rect (Screen.width / 2 - (ncolumn / 2f), Screen.height / 2 - 100, ncolumn, 25 * nrow);
			int fSize = 24;

			NGUI2D.DrawUILabel (m_sKey + "上書き確認",
                rect,
			    m_sMessage,
			    fSize,
			    Color.white,
                UIWidget.Pivot.Center,
                true,
			    m_dwPanel);

			// The background extends 24 px left and right and 12 px above and below the text.
			Rect backRect = new Rect (rect);
			backRect.xMin -= fSize;
			backRect.xMax += fSize;
			backRect.yMin -= fSize / 2;
			backRect.yMax += fSize / 2;

			NGUI2D.DrawBrightFlatOutline (m_sKey + "上書き確認_back",
				backRect,
				Color.blue,
				true, 0.8f,
				-5,
				m_dwPanel);

			// Draw never builds the box, so choices appear only after SetKey, SetPanel or Move.
			if (m_tCommandBox != null)
				m_tCommandBox.Draw (true);
		}
	}

    public class Sentakushi : Confirm
	{
		private string m_sLabelLeft;
		private string m_sLabelRight;

		public Sentakushi (string sMessage, string sLeft, string sRight, string sLeftLabel, string sRightLabel)
			: base(sMessage, sLeft, sRight)
		{
			m_sLabelLeft = sLeftLabel;
			m_sLabelRight = sRightLabel;
		}

		public string LabelLeft { get { return m_sLabelLeft; } }

		public string LabelRight { get { return m_sLabelRight; } }
	}
}
