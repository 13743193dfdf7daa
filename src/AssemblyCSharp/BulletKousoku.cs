/*
 * Runs a bullet group drawn with a fading trail. The constructor zeroes speed, and MoveSpecial
 * adds no movement of its own. Draw renders the current bullets, then up to the 10 newest history
 * snapshots, then trims the history.
 */
using UnityEngine;

namespace AssemblyCSharp
{
  public  class BulletKousoku : BulletBase
    {
      public BulletKousoku(string sKey, Item itemName, Rect motoRect, Rect targetRect, BaseTurn attckTurn)
            : base(sKey, itemName, motoRect, targetRect, attckTurn)
        {
            foreach (var bullet in this.m_vtCurrentBullet)
            {
                bullet.m_dwSpeed = 0;
            }

        }
    
        protected override void MoveSpecial()
        {
        }

        public override void Draw(Vector2 vecDiff)
        {
            base.Draw(vecDiff);

            // i runs from the newest snapshot down through at most 10 entries. Each drawn snapshot
            // has its alpha multiplied by 0.9 before drawing.
            for (int i = m_vvtHistoryBulletDisp.Count - 1; i >= 0 && i >= m_vvtHistoryBulletDisp.Count - 10; i--)
            {
                var vtDisp = m_vvtHistoryBulletDisp[i];

                vtDisp.ForEach(bu =>
                    {
                        bu.m_dwAlpha *= 0.9f;
                    });
                
                // Adding the index to the key keeps each snapshot's draw key distinct.
                this.Draw(m_sKey + "his" + i, vtDisp, vecDiff);
            }

            // Only the 11 newest snapshots are kept. With 15 stored, the first 4 are removed.
            if (m_vvtHistoryBulletDisp.Count > 11)
            {
                m_vvtHistoryBulletDisp.RemoveRange(0, m_vvtHistoryBulletDisp.Count - 11);
            }
        }
    }
}
