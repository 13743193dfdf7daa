/*
 * A banner variant that, once settled, adds SkillMikirareEffect and plays its own sound. After 15
 * further frames it calls MoveToEnd itself. It also moves the second SkillDisp passed in, but only
 * while this banner is settled, and draws it every frame after itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class SkillDispMikirare:SkillDisp
	{
		private SkillDisp m_pMikiriDisp = null;
		private List<SkillDisp> m_tekiSkillList = null;
		private int m_dwEndTaikiCnt;

		public SkillDispMikirare (string sKey, PersonScript p, string sName, bool isLeft,int yCnt,SkillDisp pMikiriDisp,List<SkillDisp> tekiSkillList):
		base(sKey,p, sName, isLeft,yCnt) 
		{
			m_pMikiriDisp = pMikiriDisp;
			m_tekiSkillList = tekiSkillList;
		}
		
		public override void Move ()
		{
			m_dwCnt ++;
			float dwX = m_drawRect.x;
			if(m_targetRect.x == dwX) {
				if(!m_isTargetMoved) {
					if (m_goSkinObject != null) {
						m_skinLabel = NGUI2D.GetObjectUIWidget(SkinLabel);
						m_skinLabelText= NGUI2D.GetObjectUIWidget(SkinLabel2);
						m_vtEffect.Add(new SkillMikirareEffect(m_skinLabel,m_drawRect));
						m_isTargetMoved = true;
						GameStartScript.GD.AudioSound.PlayAsSE("見切り",true);
						m_dwSpeed = 0;
					}
				} else {
					// m_dwEndTaikiCnt counts settled frames, so the drift starts on the 16th of
					// them.
					if(m_dwEndTaikiCnt >= 15) {
						MoveToEnd();
					}
					if(m_pMikiriDisp != null) {
						m_pMikiriDisp.Move();
					}
					m_dwEndTaikiCnt++;
				}
			} else {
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
		
		public override void Draw (bool isTmp)
		{
			base.Draw (isTmp);
			m_vtEffect.ForEach(vt=>{vt.Draw();});
			if(m_pMikiriDisp != null) {
				m_pMikiriDisp.Draw();
			}
		}
	}
}
