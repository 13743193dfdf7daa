/*
 * Runs an item trade between two units, shown as two side-by-side item windows. Move is called
 * each frame: it either switches focus between the windows or records the slot index a window
 * confirms, with -1 meaning that side has not chosen yet. Once both sides hold a slot, Exchange
 * rewrites both units' item lists, re-equips and resets both units, and rebuilds the windows
 * through SetCommandList, which also clears both choices. Draw then puts a name tag above each
 * window and draws the windows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	//アイテム交換コマンド
	public class ItemChange
	{
		PersonScript	m_pLeft;
		PersonScript	m_pRight;

		ItemCommandBoxEx m_LeftCommand;
		ItemCommandBoxEx m_RightCommand;

		/// <summary>
		/// Panel number passed to both windows and to every draw call, so everything lands on the
		/// same panel.
		/// </summary>
		int m_dwPanelNum = 0;

		/// <summary>
		/// Slot chosen on each side. -1 is the "not chosen" value that Cancancel, Move and
		/// MoveToAnotherWindow branch on.
		/// </summary>
		int m_dwItemLeftNum = -1;
		int m_dwItemRightNum = -1;


		//-----------------------------------------
		//	コンストラクタ
		//-----------------------------------------
		public ItemChange( PersonScript p, PersonScript p2,int panemNum )
		{
			m_dwPanelNum = panemNum;
			m_pLeft = p;
			m_pRight = p2;

			SetCommandList();
		}


		//-----------------------------------------
		//		キャンセルできるか
		//-----------------------------------------
		public bool Cancancel
		{
			get
			{
				// True only while neither side holds a choice.
				return m_dwItemLeftNum == -1 && m_dwItemRightNum == -1;
			}
		}

		//-----------------------------------------
		//	キャンセル
		//-----------------------------------------
		public void Cancel()
		{
			m_dwItemRightNum = -1;
			m_dwItemLeftNum = -1;

			//非アクティブに変更
			if( m_LeftCommand.IsActive != 1 )
			{
				m_LeftCommand.IsActive = (int)eActiveState.IsNotActive;
			}

			if( m_RightCommand.IsActive != 1 )
			{
				m_RightCommand.IsActive = (int)eActiveState.IsNotActive;
			}
		}

		//-----------------------------------------
		//	コマンドのセット
		//-----------------------------------------
		protected void SetCommandList()
		{
			m_LeftCommand = CommonFunctions.CreateItemCommandBoxEx( m_pLeft );
			m_LeftCommand.SetKey( "Window-Left" );

			m_LeftCommand.SetYNum( 7 );
			m_LeftCommand.SetPanelNum( m_dwPanelNum );

			Rect r = m_LeftCommand.DispRect;

			// Puts the left window's right edge 25 px left of screen centre. For example, with a
			// 1280 px screen and a 300 px wide window, x = 640 - 300 - 25 = 315. The height fits 7
			// rows plus top and bottom padding, and the window is centred vertically.
			r.x = Screen.width / 2 -r.width -25;
			r.height = m_LeftCommand.YHeight * 7 + m_LeftCommand.YPadding*2;
			r.y = Screen.height / 2 - r.height * 0.5f;
			m_LeftCommand.DispRect = r;


			m_RightCommand = CommonFunctions.CreateItemCommandBoxEx( m_pRight );
			m_RightCommand.SetKey( "Window-Right" );

			m_RightCommand.SetYNum( 7 );
			m_RightCommand.SetPanelNum( m_dwPanelNum );

			r = m_RightCommand.DispRect;
			// The right window starts 25 px right of centre, which leaves a 50 px gap between the
			// windows.
			r.x = Screen.width / 2 + 25;
			r.height = m_RightCommand.YHeight * 7 + m_RightCommand.YPadding*2;
			r.y = Screen.height / 2 - r.height * 0.5f;
			m_RightCommand.DispRect = r;


			// Only the right window is forced inactive here. The left window keeps the state it
			// was created with.
			m_RightCommand.IsActive =(int)eActiveState.IsNotActive;


			// Because Exchange calls this method again, every finished trade starts the next one
			// with both sides cleared.
			m_dwItemLeftNum = -1;
			m_dwItemRightNum = -1;
		}





		//------------------------------------------------
		//	ウィンドウが動いてるとき
		//	別のウィンドウに移動する
		//------------------------------------------------
		protected void MoveToAnotherWindow()
		{
			//左のウィンドウがアクティブなら
			//右のみをアクティブにする
			if( m_LeftCommand.IsActive == (int)eActiveState.IsActive )
			{
				//右はキャンセル
				m_dwItemRightNum = -1;
				// Moving focus discards the choice on the side gaining focus. The side losing
				// focus shows as targeted if it still holds a choice, so its pending slot stays
				// marked.
				m_RightCommand.IsActive = (int)eActiveState.IsActive;

				//相手を決めていたら相手の状態を変える
				if( m_dwItemLeftNum != -1 )
				{
					m_LeftCommand.IsActive = (int)eActiveState.IsTargeted;
				}
				else
				{
					m_LeftCommand.IsActive = (int)eActiveState.IsNotActive;
				}
			}
			else
			{
				//左はキャンセル
				m_dwItemLeftNum = -1;

				m_LeftCommand.IsActive = (int)eActiveState.IsActive;

				//相手を決めていたら相手の状態を変える
				if( m_dwItemRightNum != -1 )
				{
					m_RightCommand.IsActive = (int)eActiveState.IsTargeted;
				}
				else
				{
					m_RightCommand.IsActive = (int)eActiveState.IsNotActive;
				}
			}
		}




		//-------------------------------
		//	動き
		//-------------------------------
		public void Move()
		{
			//左から右へ移動
			if( InputKey.IsLeftDown || InputKey.IsRightDown )
			{
				// Either arrow key toggles focus. Neither window's own Move runs on that frame.
				MoveToAnotherWindow();
			}
			else
			{
				// A non-empty result from a window's Move counts as a confirm. Null or empty means
				// nothing was confirmed.
				bool bLeft = string.IsNullOrEmpty( m_LeftCommand.Move() );
				bool bRight = string.IsNullOrEmpty( m_RightCommand.Move() );

				//左で決定が押された
				if( !bLeft )
				{
					// If the other side is still undecided, focus passes over to it. If it has
					// already chosen, the trade happens at once.
					m_dwItemLeftNum = m_LeftCommand.GetSelectedCnt();

					//右はまだ決定してない
					if( m_dwItemRightNum == -1 )
					{
						//移動
						MoveToAnotherWindow();
					}
					else		//交換しなければならない
					{
						//交換
						Exchange();
					}
				}

				//右で決定が押された
				if( !bRight )
				{
					m_dwItemRightNum = m_RightCommand.GetSelectedCnt();

					//左はまだ決定してない
					if( m_dwItemLeftNum == -1 )
					{
						//移動
						MoveToAnotherWindow();
					}
					else		//交換しなければならない
					{
						//交換
						Exchange();
					}
				
				}


			}
		}


		//------------------------------------------
		//	アイテムの交換
		//------------------------------------------
		protected void Exchange()
		{
			//アイテムを入れ替えます
			Item itemRight = m_pRight.PersonData.ItemList.Count > m_dwItemRightNum ? m_pRight.PersonData.ItemList[m_dwItemRightNum]	: null;
			// A slot index at or past the end of the list means an empty slot, so that side offers
			// null.
			Item itemLeft = m_pLeft.PersonData.ItemList.Count > m_dwItemLeftNum	? m_pLeft.PersonData.ItemList[m_dwItemLeftNum] : null;

			// If both chosen slots are empty, nothing changes and the choices stay as they are.
			if( itemRight!= null || itemLeft != null )
			{
				//右
				if( m_pLeft.PersonData.ItemList.Count > m_dwItemLeftNum )
				{
					// An existing slot is overwritten with the incoming item, or removed if
					// nothing comes in. A slot past the end only gets the incoming item appended.
					// For example, if left gives its slot 1 of 3 and right picks empty slot 4 of
					// 2, left shrinks to 2 items and right grows to 3.
					if( itemRight != null )
					{
						m_pLeft.PersonData.ItemList[ m_LeftCommand.GetSelectedCnt() ] = itemRight;
					}
					else
					{
						m_pLeft.PersonData.ItemList.Remove( itemLeft );
					}
				}
				else
				{
					//追加しよう！
					if( itemRight != null )
					{
						m_pLeft.PersonData.ItemList.Add( itemRight );
					}
				}
				
				//左
				if( m_pRight.PersonData.ItemList.Count > m_dwItemRightNum )
				{
					if( itemLeft != null )
					{
						m_pRight.PersonData.ItemList[ m_RightCommand.GetSelectedCnt() ] = itemLeft; 
					}
					else
					{
						m_pRight.PersonData.ItemList.Remove( itemRight );
					}

				}
				else
				{
					//追加しよう！
					if( itemLeft != null )
					{
						m_pRight.PersonData.ItemList.Add( itemLeft );
					}
				}
				

				if( itemLeft != null || itemRight != null)
				{
					// Both units are re-equipped and reset with ResetMovableMas, because their
					// item lists changed. The windows are then rebuilt to show the new lists, and
					// only the left unit receives DoneItemKoukan.
					m_pLeft.EquipDefault();
					m_pRight.EquipDefault();

					m_pLeft.ResetMovableMas();
					m_pRight.ResetMovableMas();
					
					//描画を更新
					SetCommandList();
					
					//交換したことをプレイヤーに伝えます
					m_pLeft.DoneItemKoukan();
				}
	
			}
		}


	//-------------------------------------------
	//	描画
	//-------------------------------------------
		public void Draw()
		{
			string sKey = m_LeftCommand.SKey;
			Rect rLeft =new Rect( m_LeftCommand.DispRect);
			// The tag width grows with the name, (length+1)*25, so a 4-character name gets 125 px.
			// The tag is 35 px tall and raised 33 px above the window.
			rLeft.width = (m_pLeft.ShortName.Length+1) * 25;
			rLeft.height = 35;
			rLeft.y -= 33;
			
			NGUI2D.DrawBrightFlatOutline( sKey+m_pLeft.ShortName ,rLeft, m_pLeft.UnitColor, false,0.75f, -1,m_dwPanelNum );
			// The "_L" suffix gives the label a key of its own, separate from the outline drawn
			// with the same base key.
			NGUI2D.DrawUILabel( sKey+m_pLeft.ShortName+"_L", rLeft, m_pLeft.ShortName, 22, Color.white, UIWidget.Pivot.Center, false, m_dwPanelNum );
			
			
			
			string sKeyRight = m_RightCommand.SKey;
			Rect rRight = new Rect( m_RightCommand.DispRect );
			rRight.width = (m_pRight.ShortName.Length+1) * 25;
			rRight.height = 35;
			rRight.y -= 33;
			// Right-aligns the right tag with the right window's edge.
			rRight.x += m_RightCommand.DispRect.width - rRight.width;
			NGUI2D.DrawBrightFlatOutline( sKeyRight+m_pRight.ShortName ,rRight, m_pRight.UnitColor, false,0.75f, -1,m_dwPanelNum );
			NGUI2D.DrawUILabel( sKeyRight+m_pRight.ShortName +"_L", rRight, m_pRight.ShortName, 22, Color.white, UIWidget.Pivot.Center, false, m_dwPanelNum );
			
			
			// The windows are drawn after the tags.
			m_LeftCommand.Draw();
			m_RightCommand.Draw();
		}
	}
}
