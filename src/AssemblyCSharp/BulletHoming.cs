/*
 * Runs a bullet group that steers each bullet toward the centre of the target rectangle. The
 * constructor zeroes each bullet's speed and shrinks it. MoveSpecial then blends each bullet's
 * direction toward the target on each call, but only while the first bullet has a positive speed.
 */
using UnityEngine;

namespace AssemblyCSharp
{
  public  class BulletHoming : BulletBase
    {


        /// <summary>
        /// This is the Lerp fraction per call. Each MoveSpecial moves a bullet's direction 5% of
        /// the remaining way toward the target direction.
        /// </summary>
        protected float dwRotSpeed = 0.05f;
      public BulletHoming(string sKey, Item itemName, Rect motoRect, Rect targetRect, BaseTurn attckTurn)
            : base(sKey, itemName, motoRect, targetRect, attckTurn)
        {
            foreach (var bullet in this.m_vtCurrentBullet)
            {
                bullet.m_dwSpeed = 0;
            
                bullet.m_dwSizeRate = 0.2f;
                bullet.m_aSize = 0.04f;
            }

        }
    

        protected override void SetShoutotsuPoint()
        {
            foreach (var bullet in m_vtCurrentBullet)
            {
                // The last bullet in the list sets the collision point. An empty list leaves the
                // point unchanged.
                this.m_dwShoutotsuX = bullet.CenterX;
                this.m_dwShoutotsuY = bullet.CenterY;
            }
        }

        protected override void MoveSpecial()
        {
            if (m_vtCurrentBullet.Count > 0 && m_vtCurrentBullet[0].m_dwSpeed > 0)
            {
                // Steering stops only when the collision is done and the attack turn reports an
                // evasion.
                if (!m_isShoutotsuDone || !m_attackTurn.IsKaihi)
                {
                    foreach (var bullet in this.m_vtCurrentBullet)
                    {
                        // Despite its name, this holds a unit direction vector from the bullet to
                        // the target centre, not an angle.
                        var radian =
                            (new Vector3((m_targetRect.xMin + m_targetRect.xMax) / 2, (m_targetRect.yMin + m_targetRect.yMax) / 2) -
                             new Vector3(bullet.CenterX, bullet.CenterY)).normalized;
                        bullet.m_rotation =
                            Vector3.Lerp(bullet.m_rotation,
                        radian, dwRotSpeed);
                    }
                }
            }
        }


    }
}
