/*
 * Runs the title screen. It builds the menu buttons once, moves a cursor over them, animates the
 * logo and background effects, and ends after a confirm press once the fade-out has completed and
 * the fade state returns to E_FADE_IN. Move drives everything per frame through NGuiUpdate, and
 * GuiDraw only adds debug output. The menu has an extra first entry only when a suspend save
 * exists, which shifts the mapping between the cursor and the button list. A pending update
 * Confirm, if set, takes over Move until it finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace AssemblyCSharp
{
    public class Title
    {
        /// <summary>
        /// Compared as a string with the fetched remote version, not parsed as a number.
        /// </summary>
        public static string CurrentVersion = "1.11e";
        /// <summary>
        /// Cursor index: 0 is the suspend entry, 1 continue, 2 new game, 3 options, matching the
        /// red initial colours in NGuiUpdate. Callers read it through TitleCnt.
        /// </summary>
        int m_dwTitleCnt;

        bool m_isClicked;
        bool m_isEnd;

        Rect chuudanRect;
        Rect continueRect;
        Rect startRect;
        Rect optionRect;
        bool m_isChuudan;
        
        Confirm m_tUpdateConfirm;

        string m_isNewVersion;

        bool m_isDispButton = false;

        GameObject logo = null;

        DebugEffect debugEffect = new DebugEffect();

        List<TextureItem> m_vtButtonList = new List<TextureItem>();
         
        /// <summary>
        /// Static, so it is shared across Title instances. It is cleared on the confirm press.
        /// </summary>
        static List<BulletDataBase> effectList = new List<BulletDataBase>();

        public int TitleCnt
        {
            get
            {
                return m_dwTitleCnt;
            }
        }

        public bool IsEnd
        {
            get
            {
                return m_isEnd;
            }
        }

        /// <summary>
        /// When a newer version is reported, it ensures a folder under the local application data
        /// directory and writes the current working directory to an ini file there. That file is
        /// written only if it does not already exist. It then creates the confirm message that Move
        /// displays until it closes.
        /// </summary>
        private void UpdateProcess()
        {
            if (IsCheckNewVersion())
            {
                string folderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "keihu";

                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                string filePath = folderPath + Path.DirectorySeparatorChar + "keihuPatch.ini";

                if (File.Exists(filePath) == false)
                {
                    using (StreamWriter sw = File.CreateText(filePath))
                    {
                        sw.Write(Environment.CurrentDirectory);
                    }
                }

                m_tUpdateConfirm = new Confirm("新しいパッチ" + m_isNewVersion + "がでています");
            }
        }

        private bool IsCheckNewVersion()
        {
            m_isNewVersion = GetNewestVersionString();
            Debug.Log(m_isNewVersion);

            // Culture-sensitive string ordering. A failed fetch returns an empty string, which
            // sorts before "1.11e", so no update is offered.
            int dateTimeCompareResult = CurrentVersion.CompareTo(m_isNewVersion);

            return (dateTimeCompareResult < 0);
        }

        /// <summary>
        /// Returns the first line of the remote version file, choosing the file by game title. Any
        /// exception, or a null stream, yields an empty string.
        /// </summary>
        private string GetNewestVersionString()
        {
            try
            {
                string getURL = "http://patch-server.example/keihu/newpatch/ver.txt";

                if (Global.G_dwGameTitle == 1)
                {
                    getURL = "http://patch-server.example/keihu_Chirno/newpatch/ver.txt";
                }

                WebRequest webR = WebRequest.Create(getURL);

                using (WebResponse webResponse = webR.GetResponse())
                using (Stream responseStream = webResponse.GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        StreamReader sR = new StreamReader(responseStream);
                        string retString = sR.ReadLine();
                        return retString;
                    }
                }

            }
            catch (Exception)
            {
                // 何のエラーが起きても、とりあえず無視
            }

            return string.Empty;
        }

        public Title()
        {
            QualitySettings.SetQualityLevel(Global.setting3.QualityLevel, true);

            // The four menu rows are stacked 30 pixels apart, starting 130 pixels below screen
            // centre.
            chuudanRect = new Rect(Screen.width / 2 - 150, Screen.height / 2 + 130, 300, 30);
            continueRect = chuudanRect;
            continueRect.y += 30;

            startRect = chuudanRect;
            startRect.y += 60;

            optionRect = chuudanRect;
            optionRect.y += 90;

            // A slot-0 save file marks a suspended game and enables the extra first menu entry.
            if (File.Exists(CommonFunctions.GetGameDataPath("savedata") + "/0.dat"))
            {
                m_isChuudan = true;
            }

            if (Global.G_dwGameTitle == 0)
            {
                GameStartScript.GD.AudioSound.PlayAsBGM("Opening_Theme", 0f);
            }
            else
            {
                GameStartScript.GD.AudioSound.PlayAsBGM("おてんば恋娘",0f);
            }

            // The quality level above is applied from Global.setting3 before this load runs.
            Setting3Save.Load();
        }


        /// <summary>
        /// For each folder under the portrait resources, it rewrites List.txt with the variant
        /// suffix of each file named after that folder. For example, folder "Abc" with file
        /// "Abc_2.png" writes "_2". The file name is cut at the last backslash and the suffix at
        /// the first dot.
        /// </summary>
        protected void SetSabunList()
        {
            string sPath = "Assets/Resources/CharaTatie/";

            var dirList = Directory.GetDirectories(sPath).ToList();

            foreach (string st in dirList)
            {
                string sName = st.Substring(st.LastIndexOf('/') + 1).ToString();
                var fileList = Directory.GetFiles(st).ToList();

                using (FileStream fs = File.Open(st + "/List.txt", FileMode.Create, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    Debug.Log(sName + " ok");
                    fileList.ForEach(f =>
                        {
                            f = f.Substring(f.LastIndexOf('\\') + 1);
                            if (f.StartsWith(sName))
                            {
                                f = f.Substring(sName.Length);
                                f = f.Substring(0, f.IndexOf('.'));
                                sw.WriteLine(f);
                            }
                        }
                     );
                }
            }
        }


        public void Move()
        {
            // The previous cursor is kept so buttons are recoloured only on frames where it
            // changed.
            int backTitleCnt = m_dwTitleCnt;

            // After the press, the title ends on the first frame the fade state is E_FADE_IN.
            if (m_isClicked == true)
            {
                // ボタンをクリックしたら
                if (m_isEnd == false && GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN)
                {
                    // 自分を消す
                    NGUI2D.UpdateDrawOff();
                    m_isEnd = true;
                }

                return;
            }

            if (m_tUpdateConfirm != null)
            {
                m_tUpdateConfirm.Move();
                m_tUpdateConfirm.Draw();

                if (m_tUpdateConfirm.IsEnd)
                {
                    NGUI2D.UpdateDrawOff();
                    m_tUpdateConfirm = null;
                }
            }
            else
            {
                // ボタンが押されていなかったら
                if (m_isChuudan == true)
                {
                    // うごく値を表示
                    CommonFunctions.NumUpLoop(ref m_dwTitleCnt, 4, true);
                }
                else
                {
                    // Without a suspend save, the cursor is shifted to 0-based for the 3-entry
                    // loop and back again, so it stays within 1 to 3. A starting value of 0 is
                    // clamped to 0 first and therefore becomes at least 1.
                    int titleBuf = m_dwTitleCnt - 1;
                    if (titleBuf < 0)
                    {
                        titleBuf = 0;
                    }
                    CommonFunctions.NumUpLoop(ref titleBuf, 3, true);
                    m_dwTitleCnt = titleBuf + 1;
                }

                // エンターキーが押されたら
                if (InputKey.IsButton0Down)
                {
                    // 画面クリア
                    if (effectList.Count == 2 || Global.G_dwGameTitle == 1)
                    {
                        // Confirm is accepted under game title 0 only once both logo effects
                        // exist. The press destroys the effects and starts the fade-out.
                        effectList.ForEach(ef => ef.Destory());
                        effectList.Clear();

                        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
                        m_isClicked = true;
                    }
                }


                if (backTitleCnt != m_dwTitleCnt)
                {
                    // The button list lacks the suspend entry when there is no save, so indices
                    // move down by one. Moving from continue (1) to new game (2) highlights list
                    // item 1 and resets item 0.
                    int dispTitleCnt = m_dwTitleCnt;
                    int backDispTitleCnt = backTitleCnt;
                    if (!m_isChuudan)
                    {
                        dispTitleCnt--;
                        backDispTitleCnt--;
                    }

                    // This guards the frames before NGuiUpdate has created the buttons.
                    if (dispTitleCnt < m_vtButtonList.Count)
                    {
                        NGUI2D.SetAnimation("title" + m_dwTitleCnt, m_vtButtonList[dispTitleCnt].ObjectHontai, "AnimationObjects", "Button");
                        ((ButtonItem)m_vtButtonList[dispTitleCnt]).SetFontColor(Color.red);

                        if (Global.G_dwGameTitle == 0)
                        {
                            ((ButtonItem)m_vtButtonList[backDispTitleCnt]).SetFontColor(Color.white);
                        }
                        else
                        {
                            ((ButtonItem)m_vtButtonList[backDispTitleCnt]).SetFontColor(Color.cyan);
                        }
                    }
                }

                // ボタンなど画像を表示
                NGuiUpdate();

                // Advances and draws the background effects after the menu is updated. Each call
                // receives the list by reference.
                effectList.ForEach(ef =>
                    {
                        ef.Move(ref effectList);
                        ef.MoveBullet(string.Empty);
                        ef.Draw(string.Empty, Vector2.zero);
                    }
                );
            }
        }

        protected void NGuiUpdate()
        {
            // This pulsing value is used only as the logo's per-frame rotation speed.
            float fUpdateAlpha = (CommonFunctions.GetLoopNum(GameStartScript.MainCnt, 100) / 2 + 56) / 255f;

            // 背景代わり更新
            if (Global.G_dwGameTitle == 0)
            {
                NGUI2D.DrawUITextureAsBackground("title", "titlebase", false, 1, -8);

                // The logo and its two looping effects are created together on the first update,
                // one at the logo centre and one below the bottom edge. Later frames only rotate
                // the logo.
                if (logo == null)
                {
                    Rect titleRect = new Rect(Screen.width / 2 - 170, 30, 340, 340);
                    logo = NGUI2D.DrawUITexture("titleMark", titleRect, "陰陽玉", false, false, 1, -9);

                    BulletDataBase ef1 = EffectData.GetBulletData("Energy Ring*life=0*size=1.4", 8, EffectMoveType.E_ONCESAISEI_LOOP);
                    ef1.CenterX = titleRect.center.x;
                    ef1.CenterY = titleRect.center.y;
                    effectList.Add(ef1);

                    BulletDataBase ef2 = EffectData.GetBulletData("Ground Vortex*life=0*size=4.5", 9, EffectMoveType.E_ONCESAISEI_LOOP);
                    ef2.CenterX = Screen.width / 2;
                    ef2.CenterY = Screen.height + 200;
                    effectList.Add(ef2);
                }
                else
                {
                    logo.transform.Rotate(Vector3.back / 2 * fUpdateAlpha);
                }
            }
            else if (Global.G_dwGameTitle == 1)
            {
                NGUI2D.DrawUITextureAsBackground("title", "チルノtitle", false, 1, -8);
                if (logo == null)
                {
                    // Under game title 1 the logo starts hidden. It is shown with its animation
                    // once MainCnt reaches 60.
                    logo = NGUI2D.DrawUITexture("タイトルロゴ", new Rect(10, 100, 600, 300), "タイトルロゴ");
                    logo.SetActive(false);
                }
                else
                {
                    // アニメーション追加
                    if (!logo.activeSelf && GameStartScript.MainCnt >= 60)
                    {
                        logo.SetActive(true);
                        NGUI2D.SetAnimation("T_タイトルロゴ1", logo, "AnimationObjects", "Logo");
                    }
                }
            }

            // Buttons are created once. Their initial colours mark the entry matching the current
            // cursor in red.
            if (m_isDispButton == false)
            {
                m_isDispButton = true;

                int titleFontSize = 24;
                if (Global.G_dwGameTitle == 1)
                {
                    titleFontSize = 36;
                }

                if (m_isChuudan)
                {
                    string orijina = "中断から";
                    if (Global.G_dwGameTitle == 1)
                    {
                        orijina = "とちゅーから";
                    }

                    // The suspend button exists only with a save, so it is always list item 0 when
                    // present.
                    TextureItem chuudan = NGUI2D.Button("T_中断から", chuudanRect, "button", 0, orijina, titleFontSize, this.m_dwTitleCnt == 0 ? Color.red : (Global.G_dwGameTitle == 0 ? Color.white : Color.cyan));
                    m_vtButtonList.Add(chuudan);
                }

                TextureItem continueButton;
                TextureItem start;
                TextureItem option;

                if (Global.G_dwGameTitle == 0)
                {
                    continueButton = NGUI2D.Button("T_続きから", continueRect, "black", 0, "続きから", titleFontSize, this.m_dwTitleCnt == 1 ? Color.red : Color.white);
                    start = NGUI2D.Button("T_最初から", startRect, "black", 0, "最初から", titleFontSize, this.m_dwTitleCnt == 2 ? Color.red : Color.white);
                    option = NGUI2D.Button("T_環境設定", optionRect, "black", 0, "環境設定", titleFontSize, this.m_dwTitleCnt == 3 ? Color.red : Color.white);
                }
                else
                {
                    continueButton = NGUI2D.Button("T_続きから", continueRect, "black", 0, "つづきから", titleFontSize, this.m_dwTitleCnt == 1 ? Color.red : Color.cyan);
                    start = NGUI2D.Button("T_最初から", startRect, "black", 0, "さいしょから", titleFontSize, this.m_dwTitleCnt == 2 ? Color.red : Color.cyan);
                    option = NGUI2D.Button("T_環境設定", optionRect, "black", 0, "おぷしょん", titleFontSize, this.m_dwTitleCnt == 3 ? Color.red : Color.cyan);
                }

                m_vtButtonList.Add(continueButton);
                m_vtButtonList.Add(start);
                m_vtButtonList.Add(option);

                // The entrance animation is attached to the three fixed buttons but not to the
                // suspend button.
                NGUI2D.SetAnimation("T_中断から1", continueButton.ObjectHontai, "AnimationObjects", "Button");
                NGUI2D.SetAnimation("T_中断から2", start.ObjectHontai, "AnimationObjects", "Button");
                NGUI2D.SetAnimation("T_中断から3", option.ObjectHontai, "AnimationObjects", "Button");
            }

            // 下枠表示
            string sYear = "2012";

            if (Global.G_dwGameTitle == 1)
            {
                sYear = "2013";
            }

            // Footer label centred along the bottom edge, with a year that depends on the game
            // title.
            NGUI2D.DrawUILabel("title_shita", new Rect(Screen.width / 2 - 200, Screen.height - 50, 400, 60), sYear + " sellelin\nこのゲームは上海アリス幻樂団の東方Projectの二次創作ゲームです", 15, Color.black, UIWidget.Pivot.Center, false);

            if (Global.G_dwDebug == 1)
            {
                debugEffect.Move2DEffect();
            }
        }

        /// <summary>
        /// Draws nothing unless debug mode is on.
        /// </summary>
        public void GuiDraw()
        {
            if (Global.G_dwDebug == 1)
            {
                debugEffect.DrawDebug();
                debugEffect.Draw2DEffect();
                debugEffect.Draw2DBulletData();
            }
        }
    }
}
