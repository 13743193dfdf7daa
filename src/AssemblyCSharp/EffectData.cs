/*
 * Turns text cells from the effect list table into effect objects; Init loads the table and must
 * run before any lookup. GetBulletDataList picks a cell by weapon and by person plus kind, with
 * default fallbacks. Each newline-separated line of that cell becomes one BulletDataBase through
 * GetBulletData. A line is a set of '*'-separated tokens: a bare token names the effect, and
 * key=value tokens set size, alpha, colour, copies, position and more. IsPrehab then decides
 * whether the name is a 2D sprite effect, wrapped in Effect2DItemEx inside BulletData, or a prefab
 * particle effect, built as BulletDataPrefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	public class EffectData
	{
		protected static DataContent effectData;
        protected static float defaultAlpha = 1f;
		public static void Init()
		{
			effectData = new DataContent("data_others/effectlist");
			effectData.LoadData();
		}
		
		public static List<BulletDataBase> GetBulletDataList(string sPersonName, string sBukiName, EffectMoveType effectType, string sKind, bool isExplosion)
		{
			string sEffect = string.Empty;
			List<BulletDataBase> vtRet = new List<BulletDataBase>();
			try{
				// Falls back from the person-specific key to the デフォルト key under the same weapon,
				// then to デフォルト for both, and finally to a built-in string.
				sEffect = effectData.GetData(sBukiName, sPersonName + "_" + sKind).Trim();
				if(string.IsNullOrEmpty(sEffect)){
					sEffect = effectData.GetData(sBukiName, "デフォルト_" + sKind).Trim();
				}
				if(string.IsNullOrEmpty(sEffect)){
					sEffect = effectData.GetData("デフォルト", "デフォルト_" + sKind).Trim();
				}
				if(string.IsNullOrEmpty(sEffect)){
					Debug.Log("no default effect exists:" + sBukiName);
					sEffect = "arcaneExplosionBase*size=0.4*alpha=0.5*copy=4";
				}
				List<string> list = sEffect.Split('\n').ToList();;
				
				// Camera numbers start at 1, or at 6 for explosions, and rise by one per line, so
				// a three-line explosion cell uses 6, 7 and 8.
				int num = 1;
				if(isExplosion){
					num = 6;
				}
				
				foreach(string sItem in list){
					vtRet.Add(GetBulletData(sItem, num++, effectType));
				}
			}
			catch(Exception e){
				Debug.Log(sEffect +"\n" +e.Message);
				Debug.Break();
			}
			
			return vtRet;
		}
		
		/// <summary>
		/// Parses the same token format as GetBulletData plus height (default 0.5), then spawns a
		/// 3D effect at mas; the x, y and z tokens go in as the rotation argument.
		/// </summary>
		public static void SetEffect3D(Mas mas, string effectString){
			List<string> list = effectString.Split('*').ToList();
			
			string sEffect = string.Empty;
			float size = 1;
			Color color = Color.white;
			float alpha = defaultAlpha;
			int copyCnt = 0;
			bool sSet = false;
			Vector3 vPos = new Vector3();
			int isMove = 1;
			float life = 5;
			int mulNum = 0;
			int revNum = 0;
			
			float height = 0.5f;
			
			foreach(string s in list){
				if(!s.Contains("=")){
					sEffect = s.Trim();
					sSet = true;
				}
				else{
					string s1 = s.Split('=')[0].Trim();
					string s2 = s.Split('=')[1].Trim();
					
					switch(s1){
					case "alpha":
						alpha = float.Parse(s2, CultureInfo.InvariantCulture);
						color.a = alpha;
						break;
					case "color":
						List<string> strlist = s2.Split(':').ToList();
						// color=r:g:b takes values from 0 to 255, so 255:128:0 gives about (1,
						// 0.5, 0). The new Color has alpha 1, so an alpha token must come after it
						// to take effect.
						color = new Color(float.Parse(strlist[0], CultureInfo.InvariantCulture) / 255, float.Parse(strlist[1], CultureInfo.InvariantCulture) / 255, float.Parse(strlist[2], CultureInfo.InvariantCulture) / 255);
						break;
					case "size":
						size = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "copy":
						copyCnt = int.Parse(s2);
						// A copy count of 1 is stored as 2; 0 and other values pass through.
						if(copyCnt == 1){
							copyCnt = 2;
						}
						break;
					case "x":
						vPos.x = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "y":
						vPos.y = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "z":
						vPos.z = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "move":
						isMove = bool.Parse(s2) ? 1 : 0;
						break;
					case "life":
						life = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "mul":
						mulNum = int.Parse(s2);
						break;
					case "rev":
						revNum = int.Parse(s2);
						break;
					case "height":
						height = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					}
				}
			}
			
			
			// A line with no bare name token is logged and pauses the editor, then carries on with
			// an empty name.
			if(!sSet){
				Debug.Log(sEffect);
				Debug.Break();
			}
	
			EffectPrefab.SetEffect3D(sEffect, mas, size, vPos, life, height, false, color);
		}
		
		public static BulletDataBase GetBulletData(string sEffect, int cameraCnt, EffectMoveType effectType)
		{
			string sVal = sEffect;
			List<string> list = sVal.Split('*').ToList();
			
			string sEffectName = string.Empty;
			float dwSize = 1;
			Color color = Color.white;
			float alpha = defaultAlpha;
			int ripNum = 0;
			bool sSet = false;
			Vector3 vPos = new Vector3();
			int isMove = 1;
			float life = 5;
			int mulNum = 0;
			int revNum = 0;
			
			foreach(string s in list){
				if(!s.Contains("=")){
					// If several bare tokens appear, the last one wins.
					sEffectName = s.Trim();
					sSet = true;
				}
				else{
					string s1 = s.Split('=')[0].Trim();
					// Only the text between the first and second '=' is used as the value.
					string s2 = s.Split('=')[1].Trim();
					
					switch(s1){
					case "alpha":
						alpha = float.Parse(s2, CultureInfo.InvariantCulture);
						color.a = alpha;
						break;
					case "color":
						List<string> strlist = s2.Split(':').ToList();
						color = new Color(float.Parse(strlist[0], CultureInfo.InvariantCulture) / 255, float.Parse(strlist[1], CultureInfo.InvariantCulture) / 255, float.Parse(strlist[2], CultureInfo.InvariantCulture) / 255);
						break;
					case "size":
						dwSize = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "copy":
						ripNum = int.Parse(s2);
						if(ripNum == 1){
							ripNum = 2;
						}
						break;
					case "x":
						vPos.x = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "y":
						vPos.y = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "z":
						vPos.z = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "move":
						isMove = bool.Parse(s2) ? 1 : 0;
						break;
					case "life":
						life = float.Parse(s2, CultureInfo.InvariantCulture);
						break;
					case "mul":
						mulNum = int.Parse(s2);
						break;
					case "rev":
						revNum = int.Parse(s2);
						break;
					}
				}
			}
			
			
			if(!sSet){
				Debug.Log(sEffect);
				Debug.Break();
			}
	
			BulletDataBase value;
			// IsPrehab may rewrite the name to the spelling used in the registered list before it
			// is used.
			if(IsPrehab(ref sEffectName)){
				value = new BulletDataPrefab(sEffectName, dwSize, alpha, cameraCnt, life);
			}
			else{
				Effect2DItemEx effectData = new Effect2DItemEx(sEffectName);
				value = new BulletData(effectData, alpha, dwSize, cameraCnt, effectType);
			}
			
			// Example: arcaneExplosionBase*size=0.4*alpha=0.5*copy=4 yields name
			// arcaneExplosionBase, size 0.4, alpha 0.5 on white, and a reproduce count of 4.
			value.SetPropterty(color, mulNum, revNum, isMove);
			value.SetReproduceTime(ripNum);
			value.m_baseRotation = vPos;
			
			return value;
		}
		
		/// <summary>
		/// Matches case-insensitively and checks the 2D list first: a hit there returns false, and
		/// a hit in the particle list returns true. An unknown name is logged, pauses the editor
		/// and is treated as a prefab. On a hit, the name is replaced with the list's spelling.
		/// </summary>
		protected static bool IsPrehab(ref string sEffectName)
		{
			string stmpStr = sEffectName;
			if (EffectPrefab.ParticleList2D.Any(s => { return string.Compare(s, stmpStr, true) == 0; })) 
			{
				string stmpStrCurrent = EffectPrefab.ParticleList2D.First(s => { return string.Compare(s, stmpStr, true) == 0; });
				sEffectName = stmpStrCurrent;
				return false;
			}
			if(EffectPrefab.ParticleList.Any(s => { return string.Compare(s, stmpStr, true) == 0; })){
				string stmpStrCurrent = EffectPrefab.ParticleList.First(s => { return string.Compare(s, stmpStr, true) == 0; });
				sEffectName = stmpStrCurrent;
				return true;
			}
			
			Debug.Log(sEffectName);
			Debug.Break();
			return true;
		}
		
		public static List<BulletDataBase> GetExplosionEffect2(string sPersonName, string sBukiName, string damageLevel)
		{
			// Explosions use the kind ヒット followed by the damage level, play once forward, and
			// number cameras from 6.
			return GetBulletDataList(sPersonName, sBukiName, EffectMoveType.E_ONCESAISEI, "ヒット" + damageLevel, true);
		}

	}
}
