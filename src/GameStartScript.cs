/*
 * Top-level game driver. Awake loads the environment settings, creates the Global data and
 * initialises input, drawing and effects. Each Update then advances the frame counters, input and
 * fading, and dispatches on GD.EStatus to the current screen object. Each screen object is created
 * when its state is entered and cleared when the state is left, and OnGUI draws the same objects.
 * Loading a save passes through E_STAGELOAD: the scene loads first, and the saved data is restored
 * once the stage script exists. ResetGame clears static state and reloads the boot scene.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// ゲーム全体の進行役。起動シーンのオブジェクトに付き、DontDestroyOnLoadで最後まで生きる。
/// GD.EStatus（ロゴ、タイトル、難易度、ロード、再開、オプション、ステージ、セーブ）を回す。
/// </summary>
public class GameStartScript : MonoBehaviour
{
	/// <summary>
	/// RestoreLoadData replaces this with the loaded data, so other code should not hold on to an
	/// old reference.
	/// </summary>
	public static Global GD;
	public static StageScript GStageScript;
	/// <summary>
	/// This is looked up again from the main camera on every scene change.
	/// </summary>
	public static CameraScript GCameraScript;
	public static GameStartScript StaticGameScript;

	// インスペクタで渡すスキン
	public GUISkin CustomGuiSKin;

	/// <summary>
	/// The fade state is static and shared. MoveFadeInOut advances it once per Update.
	/// </summary>
	static FadeInOut m_eFadeInOut = FadeInOut.E_NOTHING;
	static int m_dwDark;
	static int m_dwDark2;
	// フェードにかけるフレーム数（255/この値ずつ変わる）
	const int FADE_TIME = 15;
	// ヒントの表示フレーム数
	const float HINT_LIFETIME = 180f;
	// 弾エフェクトのカメラ番号は1～9
	const int PARTICLE_CAMERA_NUM = 10;

	/// <summary>
	/// Incremented once per Update. GenericUpDownCnt is recomputed from it every frame.
	/// </summary>
	static int m_dwMainCnt;
	static int m_dwGenericUpDownCnt;

	// 名前で引くオブジェクト（非アクティブも含む）
	static Dictionary<string, GameObject> m_vtGameObjects = new Dictionary<string, GameObject>();

	static HintMessage m_tHintMessage;

	Title m_tTitle;
	Nanido m_tNanido;
	Option m_tOption;
	SaveLoad m_tSaveLoad;
	SaveData m_tLoadData;
	// 章を読み直す前の店の品揃え。読み直しで足される分の代わりに戻す
	ShopData m_tLoadShop;

	string m_sBootLevelName;
	string m_sLevelName;

	public static FadeInOut FadeInOutState
	{
		get { return m_eFadeInOut; }
		set { m_eFadeInOut = value; }
	}

	public static int MainCnt
	{
		get { return m_dwMainCnt; }
	}

	public static int GenericUpDownCnt
	{
		get { return m_dwGenericUpDownCnt; }
	}

	public static void MoveFadeInOut()
	{
		MoveFadeInOut(ref m_eFadeInOut);
	}

	public static void MoveFadeInOut(ref FadeInOut eFadeInOut)
	{
		CommonFunctions.UpdateFadeInOut(ref eFadeInOut, ref m_dwDark, ref m_dwDark2, FADE_TIME);
	}

	/// <summary>
	/// 名前で登録済みのオブジェクトを返す。無ければシーンから探して登録する。
	/// </summary>
	public static GameObject GetGameObject(string sName)
	{
		GameObject go;
		// A cached object that has since been destroyed compares equal to null in Unity, so it
		// falls through to a fresh search.
		if (m_vtGameObjects.TryGetValue(sName, out go) && go != null)
		{
			return go;
		}
		go = GameObject.Find(sName);
		// GameObject.Find only sees active objects, so inactive ones must already be registered by
		// AddGameObjects. Misses are not cached and will be searched for again.
		if (go != null)
		{
			m_vtGameObjects[sName] = go;
		}
		return go;
	}

	public static GameObject Instantiate2(Object original)
	{
		return (GameObject)Object.Instantiate(original);
	}

	public static GameObject Instantiate2(Object original, Vector3 pos, Quaternion rot)
	{
		return (GameObject)Object.Instantiate(original, pos, rot);
	}

	public static void SetActiveObject(Transform t, bool isActive)
	{
		t.gameObject.SetActiveRecursively(isActive);
	}

	public static void SetDontDestory(Object o)
	{
		Object.DontDestroyOnLoad(o);
	}

	public static void SetHintMessage(string sMessage)
	{
		// Only one hint is held at a time. Update destroys it once its Move reports it has
		// finished.
		m_tHintMessage = new HintMessage(sMessage, HINT_LIFETIME);
	}

	public static Texture2D GetTexture2D(string sPath)
	{
		return Resources.Load(sPath) as Texture2D;
	}

	/// <summary>
	/// 自分の下にあるオブジェクトを名前で登録する（先に見つかったものが優先）
	/// </summary>
	static void AddGameObjects(Transform t)
	{
		// The walk is depth-first. When names repeat, the first one visited stays: a parent before
		// its children, and earlier siblings before later ones.
		if (!m_vtGameObjects.ContainsKey(t.gameObject.name))
		{
			m_vtGameObjects.Add(t.gameObject.name, t.gameObject);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			AddGameObjects(t.GetChild(i));
		}
	}

	void Awake()
	{
		StaticGameScript = this;
		DontDestroyOnLoad(gameObject);
		// The dictionary is rebuilt so that only this instance's children are registered.
		m_vtGameObjects = new Dictionary<string, GameObject>();
		AddGameObjects(transform);
		// ResetGame reloads this scene.
		m_sBootLevelName = Application.loadedLevelName;
		m_sLevelName = m_sBootLevelName;

		// 保存した環境設定は音量やフレームレートより先に読む
		Setting3Save.Load();
		GD = new Global();
		GD.Init();
		InputKey.InitKey();
		NGUI2D.Initialize();
		SkinClass.Init(CustomGuiSKin);
		EffectData.Init();
		Chikei.Initialize();
		// The children are already registered, so this camera is found by name even when it is
		// inactive.
		EffectPrefab.InitializeParticleCamera(GetGameObject("ParticleCamera"), PARTICLE_CAMERA_NUM);
		// 複製したカメラもシーンをまたいで使う
		EffectPrefab.ParticleCameraList.ForEach(p => SetDontDestory(p.gameObject));
	}

	void Update()
	{
		m_dwMainCnt++;
		m_dwGenericUpDownCnt = CommonFunctions.GetLoopNum(m_dwMainCnt, 20);
		InputKey.Update();
		MoveFadeInOut();

		// シーンが変わったらステージのカメラを探す
		if (m_sLevelName != Application.loadedLevelName)
		{
			m_sLevelName = Application.loadedLevelName;
			GCameraScript = null;
			if (Camera.main != null)
			{
				GCameraScript = Camera.main.GetComponent<CameraScript>();
			}
			// A shop list kept back by RestoreLoadData is applied only after the reloaded scene is
			// up, replacing whatever the reload put in.
			if (m_tLoadShop != null)
			{
				GD.ShopSellData = m_tLoadShop;
				m_tLoadShop = null;
			}
		}

		switch (GD.EStatus)
		{
			case E_Status.E_LOGO:
				// E_LOGO goes straight to the title.
				ToTitle();
				break;
			case E_Status.E_TITLE:
				m_tTitle.Move();
				if (m_tTitle.IsEnd)
				{
					int dwTitleCnt = m_tTitle.TitleCnt;
					m_tTitle = null;
					// Title menu index: 0 resume, 1 load, 2 new game through the difficulty
					// screen, 3 options.
					switch (dwTitleCnt)
					{
						case 0:
							GD.EStatus = E_Status.E_SAIKAI;
							m_tSaveLoad = new SaveLoad(false, true, false);
							break;
						case 1:
							GD.EStatus = E_Status.E_LOAD;
							m_tSaveLoad = new SaveLoad(false, false, false);
							break;
						case 2:
							GD.EStatus = E_Status.E_NANIDO;
							m_tNanido = new Nanido();
							break;
						case 3:
							GD.EStatus = E_Status.E_OPTION;
							m_tOption = new Option();
							break;
					}
				}
				break;
			case E_Status.E_SAIKAI:
				// 中断データはコンストラクタで読み込み済み
				if (m_tSaveLoad.LoadDataContent != null)
				{
					StartLoad(m_tSaveLoad.LoadDataContent);
				}
				else
				{
					// With no resume data, the game returns to the title.
					ToTitle();
				}
				m_tSaveLoad = null;
				break;
			case E_Status.E_LOAD:
				if (!m_tSaveLoad.IsEnd)
				{
					m_tSaveLoad.Move();
					// キャンセルはステージのセーブ画面と同じく、Moveの直後に見る
					if (m_tSaveLoad.IsCancel)
					{
						m_tSaveLoad = null;
						NGUI2D.UpdateDrawOff();
						ToTitle();
					}
				}
				else if (FadeInOutState == FadeInOut.E_FADE_IN)
				{
					// After a save is chosen, the load starts only once the fade state has reached
					// E_FADE_IN.
					StartLoad(m_tSaveLoad.LoadDataContent);
					m_tSaveLoad = null;
				}
				break;
			case E_Status.E_NANIDO:
				// Cancel is checked before Move, so it takes effect on the frame after Nanido sets
				// it.
				if (m_tNanido.IsCancel)
				{
					m_tNanido = null;
					ToTitle();
				}
				else if (!m_tNanido.IsEnd)
				{
					m_tNanido.Move();
				}
				else if (FadeInOutState == FadeInOut.E_FADE_IN)
				{
					m_tNanido = null;
					StartNewGame();
				}
				break;
			case E_Status.E_OPTION:
				if (m_tOption.IsEnd)
				{
					m_tOption = null;
					ToTitle();
				}
				else
				{
					m_tOption.Move();
				}
				break;
			case E_Status.E_STAGELOAD:
				// シーンが読み込まれ、StageScriptのAwakeが済んでから復元する
				if (m_tLoadData != null && Application.loadedLevelName == m_tLoadData.StageDataContent.m_sSceneName && GStageScript != null)
				{
					// RestoreLoadData clears m_tLoadData, so this runs only once per load.
					RestoreLoadData();
				}
				break;
			case E_Status.E_SAVE:
				SaveMove();
				break;
		}

		// Move returns true when the hint has finished.
		if (m_tHintMessage != null && m_tHintMessage.Move())
		{
			m_tHintMessage.Destory();
			m_tHintMessage = null;
		}

		GD.AudioSound.UpdateLoopCheck();
	}

	void OnGUI()
	{
		// ステージ中はStageScript.OnGUIが消す
		if (GStageScript == null)
		{
			NGUI2D.UpdateDrawOffForFrame();
		}
		GUI.skin = CustomGuiSKin;
		switch (GD.EStatus)
		{
			case E_Status.E_TITLE:
				if (m_tTitle != null)
				{
					m_tTitle.GuiDraw();
				}
				break;
			case E_Status.E_NANIDO:
				if (m_tNanido != null)
				{
					m_tNanido.Draw();
				}
				break;
			case E_Status.E_OPTION:
				if (m_tOption != null)
				{
					m_tOption.Draw();
				}
				break;
			case E_Status.E_LOAD:
				if (m_tSaveLoad != null)
				{
					m_tSaveLoad.Draw();
				}
				break;
		}
	}

	void ToTitle()
	{
		// リセット直前のフレームでステージが描いた表示を残さない
		NGUI2D.UpdateDrawOff();
		GD.EStatus = E_Status.E_TITLE;
		m_tTitle = new Title();
	}

	/// <summary>
	/// 最初から：一章をE_STAGEで読み込む（タイトルとバージョンはSetting1の生成時に入る）
	/// </summary>
	void StartNewGame()
	{
		GD.EStatus = E_Status.E_STAGE;
		// Title 0 starts at Stage1. Any other title starts at T_Chirno_Stage1.
		if (Global.G_dwGameTitle == 0)
		{
			Application.LoadLevel("Stage1");
		}
		else
		{
			Application.LoadLevel("T_Chirno_Stage1");
		}
	}

	/// <summary>
	/// セーブデータのシーンを読み込む。GDの差し替えはStageScript.SetStageDataの後。
	/// </summary>
	void StartLoad(SaveData sd)
	{
		// The save is kept until the scene has loaded, and the E_STAGELOAD case in Update picks it
		// up.
		m_tLoadData = sd;
		GD.EStatus = E_Status.E_STAGELOAD;
		Application.LoadLevel(sd.StageDataContent.m_sSceneName);
	}

	void RestoreLoadData()
	{
		SaveData sd = m_tLoadData;
		m_tLoadData = null;
		// The stage gets its data while GD is still the old object. From the next lines on, GD is
		// the loaded one.
		GStageScript.SetStageData(sd.StageDataContent);
		// 音はそのまま引き継ぐ
		Audio audio = GD.AudioSound;
		// Only the audio object survives from the old GD.
		GD = sd.GlobalData;
		GD.AudioSound = audio;
		GD.LoadDetailData(GD.PersonDataList);
		GCameraScript.transform.position = new Vector3(sd.CameraPositionX, sd.CameraPositionY, sd.CameraPositionZ);
		GCameraScript.SetCameraTarget(CommonFunctions.GetMas(GCameraScript.GetCenterPoint()));
		CursorScript.SetTargetCursorMas(sd.CursorPosition, true);
		GD.ShienList.Init(true);
		// 章の始まりと出撃準備のセーブ（E_SAVE）は、前の章のクリアと同じく章を読み直す。セーブ画面は飛ばす
		if (E_Status.E_SAVE == GD.EStatus)
		{
			Global.SaveSkip = true;
			Application.LoadLevel(sd.StageDataContent.m_sSceneName);
			// 同じシーンでもカメラを探し直す。セーブした品揃えは章の追加分を含むので、読み直しが足す分は捨てる
			m_sLevelName = null;
			m_tLoadShop = GD.ShopSellData;
			GD.ShopSellData = new ShopData();
		}
		// E_STAGE is set in both cases. With E_SAVE, the scene reload requested above still
		// happens afterwards.
		GD.EStatus = E_Status.E_STAGE;
	}

	/// <summary>
	/// 章の始まりとクリアデータのセーブ画面。閉じたらステージへ戻す。
	/// </summary>
	void SaveMove()
	{
		// The save screen opens only when no fade-out is running.
		if (m_tSaveLoad == null)
		{
			if (FadeInOutState != FadeInOut.E_FADE_OUT)
			{
				m_tSaveLoad = new SaveLoad(true, false, false);
			}
		}
		else if (m_tSaveLoad.IsCancel || m_tSaveLoad.IsEnd)
		{
			// Closing runs a fade. First the fade-out starts, and once the state reaches E_FADE_IN
			// the screen is dropped and play returns to the stage.
			if (FadeInOutState == FadeInOut.E_NOTHING)
			{
				FadeInOutState = FadeInOut.E_FADE_OUT;
			}
			else if (FadeInOutState == FadeInOut.E_FADE_IN)
			{
				m_tSaveLoad = null;
				NGUI2D.UpdateDrawOff();
				GD.EStatus = E_Status.E_STAGE;
				// Only the chapter whose subtitle is the clear-data one sets the clear state after
				// saving.
				if (GStageScript.GetStageData().m_sSubTitle == "クリアデータ")
				{
					GStageScript.SetClearState();
				}
			}
		}
		else
		{
			m_tSaveLoad.Move();
			// ステージのOnGUIが一時表示を消すので、ここで描く
			m_tSaveLoad.Draw();
		}
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	public void ResetGame()
	{
		// Statics in other classes are reset first. Then GD is reinitialised in place rather than
		// recreated, the screen objects are dropped, and the boot scene is reloaded.
		CPU.ResetForReset();
		Attack.ResetForReset();
		StageScript.ResetCursorForReset();
		GD.Init2();
		GD.ResetForData();
		m_tTitle = null;
		m_tNanido = null;
		m_tOption = null;
		m_tSaveLoad = null;
		m_tLoadData = null;
		NGUI2D.UpdateDrawOff();
		Application.LoadLevel(m_sBootLevelName);
	}
}
