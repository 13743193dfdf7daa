/*
 * Creates and drives the bullet groups for one attack. The constructor chooses a setup routine
 * from the attacker's equipped item kind. Each routine adds one to three groups, then sets their
 * start timing, position, aim and a change step. Move advances every group, latches the collision
 * flag and steers the attack camera. Draw renders the groups. DestoryAll tears down explosions and
 * bullets and empties the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    public class BulletManager
    {

        /// <summary>
        /// The person passed in. Every setup routine reads its fire counts for timing.
        /// </summary>
        protected PersonScript m_pHasshaPerson;
        /// <summary>
        /// The turn's attacker. Its initial position is used by the Oogata, Mahou and default
        /// setups.
        /// </summary>
        protected PersonScript m_pAtkPerson;
        protected BaseTurn m_tAttackTurn;
        protected Rect m_atkRect;
        protected Rect m_targetRect;
        /// <summary>
        /// Once true, this flag stays true for the rest of the attack.
        /// </summary>
        protected bool m_isShoutotsu;
        protected string m_sKey;


        protected List<BulletBase> m_vtBullets = new List<BulletBase>();

        public BulletManager(BaseTurn attackTurn, Rect atkRect, Rect targetRect, string sKey,PersonScript pHasshaPerson)
        {
            this.m_pHasshaPerson = pHasshaPerson;
            this.m_atkRect = atkRect;
            this.m_targetRect = targetRect;
            this.m_tAttackTurn = attackTurn;
            // This must be set before SetBullets, because those routines read it.
            this.m_pAtkPerson = m_tAttackTurn.AttackPerson;
            this.m_sKey = sKey;
            this.SetBullets();
        }

        protected void SetBullets()
        {
            switch (m_tAttackTurn.AttackPerson.PersonData.EquipItem.ItemKind)
            {
                case E_ItemKind.E_HOMING:
                    SetHomingType();
                    break;

                case E_ItemKind.E_KOUSOKU:
                    SetKousokuType();
                    break;

                case E_ItemKind.E_OOGATA:
                    SetOogataType();
                    break;

                case E_ItemKind.E_MAHOU:
                    SetMahouType();
                    break;

                default:
                    SetBulletOtherType();
                    break;
            }

        }

        protected void SetHomingType()
        {

            m_vtBullets.Add(new BulletHoming(m_sKey + "s1", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
                this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));


            // A second group is added only when quality is above 0 and the equipped item name
            // differs from "陰陽玉". A third group also needs a non-child person, so this gives 1, 2
            // or 3 groups.
            if (Global.setting3.QualityLevel > 0 && m_tAttackTurn.AttackPerson.PersonData.EquipItemName != "陰陽玉")
            {

                m_vtBullets.Add(new BulletHoming(m_sKey + "s2", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
               this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

                if (!m_pHasshaPerson.PersonData.IsChild)
                {
                    m_vtBullets.Add(new BulletHoming(m_sKey + "s3", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
               this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));
                }
            }

            m_vtBullets.ForEach(b =>
                {
                    // The second argument grows with distance: Kyori 2 gives 120 + 120 = 240.
                    // Random.Range(int, int) excludes its maximum, so each component is -5..4.
                    // When both components are 0, the normalized vector is zero.
                    b.SetInitialStart((-m_pHasshaPerson.GetDotHasshaCnt()), 120 + 60 * m_tAttackTurn.Kyori, -1, (new Vector3(0, 1) * UnityEngine.Random.Range(-5, 5) + new Vector3(1,0) * UnityEngine.Random.Range(-5, 5)).normalized);
                      b.AddBulletChange(m_pHasshaPerson.GetDotHasshaTaikiCnt(), 10);

                });
        }
        protected void SetKousokuType()
        {

            m_vtBullets.Add(new BulletKousoku(m_sKey + "s1", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
                this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

            if (Global.setting3.QualityLevel > 0 && !m_pHasshaPerson.PersonData.IsChild)
            {

                m_vtBullets.Add(new BulletKousoku(m_sKey + "s2", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
               this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

                m_vtBullets.Add(new BulletKousoku(m_sKey + "s3", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
               this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));
            }

            

            // Unlike the other setups, this takes its initial position from m_pHasshaPerson.
            var difVec = m_pHasshaPerson.DotAction.GetInitialXY();

            int j = 0;

            m_vtBullets.ForEach(b =>
            {
                b.SetInitialStart((-m_pHasshaPerson.GetDotHasshaCnt()), 60 + 60 * m_tAttackTurn.Kyori);
                // x is shifted by 30. The j - 1 term spreads the groups in y: groups 0, 1 and 2
                // get -30, 0 and +30.
                b.SetInitialXY(difVec.x + 30, difVec.y + 30 * (j - 1)); //playerと合わせるための処理
                b.SetBulletToTarget();
                b.AddBulletChange(m_pHasshaPerson.GetDotHasshaTaikiCnt(), 30);
                j++;
            });
        }

        protected void SetOogataType()
        {
            m_vtBullets.Add(new BulletOogata(m_sKey + "s1", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
                this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

            var difVec = m_pAtkPerson.DotAction.GetInitialXY();

            int j = 0;

            m_vtBullets.ForEach(b =>
            {
                b.SetInitialStart((-m_pHasshaPerson.GetDotHasshaCnt()), 60 + 60 * m_tAttackTurn.Kyori);
                b.SetInitialXY(difVec .x, difVec .y  );
                b.SetBulletToTarget();
                b.AddBulletChange(m_pHasshaPerson.GetDotHasshaTaikiCnt(), 15,3,float.MaxValue,float.MaxValue,3);
                j++;
            });
        }


        protected void SetMahouType()
        {
            m_vtBullets.Add(new BulletMahou(m_sKey + "s1", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
                this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

            var difVec = m_pAtkPerson.DotAction.GetInitialXY();



            m_vtBullets.ForEach(b =>
            {
                b.SetInitialStart((-m_pHasshaPerson.GetDotHasshaCnt()), 60 + 60 * m_tAttackTurn.Kyori);
                b.SetInitialXY(difVec.x, difVec.y);
                b.SetBulletToTarget();
                b.AddBulletChange(m_pHasshaPerson.GetDotHasshaTaikiCnt(), 0, 2);

            });
        }

        protected void SetBulletOtherType()
        {
            m_vtBullets.Add(new BulletOogata(m_sKey + "s1", m_tAttackTurn.AttackPerson.PersonData.EquipItem,
                this.m_atkRect, this.m_targetRect, this.m_tAttackTurn));

            var difVec = m_pAtkPerson.DotAction.GetInitialXY();



            m_vtBullets.ForEach(b =>
            {
                b.SetInitialStart((-m_pHasshaPerson.GetDotHasshaCnt()), 60 + 60 * m_tAttackTurn.Kyori);
                b.SetInitialXY(difVec.x, difVec.y);
                b.SetBulletToTarget();
                b.AddBulletChange(m_pHasshaPerson.GetDotHasshaTaikiCnt(), 0, 2);

            });
        }
       /// <summary>
       /// Each call advances every group and updates the collision flag. The camera is steered only
       /// while some group is displayed.
       /// </summary>
       public void Move()
        {
           m_vtBullets.ForEach(b =>
               {
                   b.Move();
               });


           if (!m_isShoutotsu)
           {
               // The flag also latches when every group has ended, even if none reported a
               // collision.
               m_isShoutotsu =m_vtBullets.Any(b => b.IsShoutotsu())  || this.IsEnd();
           }

           if (m_vtBullets.Any(b => b.IsDisp))
           {
               if (m_vtBullets.Any(b => !b.IsShoutotsu()))
               {
             
                 // Any(IsDisp) passed above, so the filtered list is never empty and Average
                 // cannot throw.
                 var cameraInitialCenterX =
                     m_vtBullets.Where(b =>  b.IsDisp ).ToList().Average(b => b.DispCenter.x);

                 var cameraInitialCenterY=
                 m_vtBullets.Where(b => b.IsDisp).ToList().Average(b => b.DispCenter.y);
                 AttackAnimeCamera.CameraTargetPosition = new Vector2(cameraInitialCenterX, cameraInitialCenterY);
                 AttackAnimeCamera.TargetSize = 1;
               }
               else
               {
                   // Once every group has collided, the camera targets the centre of the
                   // defender's rectangle. TargetSize is left as it was.
                   AttackAnimeCamera.CameraTargetPosition = m_tAttackTurn.DefPerson.AnimePosition.PositionRect.center;
               }

                
           }

        }

       public void Draw(Vector2 vecDiff)
        {
            m_vtBullets.ForEach(b =>
                {
                    b.Draw(vecDiff);
                });

        }
               public bool IsEnd()
        {

            // All returns true for an empty list, so this is true after DestoryAll.
            return m_vtBullets.All(bu => bu.IsEnd());
        }

        public bool IsShoutotsu()
        {
            return this.m_isShoutotsu;
        }

        public void DestoryBullets()
        {
            this.m_vtBullets.ForEach(bu => bu.DestoryBullets());
        }

        public void DestoryAll()
        {
            // Explosions are destroyed before bullets, and the list is cleared afterwards. Later
            // calls to Move and Draw do nothing.
            this.m_vtBullets.ForEach(bu => 
                { 
                bu.DestoryExplosion();
                bu.DestoryBullets();
                });
            this.m_vtBullets.Clear();
        }


    }
}
