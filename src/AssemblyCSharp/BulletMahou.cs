/*
 * A homing bullet aimed at the target when it is built. Its MoveSpecial only caps speed at 20 and
 * replaces the homing steering.
 */
using UnityEngine;

namespace AssemblyCSharp
{
  public  class BulletMahou : BulletHoming
    {
      public BulletMahou(string sKey, Item itemName, Rect motoRect, Rect targetRect,BaseTurn attckTurn)
            : base(sKey,itemName,motoRect,targetRect,attckTurn)
        {
            // This runs after BulletHoming's constructor has zeroed speed and set the size.
            this.SetBulletToTarget();
        } 

      protected override void SetShoutotsuPoint()
      {
          base.SetShoutotsuPoint();
      }

        protected override void MoveSpecial()
      {
          foreach(var bullet in this.m_vtCurrentBullet)
          {
              if (bullet.m_dwSpeed > 20)
              {
                  bullet.m_dwSpeed = 20;
              }
          }
      }

    }
}
