/*
 * Shows a pre-battle screen with the current stage's win and lose conditions. The constructor
 * fills a command box with every person's short name. Move handles leaving the person status view,
 * paging with R/L and moving the box. Draw shows either the person status or the conditions panel.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class ButaiList : UnitJunbiBase
    {
        UnitCommandBox m_unitCommandBox;
        /// <summary>
        /// R and L presses pass this page number to NumUp with +1 and -1, with 1 and 4 among the
        /// other arguments.
        /// </summary>
        int m_dwPage = 1;
        public ButaiList()
        {
            this.m_vtPeople = GameStartScript.GD.AllPeopleMaster(false);
            // Adds one command item per person, in the order the master list returns them.
            this.m_vtPeople.ForEach(  p => m_vtItems.Add(new CommandItem(p.ShortName)));

            m_peopleBox = new UnitCommandBox("部隊", m_vtItems, 1);
        }


        public override void Move()
        {
         // Button 0 while the status cursor is 1 closes the status view. In every other case, the
         // person status logic runs for the cursor person.
         if (InputKey.IsButton0Down && StageScript.StatusCursor == 1)
            {
                m_isPersonStatus = false;
                NGUI2D.UpdateDrawOff();
            }
                else
            GameStartScript.GStageScript.PersonStatusMove(m_pCursorPerson, false);

         if (InputKey.IsButtonRDown)
         {
             CommonFunctions.NumUp(ref m_dwPage, 1, 1, 4, true);
         }
             else if (InputKey.IsButtonLDown)
         {
             CommonFunctions.NumUp(ref m_dwPage, 1, -1, 4, true);
         }

         m_peopleBox.Move();

        }

        public override void Draw()
        {

            if (m_isPersonStatus)
            {
                GameStartScript.GStageScript.PersonStatusDraw(m_pCursorPerson);
            }
            else
            {
                NGUI2D.DrawUILabel("junbi_title", new Rect(UnityEngine.Screen.width / 2 - 150, 10, 200, 30), "勝敗条件", 24, Color.yellow, UIWidget.Pivot.Center);


   


            {
                // The frame fills the screen minus a margin: 50 px on the left and right and 60 px
                // at the top and bottom. The text area inside it is then narrowed by 100 px on
                // each side.
                Rect waku = new Rect(50, 60, UnityEngine.Screen.width - 100, UnityEngine.Screen.height - 120);

                NGUI2D.DrawUITexture("butaiwaku", waku, "戦闘確認_数値_味方", true, false, 0.8f, -2);

                waku.x += 100;
                waku.width -= 200;

              


                waku.y +=75;
                   waku.height = 25;
                   // Each heading is drawn 10 px further left than its list, then the offset is
                   // undone.
                   waku.x -= 10;
                   NGUI2D.DrawUILabel("butai2", waku, "勝利条件", 25, Color.yellow, UIWidget.Pivot.Left,1,true,0,2);
                   waku.x += 10;
                   waku.y += 30;

                   foreach (var jouken in GameStartScript.GStageScript.GetStageData().m_vsWinJouken)
                   {
                       // The y value in the key gives each condition line its own label key.
                       NGUI2D.DrawUILabel("butai2"+waku.y, waku, jouken, 20, Color.white, UIWidget.Pivot.Left,1,true,0,2);
                       waku.y += 25;
                   }

                   // The lose conditions start at half the screen height, whatever the number of
                   // win lines drawn above.
                   waku.y = UnityEngine.Screen.height / 2;
                   waku.x -= 10;
                   NGUI2D.DrawUILabel("butai3", waku, "敗北条件", 25, Color.yellow, UIWidget.Pivot.Left,1,true,0,2);
                   waku.x += 10;
                   waku.y += 30;

                   foreach (var jouken in GameStartScript.GStageScript.GetStageData().m_vsLoseJouken)
                   {
                       NGUI2D.DrawUILabel("butai3"+waku.y, waku, jouken, 20, Color.white, UIWidget.Pivot.Left, 1, true, 0,2);
                       waku.y += 25;
                   }
               }
           }
  
    }



    }

}
