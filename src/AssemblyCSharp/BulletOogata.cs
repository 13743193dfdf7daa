/*
 * Runs a large bullet group. The constructor zeroes speed, sets the size rate to 1 and sets
 * m_aSize. MoveSpecial sets m_a to 0.5 on moving bullets only when the person's short name is
 * "萃香".
 */
using UnityEngine;

namespace AssemblyCSharp
{
  public  class BulletOogata : BulletBase
    {

      public BulletOogata(string sKey, Item itemName, Rect motoRect, Rect targetRect,BaseTurn attckTurn)
            : base(sKey,itemName,motoRect,targetRect,attckTurn)
        {
            foreach (var bullet in this.m_vtCurrentBullet)
            {
                bullet.m_dwSpeed = 0;
                bullet.m_dwSizeRate = 1;

                bullet.m_aSize = 0.03f;
            }
        }

      protected override void MoveSpecial()
      {
          foreach (var bullet in this.m_vtCurrentBullet)
          {
              // This is reapplied on every call while a bullet has positive speed. Stopped bullets
              // keep their current m_a.
              if (bullet.m_dwSpeed > 0 && m_pPerson.ShortName == "萃香")
              {
                  bullet.m_a = 0.5f;
              }
          }


      }
    }
}
