/*
 * Builds one item from the ItemData table in GameStartScript.GD, keyed by a base name, and falls
 * back to "傷薬" when the name has no row; any exception while loading sets IsError. Getters then
 * turn the stored stats into prices scaled by remaining uses and difficulty, into display strings
 * that show "--", "壊" or "∞" for special values, and into range checks. Usable combines the
 * person's equip and use checks, IsShatei and the per-item target test in IsNeededUseForTarget.
 * Draw lays the stats out as labels on an NGUI panel. Equality is by reference, since Equals falls
 * back to object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace AssemblyCSharp
{
    [Serializable]
	public class Item
	{	
		/// <summary>
		/// Marked NonSerialized, so it is not written out with the rest of the item.
		/// </summary>
		[NonSerialized]
		public bool IsError=false;
		string m_sBaseName;
		
		/// <summary>
		/// GetIntData turns blank or non-numeric cells into -1, so -1 in these stat fields means
		/// "no value", and the display getters show "--" for it.
		/// </summary>
		int m_dwOmosa=0; //重さ
		int m_dwCost=0;
		int m_dwFixCost=0;
		/// <summary>
		/// Held as a float but filled through GetIntData, so it only ever holds whole numbers.
		/// </summary>
		float m_dwMeichuu=0;
		int m_dwHissatsu=0;
		
		
		/// <summary>
		/// A negative maximum is shown as "∞" by IfMinusThenInf, and a current count of 0 is shown
		/// as "壊".
		/// </summary>
		int m_dwMaxKaisuu=0;//最大回数
		int m_dwKaisuu=0;//今の回数
		
		int m_dwIryoku=0;
		string m_sName;
		
		string m_sBukiLevel;
		string m_sExplanation;
		
		int m_dwMinKyori=0;
		int m_dwMaxKyori=0;
		int m_dwGekihaNum=0;//撃破数


		/// <summary>
		/// Read only as the last field of ID_Name.
		/// </summary>
		int m_dwKaizouID=0;

		
		//ブーメランとかの射程に使うのよ
		int m_dwMaryokuRate=0; 
		bool m_isMaryokuKyori=false;
		
		E_ItemKind m_eItemKind;
		/// <summary>
		/// Changed only through the CanGet property.
		/// </summary>
		bool m_isCanGet=false;
		
		public Item(string s){
			
			try{
				
				
			// An unknown name does not fail; the item silently becomes "傷薬".
			if(!ExistItem(s)){
				s="傷薬";
			}
			
			this.m_sBaseName=s;
			DataContent DB=GameStartScript.GD.ItemData;
			

			m_sName=DB.GetData(s,"表示名");
			
			//攻撃用かどうか判定する
			string sKind=DB.GetData(s,"種類");
			
			// The combat stats are read only for kinds other than "道具". For "道具" they keep their 0
			// initializers, and m_sBukiLevel stays null.
			if(sKind!="道具"){
				
				m_dwIryoku=GetIntData(DB.GetData(s,"攻撃力"));
				m_dwOmosa=GetIntData(DB.GetData(s,"重さ"));
		
				m_dwMeichuu=GetIntData(DB.GetData(s,"命中"));
				m_dwHissatsu=GetIntData(DB.GetData(s,"必殺"));
				m_sBukiLevel=DB.GetData(s,"武器レベル");
				m_dwMinKyori=GetIntData(DB.GetData(s,"最小距離"));
				m_dwMaxKyori=GetIntData(DB.GetData(s,"最大距離"));
					
				//魔力が入っていたら、魔力の値を設定する
				if(m_dwMaxKyori==-1 && DB.GetData(s,"最大距離").StartsWith("魔力")){
					this.m_isMaryokuKyori=true;
					int.TryParse(DB.GetData(s,"最大距離").Substring(3),out m_dwMaryokuRate);
				}
			}

			this.m_dwMaxKaisuu=GetIntData(DB.GetData(s,"最大耐久"));
			// A newly built item always starts at full uses.
			this.m_dwKaisuu=m_dwMaxKaisuu;
			
			
			//装備可能キャラの集合
				m_usablePeople=DB.GetData(s,"専用キャラ").Split(',').ToList().Where(s2=>!string.IsNullOrEmpty(s2)).ToList();
				
				this.m_sExplanation=DB.GetData(s,"説明");
				
				this.m_dwCost=GetIntData(DB.GetData (s,"価格"));
				this.m_dwFixCost=GetIntData(DB.GetData(s,"修理費/1回"));

			
				string sItemKind=DB.GetData(s,"種類");
				
				//アイテムの識別
				this.m_eItemKind=GetEItemKind(sKind);
			}catch(Exception ex){
				Debug.Log(s+":"+ex.Message);
				this.IsError=true;
			}
			
		}
		//値段は耐久度で変わる
		public int Cost{get{float ration=1;
				if( GameStartScript.GD.setting1.Nanido ==-1){
					ration=0.75f;
				}
				return(int)Math.Round(m_dwCost*((float)Kaisuu/MaxKaisuu)*ration);}}
		
		
		//修理費の合計
		public int TotalFixCost {get{		float ration = 1;
			if (GameStartScript.GD.setting1.Nanido == -1)
			{
				ration = 0.75f;
			}
			return (int)Math.Round(m_dwFixCost*ration*(m_dwMaxKaisuu-m_dwKaisuu));}}
		
		/// <summary>
		/// Returns -1 for any cell that int.TryParse rejects, including null or empty.
		/// </summary>
		public int GetIntData(string sData)
		{
			int i;
			if (int.TryParse(sData, out i))
			{
				return i;
			}
			else { return -1; }

		}

		/// <summary>
		/// A name exists when its "アイテム名" cell is non-empty.
		/// </summary>
		public static bool ExistItem(string sName)
		{
			return !string.IsNullOrEmpty(GameStartScript.GD.ItemData.GetData(sName,"アイテム名"));
		}

		List<string> m_usablePeople = new List<string>();


		/// <summary>
		/// Builds a new list on each call, so callers may change it freely. Names without a case
		/// get an empty list.
		/// </summary>
		public List<string> SkillList
		{
			get
			{
				switch (BaseName)
				{
					case "究極冷凍剣": return new List<string>() { "突撃" };
					case "高速貫通弾": return new List<string>() { "貫通" };
					case "追尾乱舞弾": return new List<string>() { "乱舞" };
					case "神速弾": return new List<string>() { "待ち伏せ" };
					case "大型吸奪弾": return new List<string>() { "吸奪" };

				}
				return new List<string>();

			}
		}
		/// <summary>
		/// Any E_MAHOU item counts, and so do the listed names whatever their kind.
		/// </summary>
		public bool IsMahouDamage()
		{

			return ItemKind == E_ItemKind.E_MAHOU
				|| BaseName == "吸奪追尾弾"
				|| BaseName == "火炎高速弾"
				|| BaseName == "火炎追尾弾"
				|| BaseName == "火炎大型弾"
				|| BaseName == "命奪追尾弾"
				|| BaseName == "爆炎追尾弾"
				|| BaseName == "轟炎追尾弾"
				|| BaseName == "爆炎高速弾"
				|| BaseName == "轟炎高速弾"
				|| BaseName == "爆炎大型弾"
				|| BaseName == "轟炎大型弾"



				;
		}



		/// <summary>
		/// Both "杖" and "札" map to E_FUDA. Unknown or null categories fall through to E_OTHER.
		/// </summary>
		public static E_ItemKind GetEItemKind(string sCategori)
		{
			switch (sCategori)
			{
				case "速": return E_ItemKind.E_KOUSOKU;

				case "追": return E_ItemKind.E_HOMING;

				case "大": return E_ItemKind.E_OOGATA;

				case "魔": return E_ItemKind.E_MAHOU;

				case "杖": return E_ItemKind.E_FUDA;

				case "札": return E_ItemKind.E_FUDA;

				case "アイテム": return E_ItemKind.E_OTHER;

				case "道具": return E_ItemKind.E_OTHER;

				case "成長": return E_ItemKind.E_OTHER;

			}
			return E_ItemKind.E_OTHER;

		}


		

        /// <summary>
        /// This is the reverse of GetEItemKind, so "杖" items come back as "札", and E_OTHER as "他".
        /// </summary>
        public string ItemKindStr
        {
            get
            {
                switch (m_eItemKind)
                {
                    
                    case E_ItemKind.E_HOMING: return ("追");
                        
                    case E_ItemKind.E_KOUSOKU:return ("速");
                        
                    case E_ItemKind.E_OOGATA:return ("大");
                        
                    case E_ItemKind.E_FUDA:return ("札");

					case E_ItemKind.E_MAHOU: return ("魔");
                        
                    case E_ItemKind.E_OTHER: return ("他");
                    
                }
                return ("他");
            }
        }
        public string GetIconName()
        {
            switch (m_eItemKind)
            {
                
                case E_ItemKind.E_HOMING: return("追アイコン");
                case E_ItemKind.E_KOUSOKU: return("高アイコン");
                case E_ItemKind.E_OOGATA: return("大アイコン");
                case E_ItemKind.E_FUDA: return("札アイコン");
                case E_ItemKind.E_MAHOU: return("魔アイコン");
                
                case E_ItemKind.E_OTHER: return("特アイコン");
            }
            return("特アイコン");

        }
		/// <summary>
		/// Returns true only for skill "幽霊" combined with one of the six listed names. "金剛" and
		/// every other skill give false.
		/// </summary>
		public bool IsUnichiBuki(string skill)
		{
			
			switch(skill)
			{
				case "金剛":
				{
					break;
				}
				case "幽霊":
				{
					switch(BaseName)
					{
						case  "追尾霊撃弾":
						case "高速霊撃弾":
						case "大型霊撃弾":
						case "追尾浄化弾":
						case "高速浄化弾":
						case "大型浄化弾":   return true;
						
					}
					break;
				}
				
				
			}
			return false;
		}




        /// <summary>
        /// Both overrides defer to object, so two items with identical stats are still different
        /// unless they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		public int GekihaNum{get{return m_dwGekihaNum;}}

		/// <summary>
		/// The count raised here feeds GekihaNum, ID_Name and BonusHissatsu.
		/// </summary>
		public void UpGekihaNum()
		{
			m_dwGekihaNum++;
		}


		/// <summary>
		/// Fields are joined with ':' in the order BaseName, DispName, Kaisuu, GekihaNum,
		/// m_dwKaizouID.
		/// </summary>
		public string ID_Name{get{return BaseName+":"+DispName+":"+Kaisuu+":"+GekihaNum+":"+m_dwKaizouID;}}
		
		public string BaseName{get{return m_sBaseName;}}
		
		
		
		public string DispName{get{return m_sName;}}
		
		public int Omosa{get{return m_dwOmosa;}}
		public string OmosaStr{get{if(m_dwOmosa<0){return "--";}else{
					
					return m_dwOmosa.ToString();
				}}}
		
		
		public E_ItemKind ItemKind{get{return m_eItemKind;}}
		
		public int Iryoku{get{return m_dwIryoku;}}
		public string m_dwIryokuStr{get{if(m_dwIryoku>=0){
					return m_dwIryoku.ToString();
				}else{
					return "--";
				}}}
		
		public int Hissatsu{get{return m_dwHissatsu;}}
		public string HissatsuStr{get{if(m_dwHissatsu>=0){
					
					return (m_dwHissatsu.ToString("F0")+"%");
				}else{
					return "--";
				}}}
		
		public float Meichuu{get{return m_dwMeichuu;}}
		public string MeichuuStr{get{if(m_dwMeichuu<0){return "--";}else{
					return(m_dwMeichuu.ToString("F0")+"%");
				}}}
		
		public int MaxKaisuu{get{return m_dwMaxKaisuu;}}
		/// <summary>
		/// The write happens only while the current value is non-negative, so an item with negative
		/// uses is never changed. The new value is passed to CommonFunctions.NumUp with 0, 0 and
		/// m_dwMaxKaisuu.
		/// </summary>
		public int Kaisuu{get{return m_dwKaisuu;}set{if(m_dwKaisuu>=0){m_dwKaisuu=value;CommonFunctions.NumUp(ref m_dwKaisuu,0,0,m_dwMaxKaisuu);}}}
		
		/// <summary>
		/// Half the base cost times the fraction of uses left, with no difficulty ratio. For
		/// example, 1000 with 15 of 30 uses left gives 250.
		/// </summary>
		public int SellCost{get{return (int)Math.Round(0.5f*m_dwCost*((float)m_dwKaisuu/m_dwMaxKaisuu));}}
		public string KaisuuNumStr{get{return IfMinusThenInf(m_dwKaisuu,false);}}
		
		/// <summary>
		/// A positive number is printed as is. Zero shows "--" for ranges and "壊" for use counts,
		/// and a negative number shows "∞".
		/// </summary>
		public string IfMinusThenInf(int num,bool isShatei)
		{
			if(num>0){
				return num.ToString();
			}else if(num==0){
				if(isShatei){
					return "--";
				}else{
					return "壊";
				}
				
			}
			return "∞";
			
		}
		
		public string MaxKaisuuStr{get{return IfMinusThenInf(m_dwMaxKaisuu,false);}}
		public int MinKyori{get{return m_dwMinKyori;}}
		/// <summary>
		/// Magic-based range uses integer division. For example, Maryoku2 10 with rate 4 gives 2. A
		/// negative fixed range gives 0.
		/// </summary>
		public int MaxKyori(PersonScript p)
		{
			if(m_isMaryokuKyori==false){
				if(m_dwMaxKyori<0)
				{
					return 0;
				}
				return m_dwMaxKyori;
			}else{
				return p.PersonData.Maryoku2/m_dwMaryokuRate;
			}
		}
		/// <summary>
		/// Shows "魔力/rate" for magic ranges and "--" for E_OTHER items. Otherwise it shows a
		/// "min～max" span, or a single value when the two ends are equal.
		/// </summary>
		public string KyoriStr(PersonScript p){
			if(m_isMaryokuKyori){
				return "魔力/"+m_dwMaryokuRate.ToString();
			}
			else{
				if(m_eItemKind==E_ItemKind.E_OTHER)
				{
					return "--";
				}else if(MinKyori!=MaxKyori(p))
				{
					return IfMinusThenInf(MinKyori,true)+"～"+IfMinusThenInf(MaxKyori(p),true) ;
				}else{
					return IfMinusThenInf(MinKyori,true);
				}
			}
			
		}



		//武器のみ、距離判定をしてくれる出来る関数
		public bool IsShatei(int dwKyori,PersonScript p){
			return ((MinKyori<=dwKyori && MaxKyori(p)>=dwKyori) || BaseName=="サードアイ" );
		}
		


		
		
		
		//使用可能か
		public bool Usable(PersonScript pUsePerson,PersonScript pTargetPerson){
			return ((pUsePerson.IsEquipable(this) || pUsePerson.IsUsable(this))
			        && IsShatei(CommonFunctions.GetKyori(pUsePerson,pTargetPerson),pUsePerson)
			        && IsNeededUseForTarget(pUsePerson,pTargetPerson));
		}
		
		
		/// <summary>
		/// Decides per item name whether using it on target p would have an effect. Names without a
		/// case always return true.
		/// </summary>
		public bool IsNeededUseForTarget(PersonScript pUsePerson,PersonScript p){
			
			switch (BaseName)
			{
				case "回復札":
				case "超回復札":
				case "遠距離回復札":
				case "全快札":
                    return p.PersonData.TargetHP < p.PersonData.MaxHP;
				case "厄除札":

			
					return p.PersonData.IsPoison ||
		(p.PersonData.IsKonran && p.PersonData.IsJoutaiHenka_Strong()==false)
					 ||(p.PersonData.IsKizetsu || p.PersonData.IsIce || p.PersonData.IsFuuin || p.PersonData.IsCurse)
						|| p.PersonData.IsDatsuryoku;
				case "毒消し":
					return p.PersonData.IsPoison;
				case "傷薬":
				case "特効薬":
					return p.PersonData.TargetHP < p.PersonData.MaxHP;
				case "進化の護符":
					return p.PersonData.Level>=10 && p.PersonData.Level <= 20;
				// This check ignores p and looks for any ally within half the user's Maryoku2
				// whose HP is not full.
				case "聖域札":
				//味方視点で考えた場合
				return GameStartScript.GD.AllMikataPeople.Any(p2 => CommonFunctions.GetKyori(pUsePerson, p2) <= (pUsePerson.PersonData.Maryoku2 / 2) && p2.IsHPMAX == false);


				case "神霊札":
					//味方全員
					return GameStartScript.GD.AllMikataPeople.Any(p2 => p2.IsHPMAX == false);
				case "灯札":
					return true;
				case "鍵開札":
					// The target must be on the other side by IsMikata2 and at most 2 away.
					return p.PersonData.IsMikata2 != pUsePerson.PersonData.IsMikata2 && CommonFunctions.GetKyori(pUsePerson, p)<=2;
				case "対魔札":
					return p.PersonData.MabouBonus<6;	
				case "召喚札":
					return true;
				default:
					return  true;
			}
		}
	
		
		
		

		/// <summary>
		/// E_FUDA and E_OTHER items are not weapons, except "サードアイ".
		/// </summary>
		public bool IsBuki
		{
			get
			{
				return ItemKind == E_ItemKind.E_HOMING 
					|| ItemKind == E_ItemKind.E_KOUSOKU 
					|| ItemKind == E_ItemKind.E_OOGATA 
					|| ItemKind == E_ItemKind.E_MAHOU 
					|| BaseName == "サードアイ";
			}
		}
		public bool IsChiryou
		{
			get
			{
				return ItemKind == E_ItemKind.E_FUDA;
			}
		}
		public string BukiLevel{get{return m_sBukiLevel;}}
		
		public string Explantion{get{return m_sExplanation;}}
		
		public bool CanGet{get{return m_isCanGet;}set{m_isCanGet=value;}}

		/// <summary>
		/// Every name currently returns 30.
		/// </summary>
		public int GetJustAttackDoneCnt()
		{
			switch (BaseName)
			{
				default: return 30;
			}
		}



		/// <summary>
		/// Kills beyond 50 add bonus. For example, 70 kills give 70-50 = 20, and the result is
		/// passed through NumUp with 0, 0 and 50.
		/// </summary>
		public int BonusHissatsu
		{
			get
			{
			int dwBonus=	GekihaNum - 50;
			
			CommonFunctions.NumUp(ref dwBonus,0,0,50);
			
			return dwBonus;
				}
		}
		
		
		/// <summary>
		/// Draws a flat outline, then three rows of yellow captions each followed by a white value.
		/// Label ids are built from "item_detail_" plus a suffix.
		/// </summary>
		public void Draw(Rect rect,PersonScript p,Color color,int dwPanel){
			
			
			string sHeadStr="item_detail_";
			NGUI2D.DrawBrightFlatOutline(sHeadStr+"skin",rect,color,true,1,-2,dwPanel);
			rect.y+=5;
			rect.x+=10;
			Rect useRect=new Rect(rect);
			
			useRect.height=60;
			useRect.width=192;
			
			NGUI2D.DrawUILabel(sHeadStr+"nameV",useRect,DispName,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			useRect.width=48;
			useRect.height=30;
			NGUI2D.DrawUILabel(sHeadStr+"武器レベル",useRect,"武器レベル",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"武器レベルV",useRect,BukiLevel,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"種類",useRect,"種類",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"種類V",useRect,this.ItemKindStr.ToString(),22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"射程",useRect,"射程",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"射程V",useRect,KyoriStr(p).ToString(),22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);

		    // The second row starts 192 to the right, which leaves room for the 60-high name
		    // label.
		    useRect.y+=30;
			useRect.x=rect.x+192;
			NGUI2D.DrawUILabel(sHeadStr+"攻撃",useRect,"攻撃",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"攻撃V",useRect,m_dwIryokuStr,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			// templ keeps the x of the "重さ" caption so that the third row starts under it.
			float templ=useRect.x;
			NGUI2D.DrawUILabel(sHeadStr+"重さ",useRect,"重さ",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"重さV",useRect,this.OmosaStr,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"命中",useRect,"命中",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"命中V",useRect,MeichuuStr,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			
		    useRect.y+=30;
			useRect.x=rect.xMin+10;
			useRect.width=templ-rect.xMin;
			useRect.x = templ;
			
			useRect.width=48;
			NGUI2D.DrawUILabel(sHeadStr+"必殺",useRect,"必殺",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"必殺V",useRect,HissatsuStr,22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			
			NGUI2D.DrawUILabel(sHeadStr+"撃破数",useRect,"撃破数",22,Color.yellow,UIWidget.Pivot.Center,1,true,dwPanel,2);
			
			useRect.x+=useRect.width;
			NGUI2D.DrawUILabel(sHeadStr+"撃破数V",useRect,GekihaNum.ToString(),22,Color.white,UIWidget.Pivot.Center,1,true,dwPanel,2);
		}











        /// <summary>
        /// The casts to object avoid calling this operator again. Two nulls are equal, and one null
        /// is unequal to a non-null item.
        /// </summary>
        public static bool operator ==(Item mas1, Item mas2)
        {
            if ((object)mas1 == null || (object)mas2 == null)
            {
                return (object)mas1 == null && (object)mas2 == null ;
            }

            return mas1.Equals(mas2);
        }

        public static bool operator !=(Item mas1, Item mas2)
        {
            return !(mas1 == mas2);
        }



	



        }
}
