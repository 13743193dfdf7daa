/*
 * Runs one attack shot: a bullet set is loaded for the attacker's item, placed at the center of
 * the shooter's rectangle and aimed at the target, then stepped each frame by Move and rendered by
 * Draw. Move waits while the frame counter m_dwCnt is negative. After that it checks for a hit,
 * applies changes scheduled with AddBulletChange for the current frame, runs the subclass hook
 * MoveSpecial and advances the live bullets. On the first hit it records the hit point, knocks the
 * defender back unless the attack was evaded, and switches from drawing bullets to drawing
 * explosions placed there. IsEnd reports when the shot is finished; DestoryBullets and
 * DestoryExplosion then release the UI objects gathered in the widget dictionaries while drawing.
 */
using System.Collections.Generic;
using System.Linq;
using Effect;
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class BulletBase
    {
        /// <summary>
        /// Frame counter. It starts at -10, so the first ten Move calls only count up, and neither
        /// Move's work nor Draw runs until it reaches zero. SetInitialStart replaces it.
        /// </summary>
        protected int m_dwCnt = -10;

        /// <summary>
        /// Frame count at which IsEnd reports the shot finished, whether or not anything was hit.
        /// </summary>
        protected int m_dwEndNum = 120;

        protected float m_dwDamageRate = 1f;

        /// <summary>
        /// Scheduled partial updates keyed by frame count; MoveChange applies each entry once and
        /// then removes it.
        /// </summary>
        protected Dictionary<int, BulletDataBase> m_vtBulletChange = new Dictionary<int, BulletDataBase>();

        /// <summary>
        /// One list per moved frame, holding copies of the BulletData bullets taken before they
        /// moved; IsTargetShoutotsu reads the latest one.
        /// </summary>
        protected List<List<BulletDataBase>> m_vvtHistoryBulletDisp = new List<List<BulletDataBase>>();

        /// <summary>
        /// Live bullets; Move, Draw and reproduction can all add to or remove from this list.
        /// </summary>
        protected List<BulletDataBase> m_vtCurrentBullet = new List<BulletDataBase>();

        protected PersonScript m_pPerson;

        protected EffectMoveType m_eEffectType = EffectMoveType.E_ONCESAISEI_LOOP;

        /// <summary>
        /// UI objects created while drawing bullets, keyed by GameObject name so each is recorded
        /// once and all can be destroyed together.
        /// </summary>
        protected Dictionary<string, GameObject> m_vtWidgetBullet = new Dictionary<string, GameObject>();

        /// <summary>
        /// UI objects created while drawing explosions, keyed by name like the bullet widgets.
        /// </summary>
        protected Dictionary<string, GameObject> m_vtWidgetExplosion = new Dictionary<string, GameObject>();

        protected List<Effect2DItemEx> m_vtExplosionEffect = new List<Effect2DItemEx>();

        /// <summary>
        /// Explosion sequence chosen by damage tier in SetEffects; it is moved to the hit point and
        /// animated only after a hit that was not evaded.
        /// </summary>
        protected List<BulletDataBase> m_vtExplosionEffect2 = new List<BulletDataBase>();

        /// <summary>
        /// True when the attacker is the left person; SetInitialXY mirrors horizontal offsets for
        /// the other side.
        /// </summary>
        protected bool m_isLeft;

        protected string m_sBulletName;

        protected Item m_item;

        protected string m_sKey;

        /// <summary>
        /// Shooter rectangle; bullets start at its center.
        /// </summary>
        protected Rect m_motoRect;

        /// <summary>
        /// Target rectangle; bullets aim at its center, and entering it counts as a hit.
        /// </summary>
        protected Rect m_targetRect;

        /// <summary>
        /// Set on the first frame a bullet touches the target rectangle, even when the attack is
        /// evaded, in which case the bullets keep flying.
        /// </summary>
        protected bool m_isShoutotsuDone;

        /// <summary>
        /// Hit point, copied from the first live bullet's center.
        /// </summary>
        protected float m_dwShoutotsuX;

        protected float m_dwShoutotsuY;

        protected BaseTurn m_attackTurn;

        /// <summary>
        /// Order matters: the person and turn must be set before SetEffects reads them, and bullets
        /// are centered before Init sizes them and before SetBulletToTarget aims from their
        /// centers. Init, SetEffects and SetBulletToTarget are virtual and run here, before any
        /// derived constructor body.
        /// </summary>
        public BulletBase(string sKey, Item item, Rect motoRect, Rect targetRect, BaseTurn attackTurn)
        {
            m_motoRect = motoRect;
            m_targetRect = targetRect;
            m_attackTurn = attackTurn;
            m_sKey = sKey;
            m_sBulletName = item.BaseName;
            m_item = item;
            m_pPerson = attackTurn.AttackPerson;
            m_isLeft = m_pPerson == attackTurn.LeftPerson;
            SetEffects(m_sBulletName);
            // Every loaded bullet starts at the shooter rectangle's center with size rate 1 and no
            // size growth.
            foreach (var item2 in m_vtCurrentBullet)
            {
                item2.CenterX = (motoRect.xMin + motoRect.xMax) / 2f;
                item2.CenterY = (motoRect.yMin + motoRect.yMax) / 2f;
                item2.m_dwSizeRate = 1f;
                item2.m_aSize = 0f;
            }

            Init();
            SetBulletToTarget();
        }

        /// <summary>
        /// Per-frame hook for subclasses, called in Move after scheduled changes and before the
        /// bullets advance.
        /// </summary>
        protected abstract void MoveSpecial();

        public bool IsShoutotsu()
        {
            return m_isShoutotsuDone;
        }

        /// <summary>
        /// Loads the bullets, then an explosion set chosen by damage. The tier string is 6 for a
        /// special attack. Otherwise it is 2 for damage 1 to 5, 3 for 6 to 10, 4 for 11 to 20, 5
        /// for 21 and up, and 1 for zero or negative damage; damage 8, for example, gives "3".
        /// </summary>
        public virtual void SetEffects(string m_sBulletName)
        {
            m_vtCurrentBullet.AddRange(EffectData.GetBulletDataList(m_pPerson.ShortName, m_sBulletName, m_eEffectType, "弾", false));
            int damageNum = m_attackTurn.GetDamageNum();
            int num = 1;
            if (m_attackTurn.IsHissatsu())
            {
                num = 6;
            }
            else if (damageNum >= 1 && damageNum <= 5)
            {
                num = 2;
            }
            else if (damageNum >= 6 && damageNum <= 10)
            {
                num = 3;
            }
            else if (damageNum >= 11 && damageNum <= 20)
            {
                num = 4;
            }
            else if (damageNum >= 21)
            {
                num = 5;
            }

            m_vtExplosionEffect2.AddRange(EffectData.GetExplosionEffect2(
                m_pPerson.ShortName,
                m_sBulletName,
                num.ToString("0")));
            foreach (var item in m_vtExplosionEffect2)
            {
                // GetDamageRate is the constant 0.1, so the factor is 1 and base sizes stay as
                // loaded. A zero base size is raised to 0.1 so the explosion's scaled rectangle
                // isn't empty.
                item.m_dwBaseSize *= GetDamageRate() * 10f;
                if (item.m_dwBaseSize == 0f)
                {
                    item.m_dwBaseSize = 0.1f;
                }
            }
        }


        /// <summary>
        /// Sets a fixed square size from the first two characters of the effect name: a name
        /// starting with 03 gives 250 by 250, and a name matching no listed prefix gives 100 by
        /// 100. For the 04, 05 and 07 prefixes it also passes SetLoop a frame range bounded by the
        /// effect's MaxCnt. A name shorter than two characters makes Substring throw.
        /// </summary>
        protected virtual void SetEffectInitData(BulletData currentBullet)
        {
            switch (currentBullet.m_pBulletEffect.EffectName.Substring(0, 2))
            {
                case "01":
                    currentBullet.m_dwHeight = 150f;
                    currentBullet.m_dwWidth = 150f;
                    break;
                case "02":
                    currentBullet.m_dwHeight = 150f;
                    currentBullet.m_dwWidth = 150f;
                    break;
                case "03":
                    currentBullet.m_dwHeight = 250f;
                    currentBullet.m_dwWidth = 250f;
                    break;
                case "04":
                    currentBullet.m_dwHeight = 100f;
                    currentBullet.m_dwWidth = 100f;
                    currentBullet.m_pBulletEffect.SetLoop(2, currentBullet.m_pBulletEffect.MaxCnt - 2);
                    break;
                case "05":
                    currentBullet.m_dwHeight = 100f;
                    currentBullet.m_dwWidth = 100f;
                    // Only this exact name gets a red tint; the -1 flags leave the other
                    // properties unchanged.
                    if (currentBullet.m_pBulletEffect.EffectName == "05normal_white")
                    {
                        currentBullet.SetPropterty(Color.red, 0, 0, 0);
                    }

                    currentBullet.m_pBulletEffect.SetLoop(2, currentBullet.m_pBulletEffect.MaxCnt - 2);
                    break;
                case "06":
                    currentBullet.m_dwHeight = 120f;
                    currentBullet.m_dwWidth = 120f;
                    break;
                case "07":
                    currentBullet.m_dwHeight = 30f;
                    currentBullet.m_dwWidth = 30f;
                    currentBullet.m_pBulletEffect.SetLoop(3, currentBullet.m_pBulletEffect.MaxCnt - 1);
                    break;
                default:
                    currentBullet.m_dwHeight = 100f;
                    currentBullet.m_dwWidth = 100f;
                    break;
            }
        }

        /// <summary>
        /// Only BulletData entries carry an effect to size; other BulletDataBase kinds are skipped
        /// in both lists.
        /// </summary>
        protected virtual void Init()
        {
            foreach (var item in m_vtCurrentBullet)
            {
                if (item is BulletData)
                {
                    SetEffectInitData((BulletData)item);
                }
            }

            foreach (var item2 in m_vtExplosionEffect2)
            {
                if (item2 is BulletData)
                {
                    SetEffectInitData((BulletData)item2);
                }
            }
        }

        /// <summary>
        /// Aims each bullet with the unit vector from its center to the target center. From (100,
        /// 200) toward (400, 600), the difference (300, 400) normalizes to (0.6, 0.8), which Move
        /// then scales by speed.
        /// </summary>
        public virtual void SetBulletToTarget()
        {
            m_vtCurrentBullet.ForEach(delegate(BulletDataBase current)
            {
                current.m_rotation = (new Vector3((m_targetRect.xMin + m_targetRect.xMax) / 2f,
                        (m_targetRect.yMin + m_targetRect.yMax) / 2f) - new Vector3(current.CenterX, current.CenterY))
                    .normalized;
            });
        }

        /// <summary>
        /// Uses the first live bullet's center as the hit point. The list must not be empty; that
        /// holds when Move calls this, because a bullet has just been found hitting.
        /// </summary>
        protected virtual void SetShoutotsuPoint()
        {
            m_dwShoutotsuX = m_vtCurrentBullet[0].CenterX;
            m_dwShoutotsuY = m_vtCurrentBullet[0].CenterY;
        }

        /// <summary>
        /// Applies the change scheduled for the current frame count to each live bullet, then
        /// deletes it so it fires once. A field equal to float.MaxValue, a color of (-1, -1, -1) or
        /// a zero rotation means leave that property unchanged; BulletDataChange starts with all of
        /// these markers.
        /// </summary>
        protected void MoveChange()
        {
            if (!m_vtBulletChange.ContainsKey(m_dwCnt))
            {
                return;
            }

            BulletDataBase bulletDataBase = m_vtBulletChange[m_dwCnt];
            foreach (BulletDataBase item in m_vtCurrentBullet)
            {
                if (bulletDataBase.CenterX != 3.40282347E+38f)
                {
                    item.CenterX = bulletDataBase.CenterX;
                }

                if (bulletDataBase.CenterY != 3.40282347E+38f)
                {
                    item.CenterY = bulletDataBase.CenterY;
                }

                if (bulletDataBase.m_a != 3.40282347E+38f)
                {
                    item.m_a = bulletDataBase.m_a;
                }

                if (bulletDataBase.m_dwWidth != 3.40282347E+38f)
                {
                    item.m_a = bulletDataBase.m_dwWidth;
                }

                if (bulletDataBase.m_dwHeight != 3.40282347E+38f)
                {
                    item.m_dwHeight = bulletDataBase.m_dwHeight;
                }

                if (bulletDataBase.m_dwSpeed != 3.40282347E+38f)
                {
                    item.m_dwSpeed = bulletDataBase.m_dwSpeed;
                }

                if (bulletDataBase.m_dwSizeRate != 3.40282347E+38f)
                {
                    item.m_dwSizeRate = bulletDataBase.m_dwSizeRate;
                }

                if (bulletDataBase.m_aSize != 3.40282347E+38f)
                {
                    item.m_aSize = bulletDataBase.m_aSize;
                }

                if (bulletDataBase.m_dwAlpha != 3.40282347E+38f)
                {
                    item.m_dwAlpha = bulletDataBase.m_dwAlpha;
                }

                if (bulletDataBase.m_aAlpha != 3.40282347E+38f)
                {
                    item.m_aAlpha = bulletDataBase.m_aAlpha;
                }

                if (bulletDataBase.GetColor() != new Color(-1f, -1f, -1f))
                {
                    item.SetPropterty(bulletDataBase.GetColor(), -1, -1, -1);
                }

                if (bulletDataBase.m_rotation != Vector3.zero)
                {
                    item.m_rotation = bulletDataBase.m_rotation;
                }
            }

            m_vtBulletChange.Remove(m_dwCnt);
        }

        /// <summary>
        /// Schedules position, speed, acceleration and size changes for frame dwCnt. An existing
        /// entry for that frame is reused, so later calls overwrite earlier values. Pass
        /// float.MaxValue for any argument that should not change; for example, passing it for x
        /// and y alters only motion and size.
        /// </summary>
        public void AddBulletChange(int dwCnt, float speed, float a, float x, float y, float size, float aSize = float.MaxValue)
        {
            BulletDataBase bulletDataBase;
            if (m_vtBulletChange.ContainsKey(dwCnt))
            {
                bulletDataBase = m_vtBulletChange[dwCnt];
            }
            else
            {
                bulletDataBase = new BulletDataChange(m_eEffectType);
                m_vtBulletChange.Add(dwCnt, bulletDataBase);
            }

            bulletDataBase.CenterX = x;
            bulletDataBase.CenterY = y;
            bulletDataBase.m_a = a;
            bulletDataBase.m_dwSpeed = speed;
            bulletDataBase.m_dwSizeRate = size;
            bulletDataBase.m_aSize = aSize;
        }

        /// <summary>
        /// Shorter form that touches only speed and acceleration. With a left at its default,
        /// acceleration is kept, so AddBulletChange(30, 5f) sets speed to 5 on frame 30. On a
        /// shared frame it still overwrites any acceleration set by the longer form.
        /// </summary>
        public void AddBulletChange(int dwCnt, float speed, float a = float.MaxValue)
        {
            BulletDataBase bulletDataBase;
            if (m_vtBulletChange.ContainsKey(dwCnt))
            {
                bulletDataBase = m_vtBulletChange[dwCnt];
            }
            else
            {
                bulletDataBase = new BulletDataChange(m_eEffectType);
                m_vtBulletChange.Add(dwCnt, bulletDataBase);
            }

            bulletDataBase.m_a = a;
            bulletDataBase.m_dwSpeed = speed;
        }

        /// <summary>
        /// Copies the BulletData bullets before they move, so collision can check the path between
        /// frames. It then steps each bullet's motion and effect animation, and finally lets each
        /// one reproduce. Each effect key uses the bullet's list index, in the same format Draw
        /// uses.
        /// </summary>
        protected virtual void MoveBullet()
        {
            List<BulletDataBase> vtBulletData = new List<BulletDataBase>();
            m_vtCurrentBullet.ForEach(delegate(BulletDataBase c)
            {
                if (c is BulletData)
                {
                    vtBulletData.Add(new BulletData((BulletData)c));
                }
                else if (c is BulletDataPrefab)
                {
                }
            });
            // Frames with no BulletData bullets add no snapshot, so the latest snapshot can be
            // older than one frame.
            if (vtBulletData.Count > 0)
            {
                m_vvtHistoryBulletDisp.Add(vtBulletData);
            }

            m_vtCurrentBullet.ForEach(delegate(BulletDataBase c)
            {
                c.Move(ref m_vtCurrentBullet);
                c.MoveBullet(m_sKey + "_bullet_" + m_vtCurrentBullet.IndexOf(c));
            });
            m_vtCurrentBullet.ForEach(delegate(BulletDataBase m) { m.MoveRepro(ref m_vtCurrentBullet); });
        }

        /// <summary>
        /// Advances one frame. The counter is incremented even while negative, which is how the
        /// start delay counts down.
        /// </summary>
        public virtual void Move()
        {
            if (m_dwCnt >= 0)
            {
                // Only the first hit is handled; once set, the flag is never cleared.
                if (!m_isShoutotsuDone && m_vtCurrentBullet.Any(delegate(BulletDataBase current)
                    {
                        return IsTargetShoutotsu(current);
                    }))
                {
                    SetShoutotsuPoint();
                    m_isShoutotsuDone = true;
                    // An evaded hit still sets the flag but skips knockback and explosions, and
                    // the bullets fly on.
                    if (!m_attackTurn.IsKaihi)
                    {
                        m_attackTurn.DefPerson.DotAction.KnockBack(GetDamageRate(),
                            m_attackTurn.LeftPerson == m_attackTurn.DefPerson);
                        m_vtExplosionEffect2.ForEach(delegate(BulletDataBase ef)
                        {
                            ef.CenterX = m_dwShoutotsuX;
                            ef.CenterY = m_dwShoutotsuY;
                            ef.m_dwSizeRate = 1f;
                        });
                    }

                    // Bullets whose effects have already finished are dropped at the moment of the
                    // hit.
                    m_vtCurrentBullet.RemoveAll(delegate(BulletDataBase bu) { return bu.IsEnd(); });
                }

                if (m_isShoutotsuDone && !m_attackTurn.IsKaihi)
                {
                    m_vtExplosionEffect2.ForEach(delegate(BulletDataBase ef)
                    {
                        ef.Move(ref m_vtExplosionEffect2);
                        ef.MoveBullet(m_sKey + "_explosion2_" + m_vtExplosionEffect2.IndexOf(ef));
                    });
                    m_vtExplosionEffect2.RemoveAll(delegate(BulletDataBase ef) { return ef.IsEnd(); });
                }

                // Scheduled changes apply before MoveSpecial and the move, so a change for frame n
                // affects that frame's step.
                MoveChange();
                MoveSpecial();
                MoveBullet();
            }

            m_dwCnt++;
        }

        /// <summary>
        /// Constant rate shared by explosion sizing, knockback and the explosion effect draw.
        /// </summary>
        protected float GetDamageRate()
        {
            return 0.1f;
        }

        /// <summary>
        /// Draws nothing during the start delay. Explosion objects are drawn at the recorded hit
        /// point shifted by vecDiff, and only after a hit that was not evaded.
        /// </summary>
        public virtual void Draw(Vector2 vecDiff)
        {
            if (m_dwCnt >= 0)
            {
                Draw(m_sKey, m_vtCurrentBullet, vecDiff);
                if (m_isShoutotsuDone && !m_attackTurn.IsKaihi)
                {
                    m_vtExplosionEffect.ForEach(delegate(Effect2DItemEx ef)
                    {
                        // Fixed 100 by 100 square centered on the hit point; a hit at (300, 200)
                        // gives a rectangle whose corner is at (250, 150).
                        float num = 100f;
                        Rect rect = new Rect(m_dwShoutotsuX - num / 2f, m_dwShoutotsuY - num / 2f, num, num);
                        rect.x += vecDiff.x;
                        rect.y += vecDiff.y;
                        GameObject gameObject = ef.Draw(
                            m_sKey + "_effect_" + m_vtExplosionEffect.IndexOf(ef),
                            rect,
                            1f,
                            Vector3.zero,
                            EffectMoveType.E_ONCESAISEI,
                            GetDamageRate());
                        // The same object can come back every frame, so it is recorded only once
                        // by name.
                        if (!m_vtWidgetExplosion.ContainsKey(gameObject.name))
                        {
                            m_vtWidgetExplosion.Add(gameObject.name, gameObject);
                        }
                    });
                    m_vtExplosionEffect2.ForEach(delegate(BulletDataBase ef)
                    {
                        GameObject gameObject2 = ef.Draw(
                            m_sKey + "_explosion2_" + m_vtExplosionEffect2.IndexOf(ef),
                            vecDiff);
                        if (gameObject2 != null && !m_vtWidgetExplosion.ContainsKey(gameObject2.name))
                        {
                            m_vtWidgetExplosion.Add(gameObject2.name, gameObject2);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// True once the delay is over while bullets remain; check it before reading DispCenter.
        /// </summary>
        public bool IsDisp
        {
            get { return m_dwCnt >= 0 && m_vtCurrentBullet.Count > 0; }
        }

        /// <summary>
        /// Mean center of the live bullets; Enumerable.Average throws on an empty list.
        /// </summary>
        public Vector2 DispCenter
        {
            get
            {
                return new Vector2(m_vtCurrentBullet.Average(b => b.CenterX), m_vtCurrentBullet.Average(b => b.CenterY));
            }
        }

        /// <summary>
        /// Draws bullets until a hit that was not evaded, after which only explosions show, and
        /// drops bullets whose effects have ended. The key counter follows list order, so the keys
        /// match those MoveBullet builds from indexes.
        /// </summary>
        protected virtual void Draw(string sKey, List<BulletDataBase> bulletDataList, Vector2 vecDiff)
        {
            if ((!m_isShoutotsuDone || m_attackTurn.IsKaihi) && !IsEnd())
            {
                int num = 0;
                foreach (BulletDataBase bulletDataBase in bulletDataList)
                {
                    GameObject gameObject = bulletDataBase.Draw(sKey + "_bullet_" + num, vecDiff);
                    if (gameObject != null && !m_vtWidgetBullet.ContainsKey(gameObject.name))
                    {
                        m_vtWidgetBullet.Add(gameObject.name, gameObject);
                    }

                    num++;
                }

                bulletDataList.RemoveAll(delegate(BulletDataBase his) { return his.IsEnd(); });
            }
        }

        /// <summary>
        /// Speed is replaced only when positive, so 0 keeps the loaded speed. The direction always
        /// replaces the aim set by the constructor.
        /// </summary>
        public virtual void SetInitialStart(int dwCnt, int dwEndNum, float dwSpeed, Vector3 rotation)
        {
            foreach (BulletDataBase item in m_vtCurrentBullet)
            {
                if (dwSpeed > 0f)
                {
                    item.m_dwSpeed = dwSpeed;
                }

                item.m_rotation = rotation;
            }

            SetInitialStart(dwCnt, dwEndNum);
        }

        /// <summary>
        /// Offsets are relative to the shooter center, with x mirrored for a right-side shooter.
        /// With a center x of 200 and x of 30, a left shooter starts at 230 and a right one at 170;
        /// y is never mirrored.
        /// </summary>
        public virtual void SetInitialXY(float x, float y)
        {
            foreach (BulletDataBase item in m_vtCurrentBullet)
            {
                if (m_isLeft)
                {
                    item.CenterX = (m_motoRect.xMin + m_motoRect.xMax) / 2f + x;
                }
                else
                {
                    item.CenterX = (m_motoRect.xMin + m_motoRect.xMax) / 2f - x;
                }

                item.CenterY = (m_motoRect.yMin + m_motoRect.yMax) / 2f + y;
            }
        }

        /// <summary>
        /// A negative dwCnt delays the start by that many Move calls.
        /// </summary>
        public virtual void SetInitialStart(int dwCnt, int dwEndNum)
        {
            m_dwCnt = dwCnt;
            m_dwEndNum = dwEndNum;
        }

        /// <summary>
        /// The shot is finished in three cases. The counter reaches the end frame. Or, after a hit
        /// that was not evaded, both explosion lists have ended, which is immediate if both are
        /// empty. Or, after an evaded hit, all bullets are outside the attack screen, which is also
        /// immediate with no bullets.
        /// </summary>
        public bool IsEnd()
        {
            return m_dwCnt >= m_dwEndNum ||
                   (m_isShoutotsuDone && !m_attackTurn.IsKaihi &&
                    m_vtExplosionEffect.All(delegate(Effect2DItemEx ef)
                    {
                        return ef.IsEnd;
                    }) && m_vtExplosionEffect2.All(delegate(BulletDataBase ef)
                    {
                        return ef.IsEnd();
                    })) ||
                   m_isShoutotsuDone && m_attackTurn.IsKaihi && m_vtCurrentBullet.All(delegate(BulletDataBase bu)
                   {
                       return bu.IsOutOfAttackGamen();
                   });
        }

        /// <summary>
        /// Destroys the recorded bullet UI objects, forgets them, then lets each bullet release its
        /// own resources.
        /// </summary>
        public void DestoryBullets()
        {
            NGUI2D.DestoryUITexture(m_vtWidgetBullet.Values.ToList());
            m_vtWidgetBullet.Clear();
            m_vtCurrentBullet.ForEach(delegate(BulletDataBase b) { b.Destory(); });
        }

        public void DestoryExplosion()
        {
            NGUI2D.DestoryUITexture(m_vtWidgetExplosion.Values.ToList());
            m_vtExplosionEffect2.ForEach(delegate(BulletDataBase ex) { ex.Destory(); });
        }

        /// <summary>
        /// Counts a hit when the bullet's center, or the midpoint between it and the same index in
        /// the latest snapshot, is inside the target rectangle. The midpoint catches a fast bullet
        /// that skips over a narrow target: moving from x 90 to 130 past a target spanning 100 to
        /// 120, the midpoint 110 is inside.
        /// </summary>
        protected bool IsTargetShoutotsu(BulletDataBase m_currentBullet)
        {
            int current = m_vtCurrentBullet.IndexOf(m_currentBullet);
            return m_targetRect.Contains(new Vector2(m_currentBullet.CenterX, m_currentBullet.CenterY)) ||
                   m_vvtHistoryBulletDisp.Count > 0 && m_vvtHistoryBulletDisp.Last().Count > current &&
                   m_targetRect.Contains(new Vector2(
                       (m_currentBullet.CenterX + m_vvtHistoryBulletDisp.Last()[current].CenterX) / 2f,
                       (m_currentBullet.CenterY + m_vvtHistoryBulletDisp.Last()[current].CenterY) / 2f));
        }
    }
}
