/*
 * Holds per-bullet state and motion for the shot animations. BulletDataBase keeps position, speed
 * and acceleration, plus a direction vector with its own rate and rate of change. It also keeps
 * size and alpha with per-step changes and a reproduction timer, and Move advances these by one
 * step. BulletData ties that state to an Effect2DItemEx to animate and draw it. BulletDataChange
 * sets its position, speed, acceleration, size and alpha fields to float.MaxValue and its color to
 * (-1, -1, -1), so it can record which properties to overwrite; it draws nothing and never ends.
 */
using System.Collections.Generic;
using Effect;
using UnityEngine;

namespace AssemblyCSharp
{
    public class BulletDataChange : BulletDataBase
    {
        public BulletDataChange(EffectMoveType eEffectType)
        {
            m_dwCenterX = m_dwCenterY = m_a = m_dwSizeRate = m_dwSpeed = m_aSize = m_dwWidth = m_dwHeight = m_dwAlpha =
                float.MaxValue;
            // Flags of -1 keep the defaults, since SetPropterty stores only non-negative flags.
            SetPropterty(new Color(-1f, -1f, -1f), -1, -1, -1);
        }

        public override GameObject Draw(string sKey, Vector2 vecDiff)
        {
            return null;
        }

        public override void MoveBullet(string sKey)
        {
        }

        public override bool IsEnd()
        {
            return false;
        }

        public override void Reproduce(ref List<BulletDataBase> vtBulletDataBase)
        {
        }

        public override void Destory()
        {
        }
    }


    /// <summary>
    /// Bullet drawn through one Effect2DItemEx, with its size, position and color taken from the
    /// base state each frame.
    /// </summary>
    public class BulletData : BulletDataBase
    {
        public Effect2DItemEx m_pBulletEffect;

        protected EffectMoveType m_eEffectType;

        public BulletData(Effect2DItemEx bulletEffect, float alpha, float size, int layer, EffectMoveType eEffectType)
        {
            Init(bulletEffect, alpha, size, layer, eEffectType);
        }

        /// <summary>
        /// Used for the position snapshots; CopyFrom copies the base state and restarts the
        /// reproduction counter.
        /// </summary>
        public BulletData(BulletData copyMoto) : base(copyMoto)
        {
            m_pBulletEffect = copyMoto.m_pBulletEffect;
            m_eEffectType = copyMoto.m_eEffectType;
        }

        /// <summary>
        /// Clears the motion and size fields; with m_dwSizeRate at 1, SizeRate equals the given
        /// base size until the rate changes.
        /// </summary>
        protected void Init(Effect2DItemEx bulletEffect, float alpha, float size, int layer, EffectMoveType eEffectType)
        {
            m_dwCenterX = m_dwCenterY = m_a = m_dwSpeed = m_aSize = m_dwWidth = m_dwHeight = m_dwAlpha = 0f;
            m_pBulletEffect = bulletEffect;
            m_dwAlpha = alpha;
            m_dwDispLayer = layer;
            m_eEffectType = eEffectType;
            m_dwBaseSize = size;
            m_dwSizeRate = 1f;
        }

        /// <summary>
        /// The new bullet keeps the effect, alpha, base size, layer and type, but starts at (0, 0)
        /// with zero speed and size, because Init clears them. Nothing is added when the list is
        /// null.
        /// </summary>
        public override void Reproduce(ref List<BulletDataBase> vtBulletDataBase)
        {
            BulletData bulletData = new BulletData(m_pBulletEffect, m_dwAlpha, m_dwBaseSize, m_dwDispLayer,
                m_eEffectType);
            if (vtBulletDataBase != null)
            {
                vtBulletDataBase.Add(bulletData);
            }
        }

        public override void MoveBullet(string sKey)
        {
            m_pBulletEffect.Move(sKey);
        }

        /// <summary>
        /// Every effect name takes the default branch: the z angle is -90 times the x part of the
        /// direction, so a direction of (0.6, 0.8) gives -54.
        /// </summary>
        protected Vector3 GetObjRotation()
        {
            switch (m_pBulletEffect.EffectName)
            {
                default:
                    return new Vector3(0f, 0f, m_rotation.x * -90f);
            }
        }

        /// <summary>
        /// The rectangle is centered on the bullet and scaled by SizeRate: width 100 with SizeRate
        /// 1.5 gives 150 wide, starting 75 left of the center, then shifted by vecDiff. Color is
        /// applied by key after the effect draws, and a layer of int.MaxValue skips the layer call.
        /// </summary>
        public override GameObject Draw(string sKey, Vector2 vecDiff)
        {
            float num = m_dwWidth * SizeRate;
            float num2 = m_dwHeight * SizeRate;
            Rect rect = new Rect(m_dwCenterX - num / 2f + vecDiff.x, m_dwCenterY - num2 / 2f + vecDiff.y,
                num, num2);
            Vector3 objRotation = GetObjRotation();
            GameObject gameObject =
                m_pBulletEffect.Draw(sKey, rect, m_dwAlpha, m_dwDispLayer, objRotation, m_eEffectType);
            NGUI2D.SetObjColor(sKey, GetColor());
            if (m_dwDispLayer != 2147483647)
            {
                NGUI2D.SetObjLayer(sKey, m_dwDispLayer);
            }

            return gameObject;
        }

        public override bool IsEnd()
        {
            return m_pBulletEffect.IsEnd;
        }

        public override void Destory()
        {
        }
    }

    /// <summary>
    /// Per-bullet state plus the stepping shared by all bullet kinds.
    /// </summary>
    public abstract class BulletDataBase
    {
        protected float m_dwCenterX;

        protected float m_dwCenterY;

        public float m_dwWidth;

        public float m_dwHeight;

        public float m_dwBaseSize = 1f;

        public float m_dwSizeRate = 1f;

        public float m_aSize;

        public float m_dwAlpha;

        public float m_aAlpha;

        /// <summary>
        /// Acceleration, added to m_dwSpeed after each move.
        /// </summary>
        public float m_a;

        public float m_dwSpeed;

        public int m_dwDispLayer;

        public int m_isMovable = 1;

        public int m_isReverse;

        protected Color m_color = Color.white;

        /// <summary>
        /// Direction of travel, scaled by speed each step; m_moveRotate is added to it each step,
        /// and m_aRotate is added to m_moveRotate.
        /// </summary>
        public Vector3 m_rotation = Vector3.zero;

        public Vector3 m_moveRotate = Vector3.zero;

        public Vector3 m_aRotate = Vector3.zero;

        public Vector3 m_baseRotation = new Vector3(0f, 0f, 0f);

        protected int m_isMulti;

        /// <summary>
        /// Steps counted by MoveRepro toward the scaled reproduction time.
        /// </summary>
        protected int m_dwReproCnt;

        protected int m_dwReproTime;

        public BulletDataBase()
        {
        }

        public BulletDataBase(BulletDataBase copyMoto)
        {
            CopyFrom(copyMoto);
        }

        public float CenterX
        {
            get { return m_dwCenterX; }
            set { m_dwCenterX = value; }
        }

        /// <summary>
        /// Left edge of the scaled box; EdgeY gives the top edge the same way.
        /// </summary>
        public float EdgeX
        {
            get { return m_dwCenterX - m_dwWidth * SizeRate / 2f; }
        }

        public float EdgeY
        {
            get { return m_dwCenterY - m_dwHeight * SizeRate / 2f; }
        }

        public float CenterY
        {
            get { return m_dwCenterY; }
            set { m_dwCenterY = value; }
        }

        public float SizeRate
        {
            get { return m_dwBaseSize * m_dwSizeRate; }
        }

        public abstract void Reproduce(ref List<BulletDataBase> vtBulletDataBase);

        public abstract void MoveBullet(string sKey);

        public abstract GameObject Draw(string sKey, Vector2 vecDiff);

        public abstract void Destory();

        public abstract bool IsEnd();

        /// <summary>
        /// Color is always replaced; a negative flag keeps the current value, so -1 means
        /// unchanged.
        /// </summary>
        public virtual void SetPropterty(Color color, int isMulti, int isReverse, int isMove)
        {
            m_color = color;
            if (isMulti >= 0)
            {
                m_isMulti = isMulti;
            }

            if (isReverse >= 0)
            {
                m_isReverse = isReverse;
            }

            if (isMove >= 0)
            {
                m_isMovable = isMove;
            }
        }

        public virtual Color GetColor()
        {
            return m_color;
        }

        /// <summary>
        /// Lower quality levels wait longer before reproducing: a time of 10 becomes 30 at level 0,
        /// 20 at level 1, and stays 10 otherwise.
        /// </summary>
        protected int ReproTimeWithQuality
        {
            get
            {
                if (Global.setting3.QualityLevel == 0)
                {
                    return m_dwReproTime * 3;
                }

                if (Global.setting3.QualityLevel == 1)
                {
                    return m_dwReproTime * 2;
                }

                return m_dwReproTime;
            }
        }

        public void SetReproduceTime(int reprotime)
        {
            m_dwReproTime = reprotime;
        }

        /// <summary>
        /// Fires exactly once, on the step where the counter equals the scaled time; a time of 0
        /// disables it.
        /// </summary>
        public virtual void MoveRepro(ref List<BulletDataBase> vtBulletDataBase)
        {
            m_dwReproCnt++;
            if (m_dwReproTime > 0 && ReproTimeWithQuality == m_dwReproCnt)
            {
                Reproduce(ref vtBulletDataBase);
            }
        }

        /// <summary>
        /// Position uses the speed from before this step's acceleration. With speed 10,
        /// acceleration 2 and direction (1, 0), x grows by 10 and speed becomes 12. Alpha is
        /// stepped through CommonFunctions.NumUpF with m_aAlpha and the bounds 0 and 1.
        /// </summary>
        public virtual void Move(ref List<BulletDataBase> vtBulletDataBase)
        {
            m_dwCenterX += (m_dwSpeed * m_rotation).x;
            m_dwCenterY += (m_dwSpeed * m_rotation).y;
            m_dwSpeed += m_a;
            m_rotation += m_moveRotate;
            m_moveRotate += m_aRotate;
            m_dwSizeRate += m_aSize;
            CommonFunctions.NumUpF(ref m_dwAlpha, m_aAlpha, 0f, 1f);
        }

        /// <summary>
        /// Flags are taken only when non-negative. The reproduction counter restarts at 0, so a
        /// copy runs its own countdown.
        /// </summary>
        protected void CopyFrom(BulletDataBase copyMoto)
        {
            m_dwCenterX = copyMoto.m_dwCenterX;
            m_dwCenterY = copyMoto.m_dwCenterY;
            m_a = copyMoto.m_a;
            m_dwWidth = copyMoto.m_dwWidth;
            m_dwHeight = copyMoto.m_dwHeight;
            m_dwBaseSize = copyMoto.m_dwBaseSize;
            m_dwSizeRate = copyMoto.m_dwSizeRate;
            m_dwSpeed = copyMoto.m_dwSpeed;
            m_aSize = copyMoto.m_aSize;
            m_dwAlpha = copyMoto.m_dwAlpha;
            m_aAlpha = copyMoto.m_aAlpha;
            m_rotation = copyMoto.m_rotation;
            m_moveRotate = copyMoto.m_moveRotate;
            m_aRotate = copyMoto.m_aRotate;
            m_color = copyMoto.m_color;
            if (copyMoto.m_isMulti >= 0)
            {
                m_isMulti = copyMoto.m_isMulti;
            }

            if (copyMoto.m_isReverse >= 0)
            {
                m_isReverse = copyMoto.m_isReverse;
            }

            m_isMovable = copyMoto.m_isMovable;
            m_dwDispLayer = copyMoto.m_dwDispLayer;
            m_baseRotation = copyMoto.m_baseRotation;
            m_dwReproTime = copyMoto.m_dwReproTime;
            m_dwReproCnt = 0;
        }

        /// <summary>
        /// The bounds run from 0 to the screen size scaled by AttackAnimeCamera.Kyori, measured on
        /// the bullet's own coordinates.
        /// </summary>
        public bool IsOutOfAttackGamen()
        {
            float centerX = m_dwCenterX;
            float centerY = m_dwCenterY;
            return centerX < 0f || centerX > Screen.width * AttackAnimeCamera.Kyori || centerY < 0f ||
                   centerY > Screen.height * AttackAnimeCamera.Kyori;
        }

        /// <summary>
        /// Adds the camera offset first, and treats a 150-unit band at the top and bottom as
        /// outside.
        /// </summary>
        public bool IsOutOfGamen()
        {
            float centerX = m_dwCenterX + AttackAnimeCamera.CameraDefVector2.x;
            float centerY = m_dwCenterY + AttackAnimeCamera.CameraDefVector2.y;
            return centerX < 0f || centerX > Screen.width || centerY < 150f || centerY > Screen.height - 150;
        }
    }
}
