/*
 * Computes the fixed screen rectangle and draw layer of one figure in the attack animation, from
 * its side, its role and the distance value.
 */
#region using
using UnityEngine;
#endregion

namespace AssemblyCSharp
{
		/// <summary>
		/// 攻撃アニメのキャラクタ立ち絵です
		/// </summary>
		public class AttackAnimePerson
		{
				protected Rect m_rect;
				//1なら親です。2なら兵士です。
				private int m_dwChildFlg;
				private bool m_isLeft;
				private PersonScript m_pPerson;
				private PersonScript m_pTargetPerson;
				/// <summary>
				/// The layer stays 1 unless dwChild is 1 (layer 0) or 2 (layer -1).
				/// </summary>
				private int m_dwLayer = 1;

				protected float m_dwKyoriWidth = 500f;
				public AttackAnimePerson (int dwChild, bool isLeft, PersonScript pPerson, PersonScript pTargetPerson, int dwKyori)
				{
						float landHeight = 265f;
						//1なら親です。2なら兵士です。
						m_dwChildFlg = dwChild;
						m_isLeft = isLeft;
						m_pPerson = pPerson;
						m_pTargetPerson = pTargetPerson;
						if (isLeft == true) {
								m_rect = new Rect (100, landHeight, 96, 96);
								if (dwChild == 1) {
										m_rect.x -= 96;
										m_dwLayer = 0;
								} else if (dwChild == 2) {
										m_rect.x -= 48;
										m_rect.y -= 48;
										m_dwLayer = -1;
								}
						} else {
								// The right side sits 500 px further, plus one screen width per
								// distance step above 1. For example, distance 2 on an 800-wide
								// screen gives x 1400.
								m_rect = new Rect (100 + m_dwKyoriWidth + Screen.width * (dwKyori - 1), landHeight, 96, 96);
								if (dwChild == 1) {
										// Role 1 moves 96 px outward, and role 2 moves 48 px
										// outward and 48 px up.
										m_rect.x += 96;
										m_dwLayer = 0;
								} else if (dwChild == 2) {
										m_rect.x += 48;
										m_rect.y -= 48;
										m_dwLayer = -1;
								}
						}
						// Persons with the 飛行 skill are placed 75 px higher.
						if (m_pPerson.HasSkill ("飛行")) {
								m_rect.y -= 75;
						}
				}

				public Rect PositionRect {
						get {
								return m_rect;
						}
				}

				public int Layer {
						get {
								return m_dwLayer;
						}
				}
		}
}
