/*
 * Drives a paged slot screen that saves or loads game state as binary files, one file per slot
 * number. The constructor either loads slot 0 at once (load mode with m_isChuudan set) or opens on
 * the page holding the last-saved slot. After that, Move is called repeatedly to handle input,
 * confirmation dialogs and the slot list, and Draw renders whichever of those is active. Slot
 * files are read by LoadSaveData through BinaryFormatter with a SaveBinder and written by the Save
 * overloads; m_tConfirm and m_isCancel, shared by Move and Draw, decide which dialog runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AssemblyCSharp
{
	public class SaveLoad {
		protected SaveCommandBox m_tCommandBox;
		protected bool m_isEnd;
		protected bool m_isChuudanYes;
		
		protected bool m_isChuudan;
		protected bool m_isSave;
		protected Confirm m_tConfirm;
		
		protected SaveData m_tLoadData;
		
		protected bool m_isCancel;
		protected bool m_isJunbi;
		
		protected int m_dwPage;

		public bool IsLoadStart;
		public bool IsLoadEnd;

		public SaveLoad( bool isSave, bool isChuudan, bool isJunbi ){			
			m_isChuudan = isChuudan;
			m_isSave = isSave;			
			m_isJunbi = isJunbi;


			if ( !m_isSave && m_isChuudan )
			{
				Load( 0 );
				return;
			}

			// Each page holds 16 slots: a DwLastSaveNo of 17 gives (17-1)/16 = page 1, and 0 gives
			// -1/16 = 0 under C# integer division.
			m_dwPage = (Global.setting3.DwLastSaveNo-1) / 16;
		}
		public bool IsEnd{ get {return m_isEnd;} }
		public bool IsChuudanYes{ get {return m_isChuudanYes;} }
		
		/// <summary>
		/// Reading this property has a side effect: a Button1 press latches m_isCancel to true.
		/// </summary>
		public bool IsCancel{ get { if ( InputKey.IsButton1Down ) { m_isCancel = true; } return m_isCancel; } }
		
		public void Move(){
			if( m_tConfirm == null )
			{
				if ( InputKey.IsButtonLDown || InputKey.IsButtonRDown )
				{
					// The page can change only while no dialog is open, and it is kept within
					// 0..15. Clearing m_tCommandBox forces the next call to rebuild the list for
					// the new page.
					CommonFunctions.NumUp( ref m_dwPage, InputKey.IsButtonLDown ? -1 : 1, 0, 15, true );
					m_tCommandBox = null;
					NGUI2D.UpdateDrawOff();
					return;
				}
			}

			// In save mode with m_isChuudan set, Move skips the slot list and runs only a quit
			// confirmation. An IsNo of 0 writes slot 0.
			if ( m_isSave && m_isChuudan && GameStartScript.GD.setting1.Nanido >=  0 && Global.G_dwDebug == 0){
				if ( m_tConfirm == null )
				{
					m_tConfirm = new Confirm( "中断してゲームを終了します" );
				}
				
				m_tConfirm.Move();
				if ( m_tConfirm.IsEnd)
				{
					m_isEnd = true;
					if ( m_tConfirm.IsNo == 0 )
					{						
						m_isChuudanYes = true;						
						Save( 0 );
					}
					else
					{
						m_isChuudanYes = false;
					}
					
					NGUI2D.UpdateDrawOff();
				}
			}
			else if ( m_tConfirm != null & !m_isCancel )
			{
				// This is reached after a slot is picked in save mode. An empty slot (SaveDate
				// still MinValue) is written without waiting for the dialog. Otherwise an IsNo of
				// 0 overwrites the slot, and any other answer closes the dialog and returns to the
				// list.
				SaveCommandItem scmd = (SaveCommandItem)m_tCommandBox.GetSelectedItem();
				if ( m_tConfirm.IsEnd || scmd.SD.SaveDate == DateTime.MinValue )
				{
					if ( m_tConfirm.IsNo == 0 || scmd.SD.SaveDate == DateTime.MinValue )
					{
						int num = scmd.SD.SaveNo;
						Save( num );
						m_isEnd = true;
					}
					else
					{
						m_tConfirm = null;
					}
				}
				else
				{
					m_tConfirm.Move();
				}
			}
			else
			{
				if ( m_tCommandBox == null )
				{
					List<SaveData> list = new List<SaveData>();
					// Slot numbers on page p run from p*16+1 to p*16+16, so page 2 gives 33..48.
					// Missing or unreadable files become blank SaveData, so the box always gets 16
					// entries.
					for ( int ii=1; ii<=16;ii++){
						int num = m_dwPage * 16 + ii;
						SaveData sdl = LoadSaveData( num );
						if ( sdl != null ){
							sdl.SaveNo = (num);
							list.Add( sdl );
						}else{
							sdl = new SaveData();
							sdl.SaveNo = num;
							list.Add( sdl );
						}
					}
					
					List<CommandItem> vtList = new List<CommandItem>();
					foreach( SaveData sav in list ){
						vtList.Add( (CommandItem)new SaveCommandItem( sav ));
					}

					m_tCommandBox = new SaveCommandBox( vtList, m_isSave );
					int num1 = (Global.setting3.DwLastSaveNo-1) % 16;
					if ( Global.setting3.DwLastSaveNo == 0 ){
						num1 = 0;
					}
					// The slot index within the page is split into two columns: index 5 gives
					// column 1, row 2.
					m_tCommandBox.SetSelectedCnt(num1%2, num1/2);
				}
				

				// The first Button1 press opens the cancel confirmation and returns. Later calls,
				// with m_isCancel set, only drive that dialog until it ends.
				if ( !m_isCancel && InputKey.IsButton1Down &&  m_tConfirm == null ){
					m_tConfirm = new Confirm( "キャンセルしてもよろしいですか？" );
					NGUI2D.UpdateDrawOff();
					
					m_isCancel = true;
					return;
				}
				
				if ( m_isCancel && m_tConfirm != null ){
					
					if ( m_tConfirm.IsEnd )
					{
						if ( m_tConfirm.IsNo == 0 ){
							m_isEnd = true;
						}
						
						m_tConfirm = null;
					}
					else
					{
						m_tConfirm.Move();
					}
				}else{
					string cmd = m_tCommandBox.Move();
					int savenum;
					// If cmd isn't numeric, TryParse leaves savenum at 0.
					int.TryParse( cmd, out savenum );
					
					if ( !string.IsNullOrEmpty( cmd ) )
					{
						NGUI2D.UpdateDrawOff();
						if ( m_isSave ){
							m_tConfirm = new Confirm("上書きします。\nよろしいですか？");
							m_tConfirm.SetKey("セーブ確認");
						}
						else
						{
							Load ( savenum );
							// The screen ends only when the loaded file's GameTitle matches the
							// running game; otherwise the list stays open.
							if ( m_tLoadData != null && m_tLoadData.GlobalData != null && m_tLoadData.GlobalData.setting1.GameTitle == GameStartScript.GD.setting1.GameTitle ) { 
								GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
								m_isEnd = true;
							}
						}
					}
					
					// Resetting this flag lets a later Button1 press open the cancel dialog again.
					m_isCancel = false;
				}
			}	
		}
		public void Draw(){
			
			if ( m_isChuudan && Global.G_dwDebug == 0 && GameStartScript.GD.setting1.Nanido >= 0 ){
				if ( m_tConfirm != null )
				{
					m_tConfirm.Draw();
				}
			}
			else if ( m_tConfirm != null )
			{
				// In load mode, the cancel confirmation is not drawn.
				if ( m_isCancel && !m_isSave )
				{
					
				}else{
					m_tConfirm.Draw(false);
				}
			}
			else if ( m_tCommandBox != null )
			{				
				m_tCommandBox.Draw();
			}
		}
		
		protected SaveData LoadSaveData( int num ){
			SaveData tCD = null;
			string filePath = SavePath( num );
			if ( File.Exists( filePath ) ) {
				try {
					using ( FileStream fs = new FileStream( filePath, FileMode.Open, FileAccess.Read ) ) {
						BinaryFormatter bf = new BinaryFormatter();
						bf.Binder = new SaveBinder();
						// Any exception leaves tCD null, so a broken file is treated the same as a
						// missing one.
						tCD = ( SaveData )bf.Deserialize(fs);
					}
				} catch ( Exception e ) {
					// 壊れたファイルや、セーブデータ以外の型が書かれたファイルは空きとして扱う
					Debug.Log( e.Message + "(" + filePath + ")" );
				}
			}
			return tCD;
		}

		public void Load( int num ){
			m_tLoadData = LoadSaveData( num );
		}
		public SaveData LoadDataContent{ get{ return m_tLoadData; } }		
				
		public void Save( int num ){
			SaveData sd = new SaveData();
			sd.SaveNo = num;
			sd.SaveDate = DateTime.Now;
			sd.GlobalData = GameStartScript.GD;
			sd.CursorPosition = CursorScript.CursorMas;
			sd.CameraPositionX = GameStartScript.GCameraScript.transform.position.x;
			sd.CameraPositionY = GameStartScript.GCameraScript.transform.position.y;
			sd.CameraPositionZ = GameStartScript.GCameraScript.transform.position.z;
			sd.BaseCameraY = CameraScript.BaseCameraY;
			// The status is set to E_SAVE only around the write and is set back to E_STAGE after
			// it.
			if ( m_isJunbi ){ 
				sd.GlobalData.EStatus = E_Status.E_SAVE;
			}			
			sd.StageDataContent = GameStartScript.GStageScript.GetStageData();
			
			Save( sd, num );
			
			if ( m_isJunbi ){
				sd.GlobalData.EStatus = E_Status.E_STAGE;	
			}			
			
			
			// The constructor and the list use this value to reopen on this slot's page and cursor
			// position.
			Global.setting3.DwLastSaveNo = num;			
			Setting3Save.Save();
		}
		
		protected static string SavePath( int dwSaveNum ){
			return CommonFunctions.GetGameDataPath( "savedata" ) + "/" + dwSaveNum.ToString() + ".dat";
		}

	
		protected void Save( System.Object targetObj, int dwSaveNum ) {
			string hoge = SavePath( dwSaveNum );
			if(!Directory.Exists(Path.GetDirectoryName(hoge))) {
				Directory.CreateDirectory(Path.GetDirectoryName(hoge));
			}
			// FileMode.Create replaces any existing file for the slot.
			using ( FileStream fs = new FileStream( hoge, FileMode.Create, FileAccess.Write ) ) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize( fs, targetObj );
			}
		}
	}
}
