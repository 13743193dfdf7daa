/*
 * A debug tool for previewing particle and 2D bullet effects, with its settings kept as editable
 * text. DrawDebug and Draw2DBulletData draw IMGUI text fields that write straight back into the
 * string fields. effectString turns those fields into the effect name followed by "*key=value"
 * options. Move2DEffect spawns bullet data from that string, then moves, reproduces and prunes the
 * spawned bullets on each call. Draw2DEffect renders them under the same "debug"+index names.
 * Draw3DEffect and Press3D spawn 3D effects at the cursor square, and both paths share
 * EffectPrefab.EffectSelectedNum as the selection index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Text;

namespace AssemblyCSharp
{
    public class DebugEffect
    {
        /// <summary>
        /// Bullets spawned by Move2DEffect. Each one is destroyed before it leaves the list, and
        /// the list is passed by ref to Move and MoveRepro.
        /// </summary>
        private List<BulletDataBase> m_vtDebugBulletData = new List<BulletDataBase>();

        /// <summary>
        /// The currently selected effect name, set on each Move2DEffect call and used as the head
        /// of effectString.
        /// </summary>
        public string m_sEffectName;
        /// <summary>
        /// These are kept as strings so GUI.TextField can edit them directly, and they are parsed
        /// only where they are used. Text that is not numeric makes float.Parse or int.Parse throw
        /// at that point.
        /// </summary>
        public string m_debugEffectSize = "1", m_debugEffectRX = "0", m_debugEffectRY="0", m_debugEffectRZ = "0" ,m_debugEffectHeight = "0.5", m_debugEffectLifeTime = "5";
        public string m_debugAlpha = "0.7", m_debugSpeed = "10", m_debugReproduce = "0", m_debugIsMove = "1", m_debugIsMultiply = "0",m_r="255",m_g="255",m_b="255",m_debugReverse = "0";
        
        /// <summary>
        /// With default fields and name "fire" this yields "fire*alpha=0.7", because the alpha
        /// default of 0.7 is not the omitted value 1. Setting size to "2" gives
        /// "fire*size=2*alpha=0.7".
        /// </summary>
        protected string effectString
        {
            get
            {
                StringBuilder work = new StringBuilder(m_sEffectName); 
                if (m_debugEffectSize != "1") work.Append("*size=" + m_debugEffectSize);
                // Only "1" and "1.0" count as full alpha, so "1.00" still emits the option.
                if (m_debugAlpha != "1" && m_debugAlpha != "1.0") work.Append("*alpha=" + m_debugAlpha);
                // If any one channel differs from 255, all three are written as r:g:b, for example
                // "*color=200:255:255".
                if (m_r != "255" || m_g != "255" || m_b != "255") work.Append("*color=" + m_r + ":" + m_g + ":" + m_b);
                if (m_debugReproduce != "0") work.Append("*copy=" + m_debugReproduce);

                if (m_debugEffectRX != "0") work.Append("*x=" + m_debugEffectRX);
                if (m_debugEffectRY != "0") work.Append("*y=" + m_debugEffectRY);
                if (m_debugEffectRZ != "0") work.Append("*z=" + m_debugEffectRZ);

                // This test is inverted: the option appears only for exactly "0", and any other
                // text, even "2", leaves movement on.
                if (m_debugIsMove == "0") work.Append("*move=false");
                if (m_debugEffectLifeTime != "5") work.Append("*life=" + m_debugEffectLifeTime);
                // Any text other than "0" emits the fixed value 1, not the typed text.
                if (m_debugIsMultiply != "0") work.Append("*mul=1");
                if (m_debugReverse != "0") work.Append("*rev=1");
                return work.ToString();
            }
        }

        /// <summary>
        /// IMGUI calls, so this belongs inside an OnGUI pass. It shows the cursor square with its
        /// height to one decimal and the fade state, then the size, rotation, height and lifetime
        /// fields.
        /// </summary>
        public void DrawDebug()
        {
            if (CursorScript.CursorMas != null)
            {
                GUI.Label(new Rect(0, 60, 200, 20), CursorScript.CursorMas.ToString() + "," + CursorScript.CursorMas.MasHeight.ToString("F1"));
            }
            GUI.Label(new Rect(0, 80, 200, 20), GameStartScript.FadeInOutState.ToString() );
            GUI.Label(new Rect(400, 0, 30, 25), "Size");
            m_debugEffectSize = GUI.TextField(new Rect(430, 0, 25, 25), m_debugEffectSize);
            GUI.Label(new Rect(465, 0, 50, 25), "角度X");
            m_debugEffectRX = GUI.TextField(new Rect(500, 0, 25, 25), m_debugEffectRX);
            GUI.Label(new Rect(540, 0, 25, 25),"Y");
            m_debugEffectRY = GUI.TextField(new Rect(550, 0, 25, 25), m_debugEffectRY);
            GUI.Label(new Rect(590, 0, 25, 25),"Z");
            m_debugEffectRZ = GUI.TextField(new Rect(600, 0, 25, 25), m_debugEffectRZ);

            GUI.Label(new Rect(650, 0, 40, 25), "Height");
            m_debugEffectHeight = GUI.TextField(new Rect(700, 0, 25, 25), m_debugEffectHeight);
            GUI.Label(new Rect(730, 0, 40, 25), "Time");
            m_debugEffectLifeTime = GUI.TextField(new Rect(760, 0, 25, 25), m_debugEffectLifeTime);

            // A full-screen gray background is drawn only during SKILL_EFFECT when mul is not "0",
            // so multiplied effects can be seen against it.
            if (GameStartScript.GD.EStatus == GameData.STATUS.SKILL_EFFECT)
            {
                if (m_debugIsMultiply != "0")
                { 
                    
                    GameObject BG = NGUI2D.DrawUITexture("debugEffectBG", new Rect(0, 0, Screen.width, Screen.height), "white",true);
                    BG.GetComponent<UISprite>().color = Color.gray;
                }
            }
        }

        /// <summary>
        /// The second row of fields, for the options that only effectString and the 2D path use.
        /// </summary>
        public void Draw2DBulletData()
        {
            
            GUI.Label(new Rect(340, 0, 30, 25),"alpha");
            m_debugAlpha = GUI.TextField(new Rect(370, 0, 25, 25), m_debugAlpha);

            GUI.Label(new Rect(220, 30, 30, 25), "Rev");
            m_debugReverse = GUI.TextField(new Rect(250, 30, 30, 25), m_debugReverse);
            GUI.Label(new Rect(280, 30, 30, 25), "mul");
            m_debugIsMultiply = GUI.TextField(new Rect(310, 30, 30, 25), m_debugIsMultiply);
            GUI.Label(new Rect(340, 30, 30, 25), "move");
            m_debugIsMove = GUI.TextField(new Rect(370, 30, 30, 25), m_debugIsMove);
            GUI.Label(new Rect(400, 30, 30, 25), "色r");
            m_r = GUI.TextField(new Rect(425, 30, 30, 25), m_r);
            GUI.Label(new Rect(460, 30, 30, 25), "色g");
            m_g = GUI.TextField(new Rect(485, 30, 30, 25), m_g);
            GUI.Label(new Rect(520, 30, 30, 25), "色b");
            m_b = GUI.TextField(new Rect(545, 30, 30, 25), m_b);
            GUI.Label(new Rect(580, 30, 30, 25), "速度");
            m_debugSpeed = GUI.TextField(new Rect(610, 30, 30, 25), m_debugSpeed);
            GUI.Label(new Rect(640, 30, 30, 25), "生成");
            m_debugReproduce = GUI.TextField(new Rect(670, 30, 30, 25), m_debugReproduce);

            // The return value is discarded, so this field only displays the current effect
            // string, and any edits typed into it are lost.
            GUI.TextField(new Rect(100, 60, 660, 25),effectString);
        }

        public void Press3D(string effectName)
        {
            // Rotations go through int.Parse, so an entry such as "1.5" throws. Size, lifetime and
            // height accept decimals.
            EffectPrefab.SetEffect3D(effectName, CursorScript.CursorMas, float.Parse(m_debugEffectSize), new UnityEngine.Vector3(int.Parse(m_debugEffectRX), int.Parse(m_debugEffectRY), int.Parse(m_debugEffectRZ)), float.Parse(m_debugEffectLifeTime), float.Parse(m_debugEffectHeight), false, Color.white);
        }

        public void Draw3DEffect()
        {
            // Move2DEffect lets the shared index run past ParticleList into the 2D list. Passing a
            // step of 0 with ParticleList's bounds, before the index is read, keeps that indexing
            // inside ParticleList.
            CommonFunctions.NumUp(ref EffectPrefab.EffectSelectedNum, 0, 0, EffectPrefab.ParticleList.Count-1);
            
            string effectName =    EffectPrefab.ParticleList[EffectPrefab.EffectSelectedNum];

            // Because this is an else-if, Shift+left/right does nothing in a frame where button 1
            // is also pressed.
            if (InputKey.IsButton1Down)
            {
                Press3D(effectName);
            }
            else if (Input.GetKey(KeyCode.LeftShift))
            {
                if (InputKey.IsLeftDown) CommonFunctions.NumUp(ref EffectPrefab.EffectSelectedNum, -1, 0, EffectPrefab.ParticleList.Count-1, true);
                if (InputKey.IsRightDown) CommonFunctions.NumUp(ref EffectPrefab.EffectSelectedNum, 1, 0, EffectPrefab.ParticleList.Count-1 , true);
            }

            NGUI2D.DrawUILabel("effectDebug", new Rect(50, 0, 200, 25), effectName);
        }

        public void Move2DEffect()
        {
            // The index covers both lists in turn. With 10 3D effects, an index of 12 selects
            // ParticleList2D[2].
            if (EffectPrefab.ParticleList.Count > EffectPrefab.EffectSelectedNum)
            {
                m_sEffectName = EffectPrefab.ParticleList[EffectPrefab.EffectSelectedNum];
            }
            else
            {
                m_sEffectName = EffectPrefab.ParticleList2D[-EffectPrefab.ParticleList.Count +EffectPrefab.EffectSelectedNum];            
            }

            if (InputKey.IsButton1Down)
            {
                // Each spawn uses a fixed 150x150 box centred at (150,300), a speed taken from the
                // field, and an x-axis rotation.
                BulletDataBase object1 = EffectData.GetBulletData(effectString, 2, EffectMoveType.E_ONCESAISEI_LOOP);
                object1.CenterX = 150;
                object1.CenterY = 300;
                object1.m_dwWidth = 150;
                object1.m_dwHeight = 150;
                object1.m_dwSpeed = float.Parse(m_debugSpeed);
                object1.m_rotation = new UnityEngine.Vector3(1, 0, 0);
                m_vtDebugBulletData.Add(object1);
            }

            // Space hides all drawing and destroys every spawned bullet before clearing the list.
            if (InputKey.IsButtonSpaceDown)
            {
                NGUI2D.UpdateDrawOff();
                m_vtDebugBulletData.ForEach(v =>{ v.Destory(); });
                m_vtDebugBulletData.Clear();
            }

            // Each label is built from the bullet's current list position, matching the names
            // Draw2DEffect uses. Movement runs over every bullet before any reproduction.
            m_vtDebugBulletData.ForEach(m => { m.Move(ref m_vtDebugBulletData); m.MoveBullet("debug" + m_vtDebugBulletData.IndexOf(m)); });
            m_vtDebugBulletData.ForEach(m => { m.MoveRepro(ref m_vtDebugBulletData); });

            if (InputKey.IsLeftDown) CommonFunctions.NumUp(ref EffectPrefab.EffectSelectedNum, -1, 0, EffectPrefab.ParticleList.Count + EffectPrefab.ParticleList2D.Count -1, true);
            if (InputKey.IsRightDown) CommonFunctions.NumUp(ref EffectPrefab.EffectSelectedNum, 1, 0, EffectPrefab.ParticleList.Count + EffectPrefab.ParticleList2D.Count  -1, true);

            // Destroy has to run before RemoveAll, because once an ended bullet leaves the list
            // nothing holds it to destroy.
            m_vtDebugBulletData.Where(m => m.IsEnd()).ToList().ForEach(m => { m.Destory(); });
            m_vtDebugBulletData.RemoveAll(m => { return m.IsEnd(); });
            
            NGUI2D.DrawUILabel("effectDebug", new Rect(100, 0, 200, 25), m_sEffectName);
        }

        public void Draw2DEffect()
        {
                // Draws each bullet with no offset, under the same index-based names that
                // Move2DEffect used.
                m_vtDebugBulletData.ForEach(m =>{m.Draw("debug"+m_vtDebugBulletData.IndexOf(m),new Vector2(0,0)); });
        }
    }
}
