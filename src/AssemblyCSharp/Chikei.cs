/*
 * Looks up per-terrain numbers from the "data_others/MapMaster" table and parses them to integers,
 * using a terrain key and a column name. Initialize must call LoadData before any getter reads the
 * shared static table. A missing or unparseable value falls back to 0, or to 99 for movement cost,
 * which certain units then lower to 1.
 */
using UnityEngine;
using System.Collections.Generic;
namespace AssemblyCSharp
{
    public class Chikei
    {
        public Chikei()
        {
        }

        /// <summary>
        /// Shared by every getter below and filled only by Initialize.
        /// </summary>
        protected static DataContent chikeiData = new DataContent("data_others/MapMaster");

        public static void Initialize()
        {
            chikeiData.LoadData();
        }

        public static int GetChikeiShubiHosei(string eMas)
        {
            int shubihosei;
            if (!int.TryParse(chikeiData.GetData(eMas, "防御"), out shubihosei))
            {
                shubihosei = 0;
            }
            return shubihosei;
        }

        public static int GetChikeiKaihiHosei(string eMas)
        {
            int kaihiHosei;
            if (!int.TryParse(chikeiData.GetData(eMas, "回避"), out kaihiHosei))
            {
                kaihiHosei = 0;
            }
            return kaihiHosei;
        }

        public static int GetKaifuku(string eMas)
        {
            int kaihiHosei;
            if (!int.TryParse(chikeiData.GetData(eMas, "回復"), out kaihiHosei))
            {
                kaihiHosei = 0;
            }
            return kaihiHosei;
        }

        /// <summary>
        /// Resolves the cell's terrain key through StageScript.MapData, then defers to the string
        /// overload.
        /// </summary>
        public static int GetMoveCost(Mas mas, PersonScript p, bool isTaiki)
        {
            return GetMoveCost(StageScript.MapData.GetMasData(mas).EMas, p, isTaiki);
        }

        /// <summary>
        /// Cost is the parsed "移動" column, or 99 when that value does not parse.
        /// </summary>
        public static int GetMoveCost(string eMas, PersonScript p, bool isTaiki)
        {
            int iDouro;
            if (!int.TryParse(chikeiData.GetData(eMas, "移動"), out iDouro))
            {
                iDouro = 99;
            }

            // Every override needs p non-null and sets the cost to 1. The cases are "飛行" when the
            // base cost is at most 30, so a 99 stays 99; either of the two listed skills when
            // isTaiki is false; the listed short names on five water terrains; or "水棲" on four of
            // those terrains, not "湖2".
            if (p != null
                && (p.HasSkill(new List<string>() { "飛行" }, false)
                && iDouro <= 30
                || (p != null
                && !isTaiki
                && p.HasSkill(new List<string>() { "スキマ移動", "壁抜け" }, true)
                || (p != null && (p.PersonData.ShortName.StartsWith("河童") || p.PersonData.ShortName == "にとり") && (eMas == "川" || eMas == "海" || eMas == "湖" || eMas == "湖2" || eMas == "池"))
                || (p != null && p.HasSkill(new List<string>() { "水棲" }, false) && (eMas == "川" || eMas == "海" || eMas == "湖" || eMas == "池")))))
            {
                iDouro = 1;
            }
            return iDouro;
        }

        public static int GetTaikyuu(string eMas)
        {
            int iTaikyuu;
            if (!int.TryParse(chikeiData.GetData(eMas, "耐久"), out iTaikyuu))
            {
                iTaikyuu = 0;
            }
            return iTaikyuu;
        }

        public static int GetShubi(string eMas)
        {
            int shubi;
            if (!int.TryParse(chikeiData.GetData(eMas, "守備"), out shubi))
            {
                shubi = 0;
            }
            return shubi;
        }
    }
}
