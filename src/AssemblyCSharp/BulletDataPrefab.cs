/*
 * Represents one bullet whose look is a prefab particle effect. The constructor records the effect
 * name, camera number, size and destroy time. Draw creates the effect GameObject on its first call
 * and applies rotation and colour. MoveBullet then repositions or resizes that object on each
 * call. IsEnd becomes true once the object has been created and later destroyed. Reproduce appends
 * a copy to a list: it builds the copy through the name-based constructor, then calls CopyFrom.
 * The shared state is m_isInit together with m_Prefab.m_effectGameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
   public class BulletDataPrefab : BulletDataBase
    {
        /// <summary>
        /// Set by the first Draw that creates the effect. It stops the effect from being recreated
        /// after it is destroyed, and it lets IsEnd tell "not created yet" apart from "already
        /// gone".
        /// </summary>
        protected bool m_isInit;
        private Effect2Data m_effectData;
        protected PrefabEffect m_Prefab;

        /// <summary>
        /// Passed to MakeEffect when the effect object is created. The copy constructor does not
        /// copy it, so copies built that way keep 60.
        /// </summary>
        protected float m_destoryTime = 60;

        /// <summary>
        /// Takes the source's base state, effect data and prefab. m_isInit and m_destoryTime keep
        /// their field defaults.
        /// </summary>
        public BulletDataPrefab (BulletDataPrefab copyMoto)
            : base(copyMoto)
        {
           m_effectData = copyMoto.m_effectData;      
            m_Prefab = copyMoto.m_Prefab;
        }

        public BulletDataPrefab(string sEffectPrehabName,float dwSize, float dwAlpha,int cameraNum,float destoryTime)
        {
            m_dwAlpha = dwAlpha;
            m_dwBaseSize = dwSize;
            m_dwSizeRate = 1f;


             // minSizeRate reads m_dwBaseSize, so it must be assigned above this line. A size of 2
             // gives the prefab a rate of 0.5.
             m_Prefab = new PrefabEffect(sEffectPrehabName, minSizeRate,cameraNum,1);
         
              m_dwWidth = 100;
            m_dwHeight = 100;

           
            m_effectData = new Effect2Data(sEffectPrehabName, cameraNum);
            m_destoryTime = destoryTime;
        }

        protected float minSizeRate
        {
            // This is the inverse of the base size: a size of 4 gives 0.25. Float division by a
            // size of 0 gives Infinity and does not throw.
            get { return (1f/this.m_dwBaseSize); }
        }

        public override void Destory()
        {
           GameObject.Destroy(m_Prefab.m_effectGameObject);
        }

        public override void Reproduce(ref List<BulletDataBase> vtBulletDataBase)
        {
            // No copy is made once the effect has finished or the bullet has left the attack area.
            if (IsEnd() || IsOutOfAttackGamen())
            {
                return;
            }
            if (vtBulletDataBase == null)
                return;

             // The copy gets its own PrefabEffect and Effect2Data from the name-based constructor.
             // CopyFrom(this) then brings over this bullet's remaining state.
             BulletDataPrefab copyBullet = new BulletDataPrefab(m_effectData.m_effectName, this.m_dwBaseSize, m_dwAlpha, this.m_effectData.m_dwCameraNum, m_destoryTime);
             copyBullet.CopyFrom(this);

            vtBulletDataBase.Add(copyBullet);
        }

        public override void MoveBullet(string sKey)
        {
             if (m_Prefab.m_effectGameObject != null)
             {

                 ParticleSystem particleSystem =m_Prefab.m_effectGameObject.GetComponent<ParticleSystem>();
                 // && binds tighter than ||. The test is therefore "a root ParticleSystem that
                 // loops" or "m_isMovable == 1". Any other effect is only resized and stays where
                 // it was created.
                 if (particleSystem != null && particleSystem.loop ||m_isMovable == 1)
                 {
                      // The position is the bullet centre plus the camera's default offset. The
                      // size follows minSizeRate.
                      m_Prefab.Move(m_dwCenterX + AttackAnimeCamera.CameraDefVector2.x, m_dwCenterY + AttackAnimeCamera.CameraDefVector2.y, minSizeRate, m_dwAlpha);
                      this.SetRotation();
                 }
                 else
                 {
                     m_Prefab.SetSize(minSizeRate);
                 }
             }
        }

          public override void SetPropterty(UnityEngine.Color color,int isMulti,int isReverse,int isMove)
        {
            this.m_color = color;
            // A negative argument leaves that stored flag unchanged. Draw passes the current flags
            // back in, so they stay the same there.
            if (isMulti >= 0)
            m_isMulti = isMulti;
            if (isReverse >= 0)
            m_isReverse = isReverse;
            if (isMove >= 0)
            m_isMovable = isMove;

            if (m_Prefab != null && m_Prefab.m_effectGameObject != null)
            {
                // Every ParticleSystem in the hierarchy, the root included, gets the colour. The
                // multiply shader is swapped in only when isMulti is 1.
                var psList = m_Prefab.m_effectGameObject.GetComponentsInChildren<ParticleSystem>().ToList();

                psList.ForEach(ps =>
                    {

                        ps.startColor = this.m_color;

                        if (isMulti == 1)
                        {
                            ps.renderer.material.shader = Shader.Find("Particles/Multiply");

                        }
                            
                    });
            }


        }

          protected void SetRotation()
          {
              // Only effects named exactly "Torch(Blue)" or "Torch" are rotated. The x angle is
              // m_rotation.x * 90 + 90, so x = 0 gives (90, 90, 0) and x = 1 gives (180, 90, 0).
              switch (this.m_effectData.m_effectName)
              {


                  case "Torch(Blue)":
                  case "Torch":
                      var rot  = new Vector3(m_Prefab.m_effectGameObject.transform.rotation.x, m_Prefab.m_effectGameObject.transform.rotation.y, 0);
                      m_Prefab.m_effectGameObject.transform.rotation = Quaternion.Euler(new Vector3(m_rotation.x * 90 + 90, 90, 0));
                      break;

                  default:
                      break;
              }
          }

        public override GameObject Draw(string sKey, Vector2 vecDiff)
        {
            // Creation happens only once: after m_isInit is set, a destroyed effect is not
            // rebuilt.
            if (m_Prefab.m_effectGameObject == null && m_isInit == false)
            {
                m_isInit = true;
                  m_Prefab.m_effectGameObject = this.m_Prefab.MakeEffect(this.m_effectData.m_effectName, m_dwCenterX + vecDiff.x, m_dwCenterY + vecDiff.y, this.m_destoryTime);

                if (m_baseRotation != Vector3.zero)
                {
                    // The starting vector holds the quaternion's raw x and y components, not Euler
                    // angles. It is scaled by 90, gets 180 added on z for reversed bullets moving
                    // left, and then the base rotation is added.
                    var rot  = new Vector3(m_Prefab.m_effectGameObject.transform.rotation.x, m_Prefab.m_effectGameObject.transform.rotation.y, 0);
                    rot *= 90;
                    if (m_rotation.x < 0 && m_isReverse == 1)
                        rot.z += 180;
                    m_Prefab.m_effectGameObject.transform.rotation = Quaternion.Euler(rot + m_baseRotation);
                }

                // Colour and flags are reapplied only when a non-white colour was set.
                if (m_color != Color.white)
                {
                    this.SetPropterty(this.m_color, this.m_isMulti, this.m_isReverse, this.m_isMovable);
                }
            }
                return m_Prefab.m_effectGameObject as GameObject;
        }

        public override bool IsEnd()
        {
            // Returns false before the first Draw, even when no object exists yet.
            return m_isInit == true && m_Prefab.m_effectGameObject == null;
        }


    }
}
