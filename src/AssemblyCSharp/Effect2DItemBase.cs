/*
 * Shared frame counting and draw dispatch for 2D effects. Move advances a frame counter and
 * derives the frame to show (m_dwDispCnt) for forward, reverse and looping playback. Once the
 * counter reaches MaxCnt, it marks the effect ended and hides the widget. The public Draw
 * overloads fill in a default layer of 1, optionally enlarge the rectangle around its centre and
 * record the playback mode. They then pass m_dwDispCnt to the abstract per-frame Draw that
 * subclasses implement. Callers alternate Move and Draw with the same key, and a mode set by Draw
 * takes effect on the following Move.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class Effect2DItemBase
	{
		protected string m_sName;  //エフェクト名
		
		protected int m_dwCnt;	//エフェクトの進行度
		protected int m_dwDispCnt;
		
		protected bool m_isEnd;//エフェクトが終わったかどうか
		protected bool m_isLoop;
		protected int m_dwLoopStart;
		protected int m_dwLoopEnd;
		protected UIAtlas m_tAtlas;//Atlas
		protected bool m_isReverseGo;
		protected float m_dwDamageRate = 1f;
		
		
		/// <summary>
		/// Looks up the atlas first under the name plus _0000, then under the bare name. MaxCnt is
		/// virtual and is read here before any subclass constructor body runs, so the loop end
		/// reflects only what subclass field initialisers have set by then.
		/// </summary>
		public Effect2DItemBase(string sName)
		{
			m_sName = sName;
			m_tAtlas = NGUI2D.GetTargetAtlas(sName + "_0000", NGUI2D.EffectExAtlas, true);
			if(m_tAtlas == null){
				m_tAtlas = NGUI2D.GetTargetAtlas(sName, NGUI2D.EffectExAtlas);
			}
			m_dwLoopStart = 0;
			m_dwLoopEnd = MaxCnt-1;
		}
		
		public Effect2DItemBase(string sName, UIAtlas atlas)
		{
			m_sName = sName;
			m_tAtlas = atlas;
			m_dwLoopStart = 0;
			m_dwLoopEnd = MaxCnt-1;
		}
		
		public string EffectName
		{
			get
			{
				return m_sName;
			}
		}
		
		public virtual int MaxCnt
		{
			get
			{
				return 60;
			}
		}
		
		public virtual bool IsEnd
		{
			get
			{
				return m_isEnd;
			}
		}
		
		/// <summary>
		/// Only sets flags: modes other than the four listed leave both flags as they were, and
		/// m_isReverseGo is only ever set to true here, so it persists for the instance.
		/// </summary>
		protected void SetEffectType(EffectMoveType effectType)
		{
			switch(effectType){
			    case EffectMoveType.E_ONCESAISEI:
					m_isLoop = false;
					break;
				case EffectMoveType.E_GYAKUSAISEI:
					m_isLoop = false;
					m_isReverseGo = true;
					break;
				case EffectMoveType.E_ONCESAISEI_LOOP:
					m_isLoop = true;
					break;
				case EffectMoveType.E_GYAKUSAISEI_LOOP:
					m_isLoop = true;
					m_isReverseGo = true;
					break;
			}
		}
		
		public virtual void Move(string sKey)
		{
			// The frame shown is the counter before it advances, so the first call shows frame 0.
			m_dwDispCnt = m_dwCnt;
			if(!m_isReverseGo){
				// The jump happens after the shown frame is recorded and before the increment;
				// with start 2 and end 5 the shown frames run 0,1,2,3,4,5,3,4,5,3,...
				if(m_isLoop && m_dwCnt >= m_dwLoopEnd){
					m_dwCnt = m_dwLoopStart;
				}
			}
			else{
				// In reverse, loop bounds are mirrored against MaxCnt; e.g. MaxCnt 10, start 0,
				// end 9: at count 9 it jumps back to 0.
				if(m_isLoop && m_dwCnt >= MaxCnt - 1 - m_dwLoopStart){
					m_dwCnt = MaxCnt - 1 - m_dwLoopEnd;
				}
				// Reverse display counts down from MaxCnt-1; count 0 shows the last frame.
				m_dwDispCnt = MaxCnt-1-m_dwCnt;
			}
			m_dwCnt++;
			// Hiding looks up the widget by sKey, so a widget must already exist under that key,
			// as created by an earlier Draw.
			if(m_dwCnt >= MaxCnt){
				m_isEnd = true;				
				NGUI2D.GetObjectUIWidget(sKey).gameObject.SetActive(false);
			}
		}
		
		public virtual GameObject Draw(string sKey, Rect dispRect, float alpha, Vector3 rotation, EffectMoveType effectType, float dwExplosionRate)		{
			return Draw(sKey, dispRect, alpha, 1, rotation, effectType, dwExplosionRate);
		}
		
		
		public virtual GameObject Draw(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, EffectMoveType effectType, float dwExplosionRate)
		{
			// The rate is multiplied by 10 and the rect grows about its centre: a 100x50 rect at
			// (0,0) with rate 0.2 becomes 200x100 at (-50,-25).
			dwExplosionRate *= 10;
			float w = dispRect.width;
			float h = dispRect.height;
			dispRect.width *= dwExplosionRate;
			dispRect.height *= dwExplosionRate;
			
			dispRect.x -= (dispRect.width-w) / 2;
			dispRect.y -= (dispRect.height-h) / 2;
			
			return Draw(sKey, dispRect, alpha, layer, rotation, effectType);
		}
		
		public virtual GameObject Draw(string sKey, Rect dispRect, float alpha, Vector3 rotation, EffectMoveType effectType)		{
			return Draw(sKey, dispRect, alpha, 1, rotation, effectType);
		}		
		
		public virtual GameObject Draw(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, EffectMoveType effectType)
		{
			// The ping-pong modes skip SetEffectType, so they keep whatever loop and reverse flags
			// earlier calls left; in this class both paths draw m_dwDispCnt.
			switch(effectType){
			case EffectMoveType.E_ONCESAISEI:
			case EffectMoveType.E_GYAKUSAISEI:
			case EffectMoveType.E_ONCESAISEI_LOOP:
			case EffectMoveType.E_GYAKUSAISEI_LOOP:
				SetEffectType(effectType);
				return DrawNormal(sKey, dispRect, alpha, layer, rotation, effectType);
				
			case EffectMoveType.E_PINGPONG:
			case EffectMoveType.E_PINGPONG_LOOP:
				return DrawAsPingPong(sKey, dispRect, alpha, layer, rotation, effectType);
			default:
				SetEffectType(effectType);
				return DrawNormal(sKey, dispRect, alpha, layer, rotation, effectType);
            }
		}
		
		protected virtual GameObject DrawNormal(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, EffectMoveType effectType)
		{
			return Draw(sKey, dispRect, alpha, layer, rotation, m_dwDispCnt);
		}
		
		protected virtual GameObject DrawAsPingPong(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, EffectMoveType effectType)
		{
			return Draw(sKey, dispRect, alpha, layer, rotation, m_dwDispCnt);
		}
		
		/// <summary>
		/// Subclasses draw the given frame number under sKey and return the object shown.
		/// </summary>
		protected abstract GameObject Draw(string sKey, Rect dispRect, float alpha, int layer, Vector3 rotation, int currectCnt);
		
		protected virtual GameObject Draw(string sKey, Rect dispRect, float alpha, Vector3 rotation, int currectCnt)
		{
			return Draw(sKey, dispRect, alpha, 1, rotation, currectCnt);
		}
	}
}
