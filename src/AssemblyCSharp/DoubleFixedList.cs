/*
 * Static lookups over the fixed double and triple tables. Initialize must run first, because until
 * then both tables are null. GetDoubleList filters candidate names against one person's row, and
 * IsTripleOK looks for a row naming all three people. Every comparison trims whitespace on both
 * sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
namespace AssemblyCSharp
{
    public class DoubleFixedList
    {
        public static DataContent doubleData;
        public static DataContent tripleData;
        public DoubleFixedList()
        {
        }
        public static void Initialize()
        {
            doubleData = new DataContent("data_others/固定ダブル");
            doubleData.LoadData();

            tripleData = new DataContent("data_others/固定トリプル");
            tripleData.LoadData();
        }

        public static List<string> GetDoubleList( string sName,List<string> sTargetList)
        {

            List<string> rows = doubleData.GetRowData(sName);
            // This keeps the order and any duplicates of sTargetList. For targets ["A","B"] and a
            // row holding " B", the result is ["B"].
            return sTargetList.Where(s => rows.Any(r => r.Trim() == s.Trim())).ToList();
        }
        public static bool IsTripleOK(string sName1, string sName2,string sName3)
        {
            
            // Each name is checked on its own, so if sName1 equals sName2, a row that lists that
            // name once still matches.
            for (int i = 0; i < tripleData.MaxRow; i++)
            {
                List<string> rows = tripleData.GetRowData(i);
                if (rows.Any(s =>s.Trim() == sName1.Trim() )&&
                    rows.Any(s => s.Trim() == sName2.Trim()) &&
                    rows.Any(s => s.Trim() == sName3.Trim()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
