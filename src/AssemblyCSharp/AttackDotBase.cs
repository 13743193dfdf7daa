/*
 * Animates battle characters' dot sprites in three poses. Each AttackDotBase subclass supplies a
 * pose-specific sprite-name suffix, and the base turns a per-tick counter into a frame index and
 * draws the matching NGUI sprite. AttackDotAction holds one instance per pose, built by
 * AttackDotInit. Each tick the caller calls Move and then Draw, and both branch on m_isAttack. An
 * attacker shows idle for m_dwStartTaiki ticks, then the attack pose until it ends, then counts
 * m_dwEndCnt up to the threshold IsEnd checks, while a knockback offset shared by Move, Draw and
 * BackKnockBack shifts the drawn x.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Holds the frame counter and draw logic for one dot pose, and leaves the sprite-name suffix
	/// to each subclass.
	/// </summary>
	public abstract class AttackDotBase : Effect2DItemEx
	{
		protected abstract string AttackDotName (string sName);
		/// <summary>
		/// AttackDotName and GetMaxCnt are virtual calls made before any subclass constructor body
		/// runs, so overrides may use only their argument, as the three shown ones do.
		/// </summary>
		public AttackDotBase (string sName) : base(sName, null)
		{
			m_sName = this.AttackDotName (sName);
			m_tAtlas = this.AttackDotAtlas (sName);
			m_dwMaxCnt = GetMaxCnt (sName);
		}
		protected override GameObject Draw (string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, int currectCnt)
		{
			// Each frame is its own sprite named with a three-digit index, so frame 7 becomes
			// m_sName + "_007". Names containing "_回避" are one sprite and get no suffix.
			string spName = m_sName;
			if (!m_sName.Contains ("_回避")) {
				spName += "_" + currectCnt.ToString ("000");
			}
			Rect drawRect = new Rect (dispRect);

			UISprite sp = (UISprite)NGUI2D.GetObjectUIWidget (sKey);
			if (sp == null) {
				UIAtlas atlas = m_tAtlas;
				sp = NGUI2D.AddSprite (sKey, atlas, m_sName, 1);
			}
			// The atlas, sprite name and scale are reassigned only when the sprite's name differs
			// from the wanted frame name or its object is inactive.
			if (sp.name != spName || !sp.gameObject.activeSelf) {
				sp.atlas = (m_tAtlas);
				sp.spriteName = (spName);

				// The scale is twice the sprite's outer size, so a 64x80 frame gets scale (128,
				// 160, 0). It is written only when it differs.
				if (sp.transform.localScale.y != sp.sprite.outer.height * 2
				    || sp.transform.localScale.x != sp.sprite.outer.width * 2) {
					sp.transform.localScale = new Vector3 (
						sp.sprite.outer.width * 2, 
						sp.sprite.outer.height * 2, 0);
				}
			}
			// The draw size comes from the sprite scale and ignores dispRect's size, which is why
			// callers pass a 1x1 rect. The following step lowers y by height minus 150, so a
			// 160-high sprite moves 10 up in y.
			drawRect.width = sp.transform.localScale.x;
			drawRect.height = sp.transform.localScale.y;

			//下方向に詰める
			drawRect.y -= (sp.transform.localScale.y - 150f);

			// DrawUITex takes a list of atlases, so the single atlas is wrapped.
			List<UIAtlas> tempList = new List<UIAtlas> ();
			tempList.Add (m_tAtlas);

			return NGUI2D.DrawUITex (sKey, drawRect, spName, 
				true, 
				false, 
				alpha, layer, 
				tempList, 
				rotation
			);

		}

		/// <summary>
		/// どの間でコマを一コマにするか
		/// </summary>
		/// <value>The speed.</value>
		public virtual int ComaSpeed{
			// The number of ticks each frame stays on screen.
			get{ 
				return 5;
			}
		}

		protected virtual int ComaCnt ()
		{
			// Integer division, so with speed 5 a counter of 12 gives frame 2.
			return m_dwCnt / ComaSpeed;
		}
		protected virtual void SetOriginalCntFromComaCnt (int dwDispCnt)
		{
			// Inverse of ComaCnt: it puts the counter at the first tick of a frame, so frame 3
			// gives 15.
			m_dwCnt = dwDispCnt * ComaSpeed;
		}

		/// <summary>
		/// 所定のアニメーションを行います
		/// 減衰などもしたければ上書きすれば良い
		/// ただし、コマ数は必ず、
		/// m_dwDispCntにセットしてください！
		/// </summary>
		public override void Move (string sKey)
		{
			//ループが最後まできたら先頭に戻る
			if (!m_isReverseGo) {
				// On reaching m_dwLoopEnd, the counter jumps back to the first tick of
				// m_dwLoopStart before the frame is read.
				if (m_isLoop && ComaCnt () >= m_dwLoopEnd) {
					SetOriginalCntFromComaCnt (m_dwLoopStart);
				}
				m_dwDispCnt = ComaCnt ();
			} else {
				//逆転している場合は逆の処理
				if (m_isLoop && ComaCnt () >= MaxCnt - m_dwLoopStart) {
					// Reverse play mirrors the loop bounds around MaxCnt, because the shown frame
					// is MaxCnt minus ComaCnt.
					SetOriginalCntFromComaCnt (MaxCnt - m_dwLoopEnd);
				}
				m_dwDispCnt = MaxCnt - ComaCnt ();
			}

			// The counter advances after this tick's frame is chosen, so the end flag is raised
			// once the next frame index would reach MaxCnt.
			m_dwCnt++;
			if (ComaCnt () >= MaxCnt) {
				m_isEnd = true;
			}
		}

		/// <summary>
		/// 通常の描画（エフェクトタイプでなんとかしてもらう）
		/// </summary>
		/// <param name="sKey">S key.</param>
		protected override GameObject DrawNormal (string sKey, Rect dispRect, float alpha, int layer,
		                                          Vector3 rotation, EffectMoveType effectType)
		{

			// Draws the frame Move stored, and effectType is not used here.
			return Draw (sKey, dispRect, alpha, layer, rotation, m_dwDispCnt);
		}


		/// <summary>
		/// 最大コマ数を取得 素晴らしく暫定
		/// </summary>
		/// <returns>The max cnt.</returns>
		/// <param name="sName">S name.</param>
		protected override int GetMaxCnt (string sName)
		{
			// The frame count is looked up by the suffixed sprite name, not the short name.
			string sSpriteName = AttackDotName (sName);
			int dwCnt = base.GetMaxCnt (sSpriteName);

			return dwCnt;		
		}

		//アトラスの取得
		protected virtual UIAtlas AttackDotAtlas (string sName)
		{
			// If the pose's first frame "_000" is not in any dot atlas, the atlas for "妖精赤" is
			// used instead.
			if (!NGUI2D.IsExist (AttackDotName (sName) + "_000", NGUI2D.DotAtlasList)) {
				sName = "妖精赤";
			}
			return NGUI2D.GetTargetAtlas (AttackDotName (sName) + "_000", NGUI2D.DotAtlasList);
		}

		/// <summary>
		/// ドットが終わる回数を取得
		/// </summary>
		/// <returns>The dots end number.</returns>
		public virtual int GetEndNum ()
		{
			// Gives the total ticks for one full play, for example 8 frames × 5 = 40. A frame
			// count of 0 gives 20.
			int num = m_dwMaxCnt * ComaSpeed;
			if (num == 0) {
				num = 20;
			}
			return num;
		}
	}

	public class AttackDotTaiki : AttackDotBase
	{
		public AttackDotTaiki (string sName) : base(sName)
		{
			// MaxCnt has already been set by the base constructor, so the loop range can use it.
			SetLoop ();
		}

		protected void SetLoop ()
		{
			// Only the default case exists, so every name loops over all frames from 0 to MaxCnt.
			switch (m_sName) {
			default:
				m_dwLoopStart = 0;
				m_dwLoopEnd = MaxCnt;
				break;
			}
		}

		protected override string AttackDotName (string sName)
		{
			return sName + "_待機";
		}
	}

	public class AttackDotAttack : AttackDotBase
	{
		public AttackDotAttack (string sName) : base(sName)
		{
		}

		protected override string AttackDotName (string sName)
		{
			return sName + "_攻撃";
		}
	}

	public class AttackDotKaihi : AttackDotBase
	{
		public AttackDotKaihi (string sName) : base(sName)
		{
		}

		protected override string AttackDotName (string sName)
		{
			return sName + "_回避";
		}

		//アトラスの取得
		protected override UIAtlas AttackDotAtlas (string sName)
		{
			// This pose is a single unsuffixed sprite, so the lookup drops "_000".
			if (!NGUI2D.IsExist (AttackDotName (sName), NGUI2D.DotAtlasList)) {
				sName = "妖精赤";
			}
			return NGUI2D.GetTargetAtlas (AttackDotName (sName), NGUI2D.DotAtlasList);
		}
	}

	/// <summary>
	/// Sequences the idle, attack and dodge dots for one character and adds the knockback offset to
	/// the drawn x.
	/// </summary>
	public class AttackDotAction
	{
		string m_sShortName;
		AttackDotAttack m_tDotAttack;
		AttackDotTaiki m_tDotTaiki;
		AttackDotKaihi m_tDotKaihi;
		bool m_isAttack;
		//どの時点で振り向くか（攻撃の動作）
		int m_dwStartCnt;
		//終わるか
		int m_dwStartTaiki = 60;

		/// <summary>
		/// Counts ticks of idle after the attack; IsEnd compares it with m_dwEndTaiki.
		/// </summary>
		int m_dwEndCnt;
		int m_dwEndTaiki = 60;
		string m_sKey;
		PersonScript m_pPerson;

		/// <summary>
		/// The offset currently added to the drawn x.
		/// </summary>
		float m_dwKnockOffsetX;
		/// <summary>
		/// The offset KnockBack aims for, which Move eases toward.
		/// </summary>
		float m_dwKnockOffsetNum;
		/// <summary>
		/// The per-tick return rate toward zero, set by KnockBack.
		/// </summary>
		float m_dwKnockBackdwSpeed;

		protected float Alpha
		{
			get{ 
				if (m_pPerson == null) {
					return 1;
				}
				// Fades with DeadCnt, so 30 gives alpha 0.5. Without a person the dot is fully
				// opaque.
				return m_pPerson.PersonData.DeadCnt / 60f;
			}
		}

		public int GetTaikiMotionCnt ()
		{
			// Used when no idle dot exists, for example after AttackDotFinalize.
			if(m_tDotTaiki!=null)return m_tDotTaiki.GetEndNum ();
			return 100;
		}

		public int GetAttackMotionCnt ()
		{
			if(m_tDotAttack!=null)return m_tDotAttack.GetEndNum ();
			return 60;
		}

		protected void DrawDotTaiki(float x,float y,Vector3 rotation , int layer)
		{
			// The rect size is replaced by the sprite scale inside Draw; only x and y matter.
			m_tDotTaiki.Draw (m_sKey, new Rect (x, y, 1.0f, 1.0f), Alpha, layer,rotation,EffectMoveType.E_ONCESAISEI_LOOP);
		}

		//ループのみ
		protected void MoveDotTaiki ()
		{
			m_tDotTaiki.Move (m_sKey);
		}


		protected void DrawDotKaihi(float x,float y,Vector3 rotation , int layer)
		{
			m_tDotKaihi.Draw (m_sKey, new Rect (x, y, 1.0f, 1.0f), Alpha, layer,rotation,EffectMoveType.E_ONCESAISEI);
		}

		protected void MoveDotKaihi (bool isLeft,bool isKaihi)
		{
			m_tDotKaihi.Move (m_sKey);
		}


		protected void DrawDotAttack(float x,float y,Vector3 rotation , int layer)
		{
			m_tDotAttack.Draw (m_sKey, new Rect (x, y, 1.0f, 1.0f), Alpha, layer,rotation,EffectMoveType.E_ONCESAISEI);
		}

		/// <summary>
		/// 攻撃用ドットを動かす
		/// </summary>
		protected void MoveDotAttack ()
		{
			m_tDotAttack.Move (m_sKey);
		}

		protected void AttackMove (bool isStop)
		{
			// The attacker flow has three phases: idle lead-in, the attack until its IsEnd, then
			// idle while m_dwEndCnt grows. isStop only freezes the lead-in counter, while idle
			// still animates and knockback still recovers.
			if (m_dwStartCnt < m_dwStartTaiki) {
				MoveDotTaiki ();
				if (!isStop) {
					m_dwStartCnt++;
				}
				BackKnockBack ();
			} else if (!m_tDotAttack.IsEnd) {
				MoveDotAttack ();
			} else {
				MoveDotTaiki ();
				m_dwEndCnt++;
			}
		}

		protected void AttackDraw (float x, float y, Vector3 rotation, int layer)
		{
			// Mirrors AttackMove's first test, so in the closing idle phase the attack dot is
			// still drawn.
			if (m_dwStartCnt < m_dwStartTaiki) {
				DrawDotTaiki (x, y,rotation, layer);
			} else {
				DrawDotAttack (x, y,rotation,layer);
			}
		}

		protected void DefMove (bool isLeft, bool isKaihi)
		{
			// A defender not dodging animates idle and advances m_dwStartCnt every tick. Knockback
			// recovers only until that counter reaches the idle length.
			if (!isKaihi) {
				MoveDotTaiki ();

				//回避して戻っていないなら
				if (m_dwStartCnt < m_dwStartTaiki) {
					BackKnockBack ();
				}

				m_dwStartCnt++;
			} else {
				MoveDotKaihi (isLeft, isKaihi);
			}
		}

		protected void DefDraw (float x, float y, Vector3 rotation, bool isKaihi, int layer)
		{
			if (!isKaihi) {
				DrawDotTaiki (x, y,rotation, layer);
			} else {
				DrawDotKaihi (x, y,rotation, layer);
			}
		}

		public void Move (bool isLeft,bool isKaihi,bool isStop)
		{

			// Eases the offset one fifth of the remaining gap per tick, so a target of -30 from 0
			// gives -6, then -10.8.
			if (m_dwKnockOffsetNum != 0) {
				float dwGensai = m_dwKnockOffsetNum - m_dwKnockOffsetX;
				dwGensai = dwGensai / 5;
				m_dwKnockOffsetX += dwGensai;
			}

			if (m_isAttack) {
				AttackMove (isStop);
			} else {
				DefMove (isLeft, isKaihi);
			}

		}

		public void Draw (float x, float y,Vector3 rotation, bool isKaihi, int layer)
		{
			if (m_isAttack) {
				AttackDraw (x+(m_dwKnockOffsetX), y,rotation, layer);
			} else {
				DefDraw (x+(m_dwKnockOffsetX), y,rotation, isKaihi, layer);
			}
		}


		protected void BackKnockBack ()
		{
			// Clearing the target stops Move's easing. The bounds passed run from the offset to
			// zero, keeping the value on its side of zero as the speed moves it back.
			if (m_dwKnockOffsetX != 0) {

				m_dwKnockOffsetNum = 0;
				if (m_dwKnockOffsetX < 0) {
					CommonFunctions.NumUpF (ref m_dwKnockOffsetX, 
						m_dwKnockBackdwSpeed, 
						m_dwKnockOffsetX, 
						0);
				} else {
					CommonFunctions.NumUpF (ref m_dwKnockOffsetX, 
						m_dwKnockBackdwSpeed, 
						0, 
						m_dwKnockOffsetX);
				}

			}
		}

		public void KnockBack (float backMove, bool isLeft)
		{
			// backMove 0.5 gives -15, and the bounds keep it within ±30. When isLeft is false the
			// sign flips to 15.
			float x=backMove * -30;
			CommonFunctions.NumUpF(ref x, 
			                           0, 
			                           -30,
			                           30);


			if (isLeft == false) {
				x*=-1;
			}
			m_dwKnockOffsetNum += x;

			// The speed has the target's opposite sign, so a lone push of -15 sets speed 0.333 and
			// returns over about 45 ticks. Repeated pushes add to the target.
			m_dwKnockBackdwSpeed = -m_dwKnockOffsetNum / 45.0f;


		}



		/// <summary>
		/// ドット初期化
		/// </summary>
		public void AttackDotInit (string sKey, PersonScript person, string sShortName, bool isAttack)
		{
			// The idle dot is reused across inits, while attack and dodge dots are rebuilt each
			// time. Defenders start m_dwEndCnt at the idle length, so IsEnd is already true for
			// them.
			m_pPerson = person;
			m_sShortName = sShortName;
			m_sKey = sKey;
			if (m_tDotTaiki == null) {
				m_tDotTaiki = new AttackDotTaiki (m_sShortName);
			}
			m_tDotAttack = new AttackDotAttack (m_sShortName);
			m_tDotKaihi = new AttackDotKaihi (m_sShortName);
			m_isAttack = isAttack;
			m_dwEndCnt = m_tDotTaiki.GetEndNum ();

			m_dwStartCnt = 0;
			if (m_isAttack) {
				m_dwEndCnt = 0;
			}
			m_dwStartTaiki = m_tDotTaiki.GetEndNum ();
			m_dwEndTaiki = m_tDotTaiki.GetEndNum ();
		}

		public void AttackDotFinalize ()
		{
			// After this, the next AttackDotInit builds a new idle dot, and the Get*MotionCnt
			// methods return their fixed fallbacks.
			m_tDotAttack = null;
			m_tDotTaiki = null;
			m_tDotKaihi = null;
			m_dwKnockOffsetX = 0;
		}


		public bool IsEnd{
			get{
				// True once the closing idle phase has run a full idle play.
				return m_dwEndCnt >= m_dwEndTaiki;
			}
		}

		public int GetHasshaCnt ()
		{
			// Per-name frame index of the first shot, converted to ticks by ComaSpeed. For example
			// "藍" gives 5 × 5 = 25, and unlisted names give 2.
			int num = 2;
			switch (m_sShortName) {
			case "萃香":
				num = 0;
				break;
				
			case "大妖精":
			case "紫":
			case "天狗緑":
			case "天狗紫":
			case "天狗青":
			case "椛":
				num = 1;
				break;
			case "妖精赤":
			case "妖精緑":
			case "妖精青":
			case "妖怪":
			case "上妖怪":
			case "幽々子":
			case "妖忌":
			case "巫女":
				num = 2;
				break;

			case "藍":
				num = 5;
				break;

			}



			return num*m_tDotAttack.ComaSpeed;
		}

		/// <summary>
		/// コマが二回目発射になるまでのタイミングを拾得
		/// </summary>
		/// <returns>The hassha cnt2.</returns>
		public int GetHasshaCnt2 ()
		{
			// Unlisted names fall back to the first-shot frame from GetHasshaCnt.
			int num = 2;

			switch (m_sShortName) {
			case "妖忌":
			case "大妖精":
				num = 3;
				break;

			case "紫":
			case "巫女":
				num = 4;
				break;
			case "藍":
				num = 5;
				break;
			case "妖精赤":
			case "妖精緑":
			case "妖精青":
			case "妖怪":
			case "上妖怪":
			case "萃香":
				num = 6;
				break;

			case "椛":
				num = 8;
				break;
			case "幽々子":
				num = 9;
				break;
			default:
				num = GetHasshaCnt () / m_tDotAttack.ComaSpeed;
				break;
			}
					
			return num*m_tDotAttack.ComaSpeed;
		}

		/// <summary>
		/// 初期位置（キャラによってずらす）
		/// </summary>
		/// <returns>The initial Y.</returns>
		public Vector2 GetInitialXY ()
		{
			// Defaults to (30, 0); only the three named cases change it.
			Vector2 vXY = new Vector2 (30, 0);
			switch (m_sShortName) {
			case "巫女":
				vXY.x = 10;
				vXY.y = -15;
				break;
			case "萃香":
				vXY.x = 10;
				vXY.y = -40;
				break;
			case "聖":
				vXY.x = 80;
				break;
			}
			return vXY;
		}

	}
}
