/*
 * Builds the IMGUI text and box styles that dialogs and number displays share, and keeps them in
 * static fields. Init must run once before any field or helper is used; until then the style
 * fields are null. Init makes one base style and derives most other styles from it or from each
 * other by copying and then changing alignment, color, size, padding or background. That base
 * style is centered, has a background texture loaded from Resources, and uses the same text color
 * that OrangeColor returns. Because of this chaining, the order of statements decides what each
 * style inherits. Each helper method returns a new GUIStyle built from one of these styles or from
 * the current skin's box.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// ダイアログウィンドウなどに使用されるSkin
    /// </summary>
    public class SkinClass
    {
        /// <summary>
        /// 数字用のGuiStyle
        /// </summary>
        public static GUIStyle GuiStyleNumBase;

        public static GUIStyle GuiStyleNumBaseLeft;

        public static GUIStyle GuiStyle1;
        public static GUIStyle GuiStyle1NoBack;

        public static GUIStyle GuiShikakuTitle;

        public static GUIStyle GuiStyle1NoBackRight;
        public static GUIStyle GuiStyle1NoBackLeft;
        public static GUIStyle GuiStyle1NoBackWhiteUpperLeft;
        public static GUIStyle GuiStyle1NoBackUpperLeft;

        public static GUIStyle GuiStyle1Left;

        public static GUIStyle GuiStyle1Red;
        public static GUIStyle GuiStyle1White;
        public static GUIStyle GuiStyle1WhiteLeft;
        public static GUIStyle GuiStyle1WhiteRight;
        public static GUIStyle GuiStyle1WhiteNoBack;
        public static GUIStyle GuiStyle1WhiteNoBackRight;
        public static GUIStyle GuiStyle1WhiteNoBackLeft;
        public static GUIStyle GuiStyle1RedNoBackLeft;
        public static GUIStyle GuiFontSize;
        public static GUIStyle GuiStyleBoxTitle;


        public static RectOffset RectOffset3 = new RectOffset(3, 3, 3, 3);
        public static RectOffset RectOffset20 = new RectOffset(20, 20, 20, 20);

        static bool isInit = false;

        static public bool IsInit
        {
            get { return isInit; }
        }

        /// <summary>
        /// Each read builds a new Color with the same three components that Init gives baseStyle's
        /// text.
        /// </summary>
        static public Color OrangeColor
        {
            get
            {
                return new Color(
                    0.96862745f,
                    0.70980394f,
                    0.31764707f
                    );
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        static public void Init(GUISkin customSkin)
        {
            // baseStyle is a blank style, not a copy of customSkin, so apart from what is set
            // below it keeps GUIStyle defaults.
            GUIStyle baseStyle = new GUIStyle();

            baseStyle.alignment = TextAnchor.MiddleCenter;
            baseStyle.normal.background = (Texture2D)Resources.Load("others/label2");
            baseStyle.normal.textColor = new Color(
                0.96862745f,
                0.70980394f,
                0.31764707f
                );

            SkinClass.GuiStyle1 = baseStyle;
            // GuiStyle1 is the same object as baseStyle, so this also sets fontSize 20 on
            // baseStyle. Every later copy of baseStyle (Left, Red, White and their descendants)
            // therefore starts at 20.
            GuiStyle1.fontSize = 20;
            SkinClass.GuiStyle1NoBack = new GUIStyle(GuiStyle1);
            SkinClass.GuiStyle1NoBack.normal.background = null;
            // This copy is taken after the size change above, so it starts at 20 before being
            // raised to 25.
            SkinClass.GuiStyle1Left = new GUIStyle(baseStyle);
            SkinClass.GuiStyle1Left.alignment = TextAnchor.MiddleLeft;
            GuiStyle1Left.fontSize = 25;

            // The title box comes from the passed skin's box style, so customSkin must not be
            // null.
            SkinClass.GuiStyleBoxTitle = new GUIStyle(customSkin.box);
            SkinClass.GuiStyleBoxTitle.alignment = TextAnchor.UpperCenter;
            // With UpperCenter alignment, this top padding pushes the title text 12 pixels down
            // from the box edge.
            SkinClass.GuiStyleBoxTitle.padding.top = 12;
            SkinClass.GuiStyleBoxTitle.normal.textColor = Color.yellow;
            SkinClass.GuiStyleBoxTitle.fontSize = 20;

            SkinClass.GuiStyle1Red = new GUIStyle(baseStyle);
            SkinClass.GuiStyle1Red.normal.textColor = Color.red;

            SkinClass.GuiStyle1White = new GUIStyle(baseStyle);
            SkinClass.GuiStyle1White.normal.textColor = Color.white;

            // WhiteLeft keeps White's background, size 20 and white text and changes only the
            // alignment.
            SkinClass.GuiStyle1WhiteLeft = new GUIStyle(GuiStyle1White);
            SkinClass.GuiStyle1WhiteLeft.alignment = TextAnchor.MiddleLeft;

            // Copied from WhiteLeft, so its only differences are right alignment and 15 pixels of
            // right padding.
            SkinClass.GuiStyle1WhiteRight = new GUIStyle(GuiStyle1WhiteLeft);
            SkinClass.GuiStyle1WhiteRight.alignment = TextAnchor.MiddleRight;
            SkinClass.GuiStyle1WhiteRight.padding.right = 15;

            SkinClass.GuiFontSize = new GUIStyle();
            SkinClass.GuiFontSize.normal.textColor = Color.white;
            SkinClass.GuiFontSize.fontSize = 24;
            SkinClass.GuiFontSize.alignment = TextAnchor.MiddleCenter;
            SkinClass.GuiFontSize.padding = new RectOffset(0, 0, 0, 0);



            // WhiteNoBack is the root of the white, background-free styles below, including the
            // number styles.
            SkinClass.GuiStyle1WhiteNoBack = new GUIStyle(GuiStyle1White);
            SkinClass.GuiStyle1WhiteNoBack.normal.background = null;

            SkinClass.GuiStyle1WhiteNoBackRight = new GUIStyle(GuiStyle1WhiteNoBack);
            SkinClass.GuiStyle1WhiteNoBackRight.alignment = TextAnchor.MiddleRight;
            SkinClass.GuiStyle1WhiteNoBackRight.padding.right = 12;
            SkinClass.GuiStyle1WhiteNoBackRight.fontSize = 25;

            SkinClass.GuiStyle1NoBackWhiteUpperLeft = new GUIStyle(GuiStyle1WhiteNoBack);
            SkinClass.GuiStyle1NoBackWhiteUpperLeft.alignment = TextAnchor.UpperLeft;

            SkinClass.GuiStyle1NoBackUpperLeft = new GUIStyle(GuiStyle1NoBackWhiteUpperLeft);
            SkinClass.GuiStyle1NoBackUpperLeft.normal.textColor = Color.yellow;

            // The chain baseStyle to GuiStyle1White to WhiteNoBack gives this style size 20, white
            // text and no background. Right alignment and bold are then added.
            SkinClass.GuiStyleNumBase = new GUIStyle(GuiStyle1WhiteNoBack);
            SkinClass.GuiStyleNumBase.alignment = TextAnchor.MiddleRight;
            SkinClass.GuiStyleNumBase.fontStyle = FontStyle.Bold;
            SkinClass.GuiStyleNumBase.border = RectOffset20;

            // This style differs from GuiStyleNumBase only in its left alignment.
            SkinClass.GuiStyleNumBaseLeft = new GUIStyle(GuiStyleNumBase);
            SkinClass.GuiStyleNumBaseLeft.alignment = TextAnchor.MiddleLeft;

            SkinClass.GuiStyle1NoBackLeft = new GUIStyle(GuiStyle1NoBack);
            SkinClass.GuiStyle1NoBackLeft.alignment = TextAnchor.MiddleLeft;

            SkinClass.GuiStyle1NoBackRight = new GUIStyle(GuiStyle1NoBack);
            SkinClass.GuiStyle1NoBackRight.alignment = TextAnchor.MiddleRight;

            SkinClass.GuiShikakuTitle = new GUIStyle(GuiStyle1NoBack);
            SkinClass.GuiShikakuTitle.fontSize = 20;
            SkinClass.GuiShikakuTitle.normal.textColor = new Color(1, (128.0f / 255), 0);
            SkinClass.GuiShikakuTitle.alignment = TextAnchor.MiddleLeft;

            SkinClass.GuiStyle1WhiteNoBackLeft = new GUIStyle(GuiStyle1WhiteNoBack);
            SkinClass.GuiStyle1WhiteNoBackLeft.fontSize = 25;
            SkinClass.GuiStyle1WhiteNoBackLeft.alignment = TextAnchor.MiddleLeft;

            // Copied from WhiteNoBackLeft, so it keeps size 25 and left alignment and swaps only
            // the text color.
            SkinClass.GuiStyle1RedNoBackLeft = new GUIStyle(GuiStyle1WhiteNoBackLeft);
            SkinClass.GuiStyle1RedNoBackLeft.normal.textColor = Color.red;
        }

        /// <summary>
        /// The result keeps GuiStyleNumBase's bold weight and missing background, and the arguments
        /// set the size, color and alignment. The nested initializer sets textColor inside the new
        /// style's normal state rather than replacing that state. For example, (Color.red, 30,
        /// MiddleLeft) gives bold red text of size 30, left-aligned.
        /// </summary>
        static public GUIStyle GetNumberStyle(Color color, int dwFonSize, TextAnchor anchor)
        {
            return new GUIStyle(GuiStyleNumBase)
            {
                fontSize = dwFonSize,
                normal = { textColor = color },
                alignment = anchor
            };
        }

        /// <summary>
        /// 画像を容易くセットするために、GUIStyleを返す
        /// </summary>
        static public GUIStyle GuiBoxTexture(string texPath)
        {
            // GUI.skin is read at each call, so the result follows whichever skin is active. Unity
            // allows reading it only inside OnGUI.
            return new GUIStyle(GUI.skin.box)
            {
                normal = { background = GameStartScript.GetTexture2D(texPath) }
            };
        }


        /// <summary>
        /// Builds on the two-argument overload, then sets the alignment and replaces the font with
        /// the current skin's label font, which also needs OnGUI.
        /// </summary>
        public static GUIStyle GuiStyle1NoBack24(int size, Color color, TextAnchor textAnchor)
        {
            var ret = GuiStyle1NoBack24(size, color);
            ret.alignment = textAnchor;
            ret.font = GUI.skin.label.font;
            return ret;
        }

        public static GUIStyle GuiStyle1NoBack24(int size, Color color)
        {
            return new GUIStyle(SkinClass.GuiStyle1NoBack)
            {
                fontSize = size,
                normal = { textColor = color }
            };
        }

        /// <summary>
        /// Keeps GuiStyle1NoBack's text color, centered alignment and missing background; only the
        /// size changes.
        /// </summary>
        public static GUIStyle GuiStyle1NoBack24(int size)
        {
            return new GUIStyle(SkinClass.GuiStyle1NoBack)
            {
                fontSize = size
            };
        }
    }
}
