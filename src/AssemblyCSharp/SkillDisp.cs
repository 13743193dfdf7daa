/*
 * Animates one skill banner. It slides in from off-screen on its side, accelerating, until it
 * reaches a target x, then adds a SkillEffect and plays a sound. Later, MoveToEnd drifts it
 * vertically while fading it. Draw must have run before the banner can settle, because Move
 * finishes only once m_goSkinObject exists. Callers poll IsStart, IsNextOk, IsDispEnd and IsAllEnd
 * to sequence banners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class SkillDisp
	{
		protected string m_sKey;
		protected int m_dwCnt;
		protected int m_dwYNum;
		protected bool m_isLeft;
		protected string m_sSkillName;
		protected Rect m_drawRect;
		protected Rect m_targetRect;
		protected bool m_isTargetMoved;
		protected string m_sSkillSkin;
		protected GameObject m_goSkinObject = null;
		protected GameObject m_goSkinObject2 = null;
		protected UIWidget m_skinLabel = null;
		protected UIWidget m_skinLabelText = null;
		protected float m_dwSpeed = 10;
		protected float m_accelSpeed = 1;
		protected Color m_colorSkill = Color.red;

		protected List<Effect> m_vtEffect = new List<Effect>();

		public SkillDisp (string sKey, PersonScript p, string sName, bool isLeft,int yCnt)
		{
			m_colorSkill = p.UnitColor;
			if(sName == "必殺" || sName == "特攻") {
				m_colorSkill = Color.yellow;
			}
			// The side suffix keeps the object names of left and right banners apart, even for the
			// same key and skill.
			m_sKey = sKey + (isLeft ? "_L" : "_R");
			m_isLeft = isLeft;
			float dwXMove = -150;
			// Each yCnt step puts the banner 30 pixels lower than 160; yCnt 2 gives y 220.
			float dwY = 160 + 30 * yCnt;
			m_targetRect = new Rect(-5, dwY, 150, 30);
			m_sSkillSkin = "skillSkin2";
			// Right-side banners start at Screen.width + 150 and travel left, so speed and
			// acceleration are negated.
			if (!m_isLeft) {
				m_dwSpeed *= -1;
				m_accelSpeed *= -1;
				dwXMove = Screen.width + 150;
				m_targetRect = new Rect (Screen.width - 145, dwY, 150, 30);
				m_sSkillSkin = "skillSkin";
			}
			m_drawRect = new Rect(dwXMove, dwY, 150, 30);

			m_sSkillName = sName;
			m_dwCnt = 0;
		}

		protected string SkinLabel
		{
			get { return m_sKey + m_sSkillName + "skin"; }
		}
		
		protected string SkinLabel2
		{
			get { return m_sKey + m_sSkillName; }
		}

		public string SkillName
		{
			get { return m_sSkillName; }
		}

		public int DwCnt 
		{
			get { return m_dwCnt; } 
		}

		public bool IsStart
		{
			get { return m_dwCnt > 0; }
		}

		public bool IsNextOk
		{
			get { return m_dwCnt >= 20; }
		}

		public virtual void Move()
		{
			m_dwCnt++;
			float dwX = m_drawRect.x;
			// Settling happens once and only after Draw has set m_goSkinObject; until then a
			// banner at the target just waits there.
			if (m_targetRect.x == dwX && !m_isTargetMoved) {
				if (m_goSkinObject != null) {
					m_skinLabel = NGUI2D.GetObjectUIWidget(SkinLabel);
					m_skinLabelText = NGUI2D.GetObjectUIWidget(SkinLabel2);
					m_vtEffect.Add(new SkillEffect(m_skinLabel));
					m_isTargetMoved = true;
					GameStartScript.GD.AudioSound.PlayAsSE("スキル", true);
					m_dwSpeed = 0;
				}
			} else {
				// The speed's sign picks the argument order, so the target is the upper bound for
				// left banners and the lower bound for right ones.
				if(m_dwSpeed > 0) {
					CommonFunctions.NumUpF (ref dwX, m_dwSpeed, dwX, m_targetRect.x);
				} else {
					CommonFunctions.NumUpF (ref dwX, m_dwSpeed, m_targetRect.x, dwX);
				}
				m_drawRect.x = dwX;
				m_dwSpeed += m_accelSpeed;
			}
			m_vtEffect.ForEach(ef=>{
				ef.Move();
			});
		}

		public virtual void MoveToEnd()
		{
			// Speed is 0 after settling and then grows by the side's acceleration, so left banners
			// rise and right banners sink; alpha drops 0.01 per call.
			m_drawRect.y -= m_dwSpeed;
			m_dwSpeed += m_accelSpeed;
			if(m_skinLabel != null && m_skinLabelText != null) {
				m_skinLabel.color -= new Color(0,0,0,0.01f);
				m_skinLabelText.color -= new Color(0,0,0,0.01f);
			}
		}

		public virtual bool IsDispEnd()
		{
			// True once settled and as soon as any single effect reports it has ended.
			return m_isTargetMoved && m_vtEffect.Any(ef => ef.IsEnd());
		}

		public virtual bool IsAllEnd
		{
			// Done when the banner is within 130 pixels of the top or bottom edge; a banner at y
			// 160 finishes after rising more than 30.
			get { return m_drawRect.y < 130 || m_drawRect.y> Screen.height - 130; }
		}

		public void Draw()
		{
			Draw (false);
		}

		public virtual void Draw(bool isTmp)
		{
			UIWidget.Pivot p = UIWidget.Pivot.Left;
			if (!m_isLeft) {
				p = UIWidget.Pivot.Right;
			}
			// The object names match the ones Move uses to fetch the label and text widgets.
			m_goSkinObject = NGUI2D.DrawUITexture(SkinLabel, m_drawRect, m_sSkillSkin, isTmp);
			NGUI2D.SetObjColor(SkinLabel, m_colorSkill);
			Rect r = new Rect(m_drawRect);
			r.x += 10 * (m_isLeft ? 1 : -1);
			m_goSkinObject2 = NGUI2D.DrawUILabel(SkinLabel2, r, m_sSkillName, 25, m_colorSkill, p, 1,isTmp);
			NGUI2D.SetEdgeColor(SkinLabel2, Color.white);
		}
	}
}
