/*
 * Runs the reincarnation screen, replacing the class-change Init without calling it, so the bonus
 * loading and DoneClassChange there do not run. It builds a fresh copy of the unit from the
 * initial data. Against that copy it resets the unit's experience, weapon experience and weapon
 * levels, drops the 手加減 skill and an item it can no longer equip. It then queues StatusUp rows
 * whose bonuses are the copy's stats minus 90% of the unit's current ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    public class ReClassChangeAction : ClassChangeUpAction
    {

        public ReClassChangeAction(PersonScript pPerson) : base(pPerson)
        {
        }

        protected override void Init()
        {
            this.m_isInit = true;
            GameStartScript.GD.AudioSound.PlayAsSE("クラスチェンジ", true);
            this.m_tDrawTitle = new DrawTitle(60, "Reincarnation", 48, UnityEngine.Color.cyan);
            this.boxRect = new UnityEngine.Rect(10f, 10f, (float)(UnityEngine.Screen.width - 20), (float)(UnityEngine.Screen.height - 20));
            // The layout is identical to ClassChangeUpAction; only the title text and colour
            // differ.
            this.m_targetRect1 = new UnityEngine.Rect(this.boxRect.xMin + 50f, this.boxRect.yMin, 250f, 31.25f);
            this.m_rect1 = new UnityEngine.Rect(this.m_targetRect1);
            this.m_rect1.x = -250f;
            this.m_MotoRect1 = new UnityEngine.Rect(this.m_rect1);
            this.m_targetRect2 = new UnityEngine.Rect((float)(UnityEngine.Screen.width - 512), 0f, 512f, 512f);
            this.m_rect2 = new UnityEngine.Rect((float)UnityEngine.Screen.width, (float)(UnityEngine.Screen.height - 512), 512f, 600f);
            this.m_MotoRect2 = new UnityEngine.Rect(this.m_rect2);
            this.m_targetRect3 = new UnityEngine.Rect(this.boxRect.xMin + 50f, this.boxRect.yMin + 211.25f, 200f, 275f);
            this.m_rect3 = new UnityEngine.Rect(this.m_targetRect3);
            this.m_rect3.x = -200f;
            this.m_MotoRect3 = new UnityEngine.Rect(this.m_rect3);
            List<bool> list = new List<bool>();
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            float num = 31.25f;
            float num2 = 234.75f;
            Person person = new Person();
            person.SetInitialData(GameStartScript.GD.PersonInitData, this.m_pPerson.ShortName, true);
            // When the table's unit is not at level 1, or its trimmed 別データ entry equals ○, the
            // copy's level "1" data is loaded from the file data/<ShortName>N instead.
            if (person.Level != 1 || GameStartScript.GD.PersonInitData.GetData(person.ShortName, "別データ").Trim() == "○")
            {
                DataContent data = new DataContent("data/" + this.m_pPerson.ShortName + "N");
                data.LoadData();
                person.SetLevelData(data, "1");
            }
            // EXP and all five weapon experience counters go to zero before SetTensei. The caps
            // below read TenseiNum only after SetTensei has run.
            this.m_pPerson.PersonData.EXP = 0;
            this.m_pPerson.PersonData.TueEX = 0;
            this.m_pPerson.PersonData.KousokuEX = 0;
            this.m_pPerson.PersonData.OogataEX = 0;
            this.m_pPerson.PersonData.MahouEX = 0;
            this.m_pPerson.PersonData.TsuibiEX = 0;
            this.m_pPerson.PersonData.SetTensei();
            if (this.m_pPerson.PersonData.HasSkill("手加減"))
            {
                this.m_pPerson.PersonData.SkillList.Remove("手加減");
            }
            // Each weapon level is passed by reference with the copy's level for that weapon, so
            // BukiDown can change the stored value in place.
            Person.BukiDown(ref this.m_pPerson.PersonData.TueLevel, person.TueLevel);
            Person.BukiDown(ref this.m_pPerson.PersonData.KousokuLevel, person.KousokuLevel);
            Person.BukiDown(ref this.m_pPerson.PersonData.OogataLevel, person.OogataLevel);
            Person.BukiDown(ref this.m_pPerson.PersonData.MahouLevel, person.MahouLevel);
            Person.BukiDown(ref this.m_pPerson.PersonData.TsuibiLevel, person.TsuibiLevel);
            // Runs after the weapon-level changes, so IsEquipable sees the new levels; an item it
            // rejects is set to null.
            if (this.m_pPerson.PersonData.EquipItem != null && !this.m_pPerson.IsEquipable(this.m_pPerson.PersonData.EquipItem))
            {
                this.m_pPerson.PersonData.EquipItem = null;
            }
            for (int i = 0; i < list.Count; i++)
            {
                float x = 170f;
                switch (i)
                {
                    case 0:
                        x = 200f;
                        // Each bonus is the copy's value minus round(current * 0.9). For example,
                        // current 力 30 and copy 5 give 5 - 27 = -22, which is kept even at the cap
                        // because it is negative. The non-HP caps here are 20 + 20*TenseiNum, and
                        // they are compared with the Original stat values.
                        this.m_vtUpList.Add(new StatusUp("HP", this.m_pPerson.PersonData.MaxHP, 60 + 50 * this.m_pPerson.PersonData.TenseiNum, person.MaxHP - (int)Math.Round((double)((float)this.m_pPerson.PersonData.MaxHP * 0.9f)), x + 6.25f, 143.75f));
                        break;
                    case 1:
                        this.m_vtUpList.Add(new StatusUp("力", this.m_pPerson.PersonData.ChikaraOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.ChikaraOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.ChikaraOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 2:
                        this.m_vtUpList.Add(new StatusUp("魔力", this.m_pPerson.PersonData.MaryokuOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.MaryokuOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.MaryokuOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 3:
                        this.m_vtUpList.Add(new StatusUp("技", this.m_pPerson.PersonData.WazaOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.WazaOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.WazaOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 4:
                        this.m_vtUpList.Add(new StatusUp("速さ", this.m_pPerson.PersonData.HayasaOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.HayasaOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.HayasaOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 5:
                        this.m_vtUpList.Add(new StatusUp("幸運", this.m_pPerson.PersonData.KouunOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.KouunOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.KouunOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 6:
                        this.m_vtUpList.Add(new StatusUp("守備", this.m_pPerson.PersonData.ShubiOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.ShubiOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.ShubiOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                    case 7:
                        this.m_vtUpList.Add(new StatusUp("魔防", this.m_pPerson.PersonData.MabouOriginal, 20 + 20 * this.m_pPerson.PersonData.TenseiNum, person.MabouOriginal - (int)Math.Round((double)((float)this.m_pPerson.PersonData.MabouOriginal * 0.9f)), x, num2 + num * (float)(i - 1)));
                        break;
                }
            }
            // Movement is replaced by the copy's value, not added to.
            this.m_pPerson.PersonData.OriginalIdou = person.OriginalIdou;
        }

        /// <summary>
        /// One minus the current level, e.g. Level 20 gives -19 and Level 1 gives 0.
        /// </summary>
        protected override int GetLevelUpNum()
        {
            return 1 - this.m_pPerson.PersonData.Level;
        }
    }
}
