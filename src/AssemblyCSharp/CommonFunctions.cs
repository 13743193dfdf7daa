/*
 * A grab bag of static helpers for the game's grid map, units, UI and audio. The helpers share no
 * fields of their own. They read global state through GameStartScript.GD,
 * GameStartScript.GStageScript, StageScript.MapData, Global and InputKey. Grid cells (Mas) and
 * world positions are converted both ways with Map.MasSize: GetMas maps a world point to a cell,
 * and SetPositon maps a cell back to that cell's centre. Distance helpers build on the Manhattan
 * GetKyori, which feeds the breadth-first free-cell search used when a new person is placed by
 * MakePerson. The rest are per-frame number steppers, fade control, random-value parsing and
 * stage-dependent name lookups.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
    /// <summary>
    /// Stateless container; every member is static and works only on its arguments or on the
    /// globals named above.
    /// </summary>
    public class CommonFunctions
    {
		/// <summary>
		/// Applies one uniform scale to an effect prefab: particle sizes are multiplied, and the
		/// local scales of the direct children are multiplied. Every colour-animation key is also
		/// overwritten with the single given colour.
		/// </summary>
		public static void SetEffectSize(GameObject gameObject, float size, Color color)
		{
			// GetComponentsInChildren also returns components on the root object itself, so the
			// root's own emitters are scaled too.
			List<ParticleEmitter> pParticleEmitterList = gameObject.GetComponentsInChildren<ParticleEmitter>().ToList();
			pParticleEmitterList.ForEach(delegate(ParticleEmitter p){
				p.minSize *= size;
				p.maxSize *= size;
			});
			
			// Only direct children are scaled here; deeper descendants inherit the change through
			// their parent's transform.
			for(int i=0;i<gameObject.transform.GetChildCount();i++){
				var cTrans = gameObject.transform.GetChild(i);
				var cSca = cTrans.localScale;
				cSca *= size;
				cTrans.localScale = cSca;
			}
			List<ParticleAnimator> pParticleAnimatorList = gameObject.GetComponentsInChildren<ParticleAnimator>().ToList();
			pParticleAnimatorList.ForEach(delegate(ParticleAnimator p){
				// colorAnimation is read out, edited and assigned back; the assignment is what
				// applies the new colours to the animator.
				var colors = p.colorAnimation;
				for(int j=0;j<colors.Length;j++) colors[j] = color;
				p.colorAnimation = colors;
			});
		}
		
        /// <summary>
        /// Returns the stored height of the cell under a world point. When no cell is found, it
        /// falls back to the stage's base terrain height, or samples the terrain directly if no
        /// stage script exists.
        /// </summary>
        public static float GetMasHeight(Vector3 vec)
        {
            Mas mas = GetMas(vec);
			if(mas==null){
				if(GameStartScript.GStageScript != null)
					return Mas.baseTerrainHeight(GameStartScript.GStageScript.DwStageNum);
				else
					return StageScript.MapData.MapTerrain.SampleHeight(vec);
			}
			
            return mas.MasHeight;
        }
		/// <summary>
		/// In debug mode (G_dwDebug == 1) existence is checked as a ".txt" file under
		/// DebugDataPath; otherwise it tries to load the resource and tests the result for null.
		/// </summary>
		public static bool IsExist(string sPath)
		{
			if(Global.G_dwDebug==1)
				return File.Exists(Global.DebugDataPath + sPath + ".txt");
			
			return Resources.Load(sPath)!=null;
		}
        /// <summary>
        /// Converts a world point to grid coordinates by shifting back half a cell and dividing by
        /// the cell size. With a cell size of 10, x = 25 gives (25 - 5) / 10 = 2. Returns null when
        /// no map is loaded or the cell is out of bounds; otherwise it returns the map's own cell
        /// object, not the temporary one built here.
        /// </summary>
        public static Mas GetMas(Vector3 vec)
        {
            if(StageScript.MapData!=null)
            {
                Mas mas = new Mas((vec.x-Map.MasSize/2f) / Map.MasSize,(vec.z-Map.MasSize/2f) / Map.MasSize);
                if(mas.IsFeasible)
                {
                    return StageScript.MapData.GetMasData(mas);
                }
            }
            return null;
        }
        /// <summary>
        /// Inverse of GetMas: places x and z at the centre of the cell, leaving y untouched. With a
        /// cell size of 10, m_x = 2 gives 2 * 10 + 5 = 25.
        /// </summary>
        public static void SetPositon(ref Vector3 vec3, Mas mas)
        {
            vec3.x = mas.m_x * Map.MasSize + Map.MasSize / 2f;
            vec3.z = mas.m_y * Map.MasSize + Map.MasSize / 2f;

        }
        /// <summary>
        /// Restarts the stage music from the stage's sound list, indexed by the current turn flag.
        /// It then stores the name actually playing back into the stage data, so later comparisons
        /// see the current track.
        /// </summary>
        public static void ResetSound()
        {
			GameStartScript.GD.AudioSound.PlayAsBGM(GameStartScript.GStageScript.GetStageData().m_vsSoundName[GameStartScript.GStageScript.GetStageData().m_isPlayerTurn],0);
            GameStartScript.GStageScript.GetStageData().m_sSoundName = GameStartScript.GD.AudioSound.CurrentResourceName;
        }
        /// <summary>
        /// Builds a 1-unit-tall strip just above the bottom edge. Setting yMin keeps yMax, then
        /// height fixes yMax again; for y = 10 and height = 20 the strip spans 28 to 29.
        /// </summary>
        public static Rect GetLineRect(Rect rect)
        {
            Rect rect2 = new Rect(rect);
            rect2.yMin += rect.height - 2;
            rect2.height = 1;
            return rect2;
        }
		/// <summary>
		/// Collects every item with the same display name held by the other people in vtPeople,
		/// paired with its owner. Optionally it also collects matching items from pPerson's
		/// transport store, paired with a null owner. Matching is by DispName only, so different
		/// item instances with equal names all match.
		/// </summary>
		public static List<ItemPerson> GetAllSameItems(PersonScript pPerson,Item pItem,List<PersonScript>  vtPeople,bool isYusouIncluded)
		{
			var sItem = pItem.DispName;
			var vtItemList = new List<ItemPerson>();
			vtPeople.ForEach(p =>
				{
					if(p != pPerson){
						var vt = p.PersonData.ItemList.Where(item => item.DispName == sItem).ToList();
						vtItemList.AddRange(vt.Select(it => new ItemPerson(p,it)));
					}
				});
			
			if(isYusouIncluded){
				var pYusoutai = new Yusoutai(pPerson);
				
					var vt = pYusoutai.YusouData.GetItems("全").Where(i => i.DispName == sItem).ToList();
					vtItemList.AddRange(vt.Select(it => new ItemPerson(null,it)));
			}
				
			
			return vtItemList;
		}
		/// <summary>
		/// Moves num one step of speed per call, bouncing between minNum and maxNum, with isUp
		/// carrying the direction between calls. With max 1, min 0, speed 0.3 and num 0.9 rising,
		/// the next value is clamped to 1.0; the call after that sees num at max, flips down and
		/// gives 0.7.
		/// </summary>
		public static void UpDownFloat(ref float num,float maxNum,float minNum,float speed,ref bool isUp)
		{
			if(isUp){
				if(maxNum <= num){
					isUp = false;
					// On the turning call the value steps away from the bound without clamping, so
					// a speed wider than the range can overshoot the other bound.
					num = num - speed;
				}else{
					num = num + speed;
					if(num > maxNum) num = maxNum;
				}
			}else{
				if(minNum >= num){
					isUp = true;
					num = num + speed;
				}else{
					num = num - speed;
					if(num < minNum) num = minNum;
				}
			}
		}
        /// <summary>
        /// Projects a cell centre, lifted to terrain height, to screen space. The y axis is flipped
        /// so the result uses GUI coordinates with the origin at the top left. Without a main
        /// camera it returns the screen centre.
        /// </summary>
        public static Vector2 ScreenPoint(Mas mas)
        {
			var vec = Vector3.zero;
			SetPositon(ref vec,mas);
            vec.y = StageScript.MapData.MapTerrain.SampleHeight(vec);
            if(Camera.mainCamera != null)
            {
                Vector3 vec3 = Camera.mainCamera.WorldToScreenPoint(vec);
                vec3.y = Screen.height - vec3.y;
                return new Vector2(vec3.x, vec3.y);
            }
            return new Vector2(Screen.width / 2, Screen.height / 2);
        }
        /// <summary>
        /// Raycasts from a screen position through Camera.main and returns the first hit point. On
        /// a miss it returns (-100, -100, -100), which callers must treat as "no hit".
        /// </summary>
        public static Vector3 ConvertLocalPositionToWorldPoint(Vector3 localpos)
        {
            Ray ray = Camera.main.ScreenPointToRay(localpos);
            RaycastHit hit;
            Vector3 worldpos;
 
            if (Physics.Raycast(ray, out hit))
            {
                worldpos = hit.point;
                return worldpos;
            }
            else
            {
                return new Vector3(-100, -100, -100); ;
            }

        }
		/// <summary>
		/// Adds v and clamps the result into [min, max]; calling it with v = 0 is used elsewhere as
		/// a plain clamp.
		/// </summary>
		public static void NumUpF(ref float num,float v,float min,float max)
		{
			num = num + v;
			if(min > num){
                num = min;
            }else if(max < num){
                num = max;
			}
		}
		public static void NumUp(ref int num,int v,int min,int max)
		{
			 NumUp(ref num,v,min,max,false); 
		}
        /// <summary>
        /// With isLoop, going past one bound wraps to the other bound rather than by the overshoot.
        /// With min 0 and max 3, num 3 + 1 gives 0 and 0 - 1 gives 3, and 1 + 5 also gives 0.
        /// </summary>
        public static void NumUp(ref int num, int v, int min, int max, bool isLoop)
        {
            
            num = num + v;
            if(isLoop){
                if(min > num){
                    num = max;
                }else if(max < num){
                    num = min;
                }
            }else{
                if(min > num){
                    num = min;
                }else if(max < num){
                    num = max;
                }
            }
        }

		public static void PlayAsSE(string sName,bool canRensha = false)
		{
			GameStartScript.GD.AudioSound.PlayAsSE(sName,canRensha);
		}
        /// <summary>
        /// Cursor stepping driven by key presses: down/right moves forward and up/left moves back,
        /// wrapping inside [0, numMax). isTate chooses the vertical or the horizontal pair of keys.
        /// Forward wrapping tests equality with numMax, so num must already be in range and numMax
        /// must be at least 1.
        /// </summary>
        public static void NumUpLoop(ref int num, int numMax, bool isTate = true)
        {
            if(isTate)
            {
                if(InputKey.IsDownDown)
                {
                    num+=1;
                    if(num==numMax)num=0;
                }
                else if(InputKey.IsUpDown)
                {
                    num-=1;
                    if(num<0)num=numMax-1;
                }
            }
            else
            {
                if(InputKey.IsRightDown)
                {
                    num+=1;
                    if(num==numMax)num=0;
                }
                else if(InputKey.IsLeftDown)
                {
                    num-=1;
                    if(num<0)num=numMax-1;
                }
            }
            return;
        }
		public static void SetHintMessage(string sMessage)
		{
			GameStartScript.SetHintMessage(sMessage);
		}
        /// <summary>
        /// Advances one frame of a fade state machine over two fade layers: layer 0 is driven by
        /// dwDark and layer 1 by dwDark2. time is used as an integer divisor, so it must be
        /// nonzero, and the step is 255 / time. For time = 30 the step is 8, so a fade-out from 0
        /// ends after 32 calls at 256.
        /// </summary>
        public static void UpdateFadeInOut(ref FadeInOut eFadeInOut, ref int dwDark, ref int dwDark2,int time)
        {
            if (eFadeInOut == FadeInOut.E_FADE_IN)
            {
                // Fading in layer 0 forces dwDark2 to 0 on every step, and the state returns to
                // E_NOTHING once dwDark is no longer positive.
                if (dwDark > 0)
                {
                    dwDark -= 255 / time;
                    dwDark2 = 0;
					NGUI2D.SetFadeNum(0,dwDark);
                }
                else
                {
					NGUI2D.SetFadeNum(0,0);
                    eFadeInOut = FadeInOut.E_NOTHING;
                }
            }
            else if (eFadeInOut == FadeInOut.E_FADE_IN2)
            {
                if (dwDark2 > 0)
                {
                    dwDark2 -= 255 / time;
					NGUI2D.SetFadeNum(1,dwDark2);
                }
                else
                {
					NGUI2D.SetFadeNum(1,0);
                    eFadeInOut = FadeInOut.E_NOTHING;
                }
            }
            else if (eFadeInOut == FadeInOut.E_FADE_OUT)
            {
                if (dwDark < 255)
                {
                    dwDark += 255 / time;
					NGUI2D.SetFadeNum(0,dwDark); 
                }
                else
                {
					// A finished layer-0 fade-out stops normal drawing, pins the overlay at full,
					// and sets dwDark2 to 255. It then switches straight to E_FADE_IN, so a
					// fade-out is always followed by a fade-in without a separate call.
					NGUI2D.UpdateDrawOff();
					NGUI2D.SetFadeNum(0,255); 
                    dwDark2 = 255;
                    eFadeInOut = FadeInOut.E_FADE_IN;
                }
            }
            else if (eFadeInOut == FadeInOut.E_FADE_OUT2)
            {
                if (dwDark2 < 255)
                {
                    dwDark2 += 255 / time;
					NGUI2D.SetFadeNum(1,dwDark2); 
                }
                else
                {
					NGUI2D.SetFadeNum(1,255); 
                    // A finished layer-1 fade-out sets dwDark to 255 and stops, leaving the screen
                    // dark until a caller starts a fade-in.
                    dwDark = 255;
                    eFadeInOut = FadeInOut.E_NOTHING;
                }
            }
        }
		
		/// <summary>
		/// Returns true only for the exact weapon names listed; any other string, including null,
		/// gives false.
		/// </summary>
		public static bool IsJoutaiHenkaBuki(string sBukiName)
		{
			switch(sBukiName)
			{
			case "凍傷弾":
			case "追尾凍傷弾":
			case "大型猛毒弾":
			case "追尾猛毒弾":
			case "高速猛毒弾":
			case "高速錯乱弾":
			case "追尾錯乱弾":
			case "錯乱術弾":
			case "大型衝撃弾":
			case "追尾呪怨弾":
			case "大型呪怨弾":
			case "呪怨術弾":
			case "高速呪怨弾":
			case "封印術弾":
			case "追尾脱力弾":
			case "高速脱力弾":
			case "真月弓":
				return true;
			}
			
			return false;
		}
		/// <summary>
		/// Returns 1 as soon as the first nonzero flag in this ordered list of event entries is
		/// found; otherwise it returns 0. The else-if chain means the result never exceeds 1.
		/// </summary>
		public static int GetHanpatsudo()
		{
			var dwHanpatsudo = 0;
			if(GameStartScript.GD.setting2.vvtEvent["2"][99]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["2"][57]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["3"][99]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["4"][58]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["4"][99]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["5"][99]!=0){dwHanpatsudo++;}
			else if(GameStartScript.GD.setting2.vvtEvent["5"][98]!=0){dwHanpatsudo++;}
			
			return dwHanpatsudo;
		}
		
		/// <summary>
		/// Parses an int spec of three kinds. "R a:b" returns Random.Range(a, b), whose upper bound
		/// is exclusive, so "R3:7" gives 3 to 6. "L a:b:c" returns one listed value at random.
		/// Anything else is parsed as a plain integer. Null, empty or malformed input is logged and
		/// gives 0.
		/// </summary>
		public static int IntRandomParse(string s)
		{
			try{
				if(!string.IsNullOrEmpty(s)){
					if(s[0] == 'R'){
						var s2 = s.Substring(1);
						var vs = s2.Split(':').Select(s4 => int.Parse(s4)).ToList();
						
						return UnityEngine.Random.Range(vs[0],vs[1]);
					}else if(s[0] == 'L'){
						var s2 = s.Substring(1);
						var vs = s2.Split(':').Select(s4 => int.Parse(s4)).ToList();
						
						return vs[UnityEngine.Random.Range(0,vs.Count)];
					}else{
						return int.Parse(s);
					}
				}
			}catch(Exception e){
				Debug.Log(e.Message);
			}
			
			Debug.Log("error int parse:" + s);
			return 0;
		}
		/// <summary>
		/// When G_dwGameTitle is 1, known data folder and file keys are redirected to their
		/// alternate-title counterparts. Unknown keys, and every key under any other title, pass
		/// through unchanged.
		/// </summary>
		public static string GetGameDataPath(string sData)
		{
			if(Global.G_dwGameTitle == 1){
				switch(sData)
				{
				case "data":
					return "チルノdata";
				case "data_others":
					return "チルノdata_others";
				case "data_stages":
					return "チルノdata_stages";
				case "CharaDot":
					return "チルノCharaDot";
				case "BGM":
					return "チルノBGM";
				case "images":
					return "チルノimages";
				
				case "data_stages/stage":
					return "チルノdata_stages/chirno_stage";
				case "stage":
					return "chirno_stage";
				case "savedata":
					return "savedata_chirno";
				default:
					return sData;
				}
			}else{
				return sData;
			}
		}

		/// <summary>
		/// Smallest distance from masData to any cell any target can attack. The value 40 is
		/// returned when there are no targets, so 40 acts as "out of reach".
		/// </summary>
		public static int GetMinKyoriFromPeople(Mas masData,List<PersonScript> targetPeople)
		{
			if(targetPeople.Count>0){
				return targetPeople.Min(p=> GetMinKyori(masData,p.AttackableMas));
			}
			
			return 40;
		}
		/// <summary>
		/// A null or empty cell list also yields 40, so a person without attackable cells does not
		/// pull the minimum down.
		/// </summary>
		public static int GetMinKyori(Mas masData,List<Mas> targetMasList)
		{
			if(targetMasList!=null && targetMasList.Count>0){
				return targetMasList.Min(m => GetKyori(m,masData));
			}
			
			return 40;
		}
        /// <summary>
        /// Compares only x and z, each rounded to one decimal through string formatting; y is
        /// ignored.
        /// </summary>
        public static bool IsSameXY(Vector3 vec3, Vector3 vec3_2)
        {
            return vec3.x.ToString("F1") == vec3_2.x.ToString("F1")  && vec3.z.ToString("F1") == vec3_2.z.ToString("F1");
        }
		public static int GetKyori(PersonScript p1,PersonScript p2)
		{
			return GetKyori(p1.MasData,p2.MasData);
		}
        /// <summary>
        /// Manhattan distance between two cells: (1,2) and (4,0) give 3 + 2 = 5.
        /// </summary>
        public static int GetKyori(Mas mas1, Mas mas2)
        {
            return Math.Abs(mas1.m_x - mas2.m_x) + Math.Abs(mas1.m_y - mas2.m_y);
        }
		
		/// <summary>
		/// Enqueues a neighbour for the free-cell search only if it is on the map and has not been
		/// queued yet (by Mas equality). With isNearRootFromTargetMas it must also be enterable by
		/// the target. With withinMovable it must also lie in the target's precomputed movable set.
		/// </summary>
		protected static void AddMasForSeachingEmpty(Mas mas,PersonScript pTarget,bool withinMovable,bool isNearRootFromTargetMas,List<Mas> vtList)
		{
			if(mas.IsFeasible && 
				(!isNearRootFromTargetMas || pTarget.IsMovableMas(mas, true)) && 
				(!withinMovable || (pTarget.MovableMas!=null && pTarget.MovableMas.Contains(mas)))&& 
				!vtList.Contains(mas)){
				vtList.Add(mas);
			}
		}
		
        /// <summary>
        /// Breadth-first search outward from baseMas that returns the first cell which can be stood
        /// on and holds no other person. vtList serves as both the queue and the visited set, with
        /// c as the read index. The loop ends when the queue runs dry, which gives null.
        /// </summary>
        public static Mas GetArroundEmptyMas(Mas baseMas, PersonScript pTarget, bool withinMovable ,bool isNearRootFromTargetMas)
        {
            Map pMap = StageScript.MapData;
			List<Mas> vtList = new List<Mas>();
			vtList.Add(baseMas);
			
			int c = 0;
			while(vtList.Count > c){
				var m = vtList[c++];
				
                // Passability uses the target's own movement rules when there is a target, and
                // otherwise a cost below 10.
                if (m.IsFeasible && ((pTarget != null && pTarget.IsMovableMas(m, true)) || (pTarget == null && m.Cost < 10)))
                {
                    List<PersonScript> dummylist = GameStartScript.GD.GetPeopleData(m, true);
                    // A cell counts as free when it is empty or when every occupant is the target
                    // itself, its parent, or one of its linked children.
                    if (dummylist.Count == 0 || dummylist.All(pp => pp == pTarget || pp.PersonData.ParentPerson == pTarget || pTarget.PersonData.ParentPerson == pp))
                    {
                        return m;
                    
                    }
                }
                var vtMas = new List<Mas>();
                vtMas.Add(new Mas(m.m_x + 1,m.m_y)); 
                vtMas.Add(new Mas(m.m_x - 1,m.m_y)); 
                vtMas.Add(new Mas(m.m_x,m.m_y - 1)); 
                vtMas.Add(new Mas(m.m_x,m.m_y + 1));
				if(pTarget!=null){
					// Neighbours are queued farthest from the target's current cell first, which
					// sets the tie-break order between cells at the same search depth.
					vtMas = vtMas.OrderByDescending(mas=>GetKyori(pTarget.MasData,mas)).ToList();
				}
				foreach(var tempMas in vtMas){
					AddMasForSeachingEmpty(tempMas, pTarget,withinMovable,isNearRootFromTargetMas,vtList);
				}
			}
            return null;
        }
		/// <summary>
		/// Spawns a clone of the "SkimaEffect" template at the cell centre, 2 units above the
		/// cell's stored height, and activates it.
		/// </summary>
		public static void MakeSkimaEffect(Mas mas)
		{
			GameObject gameObject = GameStartScript.GetGameObject("SkimaEffect");
			Vector3 vec3 = mas.NaturalPosition;
			CommonFunctions.SetPositon(ref vec3,mas);
			var vy = mas.MasHeight;
			vec3.y = vy+2;
			GameObject gameObject2 = (GameObject)GameObject.Instantiate(gameObject);
			gameObject2.transform.position = vec3;
			gameObject2.SetActiveRecursively(true);
		}
        /// <summary>
        /// Shorthand for MakePerson with registration turned on.
        /// </summary>
        public static PersonScript MakePerson(string sShortName, Mas mas, int dwMikata)
        {
			return MakePerson(sShortName, mas, dwMikata,true);
		}
        /// <summary>
        /// Clones the "DotHokou" template as a new unit named sShortName. When isRegistor is set,
        /// the unit is fully set up, moved to the nearest free cell and added to the game data.
        /// Otherwise only its name and images are set and it is left hidden.
        /// </summary>
        public static PersonScript MakePerson(string sShortName, Mas mas, int dwMikata,bool isRegistor)
        {
            GameObject gameObject = GameStartScript.GetGameObject("DotHokou");
            GameObject gameObject2 = (GameObject)GameObject.Instantiate(gameObject);
            gameObject2.name = sShortName;
            // The clone is activated first because GetComponentInChildren only finds components on
            // active objects. Everything is then deactivated, and only the light's object and the
            // root are reactivated.
            gameObject2.SetActiveRecursively(true);
            Light light = gameObject2.GetComponentInChildren<Light>();
            gameObject2.SetActiveRecursively(false);
            light.gameObject.SetActive(true);
            gameObject2.SetActive(true);
            PersonScript ps = gameObject2.GetComponent<PersonScript>();
			if(isRegistor){
				ps.Init(sShortName);
				ps.PersonData.IsMikata = dwMikata;
				// The requested cell may be taken; the search gives the nearest free one. If none
				// is found, the unit keeps its initial position.
				mas = GetArroundEmptyMas(mas, ps,false,false);
				if(mas!=null){
					ps.SetMasDirectly(mas, true, true);
				}

				ps.DrawKageOnOff(true);
				GameStartScript.GD.AddPerson(ps);
				// The light is shown only when quality is at least 1, the stage is a search map,
				// and the unit belongs to the E_MIKATA_CHIRNO side.
				light.enabled = Global.setting3.QualityLevel>=1 && GameStartScript.GStageScript.IsSakutekiMap && ps.PersonData.IsMikata2 == MikataClass.E_MIKATA_CHIRNO;
				ps.PersonLight = light;
			}else{
				ps.PersonData.ShortName = sShortName;
				ps.SetImages();
				GameStartScript.SetActiveObject(ps.transform, false);
			}
            return ps;
        }
        /// <summary>
        /// Sizes a box around a centre point: width is the full character count times size,
        /// newlines included, and height is the line count times size.
        /// </summary>
        public static Rect MakeRect(float centerX, float centerY, string s, int size)
        {
            float width = s.Length * size;
            float height = s.Split('\n').Length * size;
            return new Rect(centerX - width / 2, centerY - height / 2, width, height);
        }
        public static float GetAlphaNum(int dwCnt, int maxNum, int dwTaiki)
        {
           return GetAlphaNum(dwCnt,maxNum,dwTaiki,0);
        }
        /// <summary>
        /// Triangular alpha curve over a counter: the value rises with dwCnt up to the midpoint,
        /// falls afterwards, is shifted by baseNum and clamped to [0, 1]. For maxNum 60 and dwTaiki
        /// 20, both dwCnt 10 and dwCnt 50 give 10 / 20 = 0.5.
        /// </summary>
        public static float GetAlphaNum(int dwCnt, int maxNum, int dwTaiki,float baseNum)
        {
            float num;
            if(dwCnt < maxNum/2)
            {
                num = dwCnt;
                              
            }
            else
            {
                num = Math.Abs(maxNum-dwCnt);
            }
            float dw =  num/((maxNum-dwTaiki)/2f) + baseNum;
			NumUpF(ref dw ,0,0,1);
            return dw;
        }
        /// <summary>
        /// With isResetLoop, the counter wraps as a sawtooth from 0 to dwMax - 1. Otherwise it
        /// ping-pongs: for dwMax 4, the counts 0 to 7 map to 0,1,2,3,4,3,2,1.
        /// </summary>
        public static int GetLoopNum(int dwCnt, int dwMax, bool isResetLoop = false)
        {
            if (isResetLoop)
            {
                return dwCnt % dwMax;
            }
            else
            {

                int num = dwCnt % (dwMax * 2);
                return num < dwMax ? num : 2 * dwMax - num;
            }
        }
        /// <summary>
        /// The float overload rounds the rate to the nearest integer before the roll.
        /// </summary>
        public static bool IsKakuritsu100(float dwRate)
        {
            return IsKakuritsu((int)Math.Round(dwRate), 100);
        }
        public static bool IsKakuritsu100(int dwRate)
        {
            return IsKakuritsu(dwRate, 100);
        }
        /// <summary>
        /// Rolls an integer from 0 to 99 and succeeds when it is below dwRate. A rate of 30
        /// succeeds on about 30% of calls, a rate of 100 or more always succeeds, and 0 or less
        /// never does.
        /// </summary>
        public static bool IsKakuritsu(int dwRate, int dwMaxNum)
        {
            return UnityEngine.Random.Range(0, 100) < dwRate;
        }
        /// <summary>
        /// Formats a range for display. Checks run in order: equal bounds print one number; a zero
        /// minimum prints only the maximum; a maximum of 99 or more prints the infinity sign;
        /// anything else prints "min-max". Because of that order, (0, 99) prints "99" and (2, 99)
        /// prints the infinity sign.
        /// </summary>
        public static string GetShateiString(int dwMin, int dwMax)
        {
            if (dwMin == dwMax)
            {
                return "" + dwMin;
            }
            if (dwMin == 0)
            {
                return "" + dwMax;
            }
            if (dwMax >= 99)
            {
                return "\u221e";
            }
            if (dwMin != dwMax)
            {
                return dwMin + "-" + dwMax;
            }
            return string.Empty;
        }
        /// <summary>
        /// Changes only the alpha of the material's "_TintColor"; reading renderer.material gives
        /// this renderer its own material instance.
        /// </summary>
        public static void SetAlpha(Transform trans, float alpha)
        {
            Color color = trans.renderer.material.GetColor("_TintColor");
            color.a = alpha;
            trans.renderer.material.SetColor("_TintColor", color);
        }

        /// <summary>
        /// Calls Koutai on the first listed person who is present, has no parent, and has double
        /// partners, then stops; later names are ignored.
        /// </summary>
        public static void SetDoubleOrTripleKoutai(List<string> argsList)
        {
            foreach (string person2Name in argsList)
            {
                PersonScript person2 = GameStartScript.GD.GetPersonData(person2Name);
                if (person2 != null && person2.PersonData.ParentPerson == null && person2.PersonData.DoublePeople.Count > 0)
                {
                    person2.PersonData.Koutai();
                    break;
                }
            }
        }
        /// <summary>
        /// Swaps p toward the CPU's chosen swap target. Nothing happens if the target is p itself.
        /// One swap is made, and a second follows when p has more than one double partner and the
        /// target is a child.
        /// </summary>
        public static void SetDoubleOrTripleKoutai2(PersonScript p)
        {

            PersonScript ps22 = p.GetTargetKoutaiForCpu();
            if (ps22 == p) return;

            p.PersonData.Koutai();
            if (p.PersonData.DoublePeopleList.Count == 1 || !ps22.PersonData.IsChild) return;
            p.PersonData.Koutai();
        }
        /// <summary>
        /// Draws the money panel: an outlined skin with the current money total as a centred label
        /// on top.
        /// </summary>
        public static void DrawMoney(Rect rect)
        {
			NGUI2D.DrawBrightFlatOutline("money_skin", rect, new Color(0.5019608f, 0.7529412f, 1f), false, 0.8f);
			NGUI2D.DrawUILabel("money", rect, GameStartScript.GD.setting2.DwMoeny + "円", 22, Color.white, UIWidget.Pivot.Center, 1f, false);
        }
        /// <summary>
        /// Wraps each of the person's items as a command entry with the E_DUMMY state; the Ex
        /// variant below builds the same list into the extended box type.
        /// </summary>
        public static ItemCommandBox CreateItemCommandBox(PersonScript p)
        {
            var vtListCommand = new List<CommandItem>();
            p.PersonData.ItemList.ForEach(it => vtListCommand.Add(new ItemCommandItem(it, E_NormalState.E_DUMMY)));
            return new ItemCommandBox(p, vtListCommand);
        }
        public static ItemCommandBoxEx CreateItemCommandBoxEx(PersonScript p)
        {
            var vtListCommand = new List<CommandItem>();
           p.PersonData.ItemList.ForEach(it => vtListCommand.Add(new ItemCommandItem(it, E_NormalState.E_DUMMY)));
            return new ItemCommandBoxEx(p, vtListCommand);
        }

        /// <summary>
        /// Sums the support levels between p and each same-side person within dwKyoriMax, excluding
        /// p itself and gates.
        /// </summary>
        public static int GetShienPeopleLevel(PersonScript p, int dwKyoriMax)
        {
            var vtList = GetAllPerson(p, 0, dwKyoriMax, false, false).Where(p2 => p2.PersonData.IsMikata == p.PersonData.IsMikata).ToList();
            return vtList.Sum(p2=>GameStartScript.GD.ShienList.GetShienLevel(p.ShortName, p2.ShortName));
        }
        /// <summary>
        /// Scans the square of side 2 * max + 1 around p and keeps cells whose Manhattan distance
        /// lies in [dwKyoriMin, dwKyoriMax], so the shape is a diamond. For max 1 and min 0, 5 of
        /// the 9 cells are kept, p's own cell among them.
        /// </summary>
        public static List<PersonScript> GetAllPerson(PersonScript p, int dwKyoriMin, int dwKyoriMax, bool isIncludeMyself, bool isIncludeGate)
        {
            var vtList = new List<PersonScript>();
            int dw = p.MasData.m_x;
            int dw2 = p.MasData.m_y;
            for (int i = -dwKyoriMax; i <= dwKyoriMax; i++)
            {
                for (int j = -dwKyoriMax; j <= dwKyoriMax; j++)
                {
                    var m = new Mas(dw + i, dw2 + j);
                    var dwKyori = GetKyori(p.MasData, m);
                    if (dwKyori <= dwKyoriMax && dwKyori >= dwKyoriMin)
                    {
                        List<PersonScript> vtList2 = GameStartScript.GD.GetPeopleData(m, isIncludeGate);
                        if (vtList2 != null && vtList2.Count > 0)
                        {
                            vtList2 = vtList2.Where(p2 =>
                                                                           isIncludeMyself || p2 != p).ToList();//自分以外
                            
                            if (vtList2.Count > 0)
                            {
                                vtList.AddRange(vtList2);
                            }
                        }
                    }
                }
            }
            return vtList;
        }
        /// <summary>
        /// Picks a name by whose turn it is alone; the stage argument is not used.
        /// </summary>
        public static string GetPlayName_Chirno(string dwStage, int isPlayerTurn)
        {
            if (isPlayerTurn >= 1)
            {
                return "味方1";
            }
            else
            {
				return "敵2";
            }


        }

        /// <summary>
        /// Maps a stage key and turn flag to a name string, with some stages also checking which
        /// people are on the map. Stage keys are compared as exact strings. Keys that are not
        /// handled, and stage "18" on the enemy turn without that person present, fall through to
        /// the generic choice below.
        /// </summary>
        public static string GetPlayName(string dwStage, int isPlayerTurn)
        {
            switch (dwStage)
            {
                case "1":
                    if (isPlayerTurn >= 1)
                    {
                        if (GameStartScript.GD.GetPersonData("巫女") != null)
                        {
                            return "春色小径";
                        }
                        else
                        {
                            return "ほおずきみたいに紅い魂";
                        }
                    }
                    else
                    {
                        return "ほおずきみたいに紅い魂";
                    }
                case "2":
                    if (isPlayerTurn == 1) return "東方妖々夢";
                    if (isPlayerTurn == 2) return "リフレーン";
					
                    return "おてんば恋娘";
                case "2.5":
                    if (isPlayerTurn >= 1) return "東方妖々夢";
                    return "リフレーン";
                    
                case "3":
                    if (isPlayerTurn >= 1) return "感情の摩天楼";
                    return "幽霊客船の時空を越えた旅";
                case "3.5f":
                    if (isPlayerTurn >= 1) return "万年置き傘にご注意を";
                    return "門前の妖怪小娘";
                case "4":
                    if (isPlayerTurn >= 1) return "ゴーストリード";
                    return "幽霊楽団";
                case "5":
                    if (isPlayerTurn >= 1) return "阿礼の子供";
                    return "少女さとり";
                case "6":
                    if (isPlayerTurn >= 1) return "華のさかづき大江山";
                    return "華のさかづき大江山";
                case "7":
                    if (isPlayerTurn >= 1) return "月まで届け";
                    return "緑眼のジェラシー";
                case "8":
                    if (isPlayerTurn >= 1) return "妖々跋扈";
                    return "ティアオイエツォン";
                case "8.5":
                    if (GameStartScript.GD.GetPersonData("白夜") != null) return "月時計";
                    return "妖魔夜行";
                    
                case "9":
                    if (isPlayerTurn >= 1) return "グリモワールオブアリス";
                    return "幽夢";
                case "10":
                    if (isPlayerTurn >= 1)
                    {
                        if (GameStartScript.GD.GetPersonData("白夜") != null)
                        {
                            return "月時計";
                        }
                        else
                        {
                            return "春色小径";
                        }
                    }
                    else
                    {
                        return "フォールオブフォール";
                    }
                case "11":
                    if (isPlayerTurn >= 1) return "芥川龍之介の河童";
                    return "フォールオブフォール";
                case "11.5": 
                    if (isPlayerTurn >= 1) return "リフレーン";
                    return "クリスタライズシルバー";
                case "12":
                    if (isPlayerTurn >= 1) return "妖怪の山2";
                    return "妖怪の山1";
                case "13":
                    if (isPlayerTurn >= 1) return "風神少女";
                    return "妖怪の山1";
                case "14":
                    if (isPlayerTurn >= 1) return "幽雅に咲かせ";
                    return "有頂天変";
                case "15":
                    if (isPlayerTurn >= 1) return "六十年目の東方裁判";
                    if (GameStartScript.GD.setting1.Nanido == 0 && GameStartScript.GD.setting1.IsCasual == 1) return "平成のエイリアン";
                    return "キャプテンムラサ";
                    
                case "16":
                    return "風穴";
                    
                case "17":
                    if (GameStartScript.GD.GetAllDeadGateOrRocks().Any(p=>p.ShortName == "門こいし")) return "ハルトマン";
                    return "ラストリモート";
                    
                case "18":
                    if (isPlayerTurn >= 1) return "ネクロファンタジア";
                    
                    if (GameStartScript.GD.GetPersonData("チルノ") != null) return "おてんば恋娘";
                    else
                    break;
                case "19":
                    if (isPlayerTurn >= 1) return "夜が降りてくる";
                    return "妖怪宇宙旅行";
                case "20":
                    if (isPlayerTurn >= 1) return "砕月";
                    return "綿月のスペルカード";
                case "21":
                    return "少女綺想曲";
                
            }

            // Generic fallback: one name for the player's turn, and for the enemy turn a choice by
            // stage key where any key other than "1", "2" or "3" gives the second name.
            if (isPlayerTurn >= 1)
            {
                return "味方1";
            }
            else
            {
                switch (dwStage)
                {
                    case "1":
                    case "2":
                    case "3":
                        return "敵1";
                    case "4":
                    case "5":
                    case "6":
                    default:
                        return "敵2";
                }
            }
        }
    }


}
