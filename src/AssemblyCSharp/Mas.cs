/*
 * Mas is one map square, identified by integer grid coordinates. It caches its terrain's movement
 * cost and ground height on demand, and the first constructor also stores search data: remaining
 * move cost, facing and the square it came from. Equals, GetHashCode and == look only at x and y,
 * so separately created squares for the same cell match in lists, sets and dictionaries. Height,
 * screen position and range checks read StageScript.MapData and the current stage, so these must
 * be set up before those members are used. The gate and rock methods create a scene object on this
 * square and keep its component, so IsGate can report whether it still stands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
	
namespace AssemblyCSharp
{
	[Serializable]
	public class Mas
	{
		public Mas( int x, int y, int dwMoveRest, E_Muki emuki, Mas masBefore )
		{
			m_x = x;
			m_y = y;
			m_eMuki = emuki;
			m_dwMoveRestCost = dwMoveRest;
			m_masBefore = masBefore;
		}

		public Mas( int x, int y )
		{
			m_x = x;
			m_y = y;
		}

		public Mas( int x, int y, string masType )
		{
			m_x = x;
			m_y = y;
			m_eMas = masType;
			// Cost is fixed from the terrain name here, so the Cost property only recomputes it if
			// the result is zero or less.
			m_dwCost = Chikei.GetMoveCost( masType, null, false );
		}

		public Mas( float x, float y )
		{
			// Math.Round rounds halves to the even neighbour by default, so 2.5 becomes 2 and 3.5
			// becomes 4.
			m_x = (int)Math.Round( x );
			m_y = (int)Math.Round( y );
		}

		public UnityEngine.Vector3 NaturalPosition
		{
			get
			{
				UnityEngine.Vector3 v = Vector3.zero;
				CommonFunctions.SetPositon( ref v, this );
				return v;
			}
		}

		public bool IsKaihuku()
		{
			return ( Chikei.GetKaifuku( this.EMas ) > 0 );
		}

		/// <summary>
		/// 移動する元。
		/// </summary>
		public Mas MasBefore
		{
			get
			{
				return m_masBefore;
			}
			set
			{
				m_masBefore = value;
			}
		}

		/// <summary>
		/// 地形。
		/// </summary>
		public String EMas
		{
			get { return m_eMas; }
		}

		public void SetNewMasType( String eMas )
		{
			m_eMas = eMas;
			// Resetting to -1 makes the next read of Cost recompute the cost for the new terrain.
			m_dwCost = -1;
			StageScript.MapData.SetMahoujin( this );
		}

		public int Cost
		{
			get
			{
				// A zero or negative cost is never kept, so it is looked up again on every read.
				if ( m_dwCost <= 0 )
				{
					m_dwCost = Chikei.GetMoveCost( this, null, false );
				}
				return m_dwCost;
			}
		}

		/// <summary>
		/// マスの地面の高さの下限。
		/// </summary>
		static public float baseTerrainHeight(String dwStageNum)
		{
			if (Global.G_dwGameTitle == 0)
			{
				// The invariant culture makes "11.5" parse the same under any locale. A stage id
				// that is not a number throws here before any check runs.
				float stageNum = float.Parse(dwStageNum, System.Globalization.CultureInfo.InvariantCulture);
				// These exact matches come before the numeric test. Stage "5" gives 0, "8" gives
				// 100, "17" gives 0 and "16" gives 95.
				if (dwStageNum == "11.5") return 30;
				if (dwStageNum == "16") return 95;
				if (   stageNum < 7
					|| dwStageNum == "17"
					|| dwStageNum == "15") return 0;
				else return 100;
			} else
			{
				if (dwStageNum == "2" || dwStageNum == "3")
				{
					return 0;
				}
				else return 100;
			}
		}

		/// <summary>
		/// マスの地面の高さ。
		/// </summary>
		public float MasHeight
		{
			get
			{
				// Int32.MinValue marks a height that has not been sampled yet, so the terrain is
				// sampled only once.
				if (m_dwMasHeight == Int32.MinValue)
				{
					UnityEngine.Vector3 v = Vector3.zero;
					CommonFunctions.SetPositon(ref v, this);
					m_dwMasHeight = StageScript.MapData.MapTerrain.SampleHeight(v);
				}
				// The stage floor is applied on every read and the raised value is stored. For
				// example, a sampled height of 20 on stage "8" of title 0 becomes 100.
				if ( m_dwMasHeight < baseTerrainHeight( GameStartScript.GStageScript.GetStageData().m_dwStage ) )
				{
					m_dwMasHeight = baseTerrainHeight( GameStartScript.GStageScript.GetStageData().m_dwStage );
				}
				return m_dwMasHeight;
			}
		}

		#region 判定

		/// <summary>
		/// 実在しうるか。
		/// </summary>
		public bool IsFeasible
		{
			get
			{
				// Both upper bounds are inclusive, so MasMaxX and MasMaxY are the last valid
				// indices.
				return ( m_x >= 0 && m_x <= StageScript.MapData.MasMaxX && m_y >= 0 && m_y <= StageScript.MapData.MasMaxY );
			}
		}

		public override bool Equals( object mas )
		{
			if ( mas == null || !( mas is Mas ) )
			{
				return false;
			}
			// Comparing the "x,y" strings matches squares on coordinates alone, in step with
			// GetHashCode.
			return ( ToString() == mas.ToString() );
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
		
		public override string ToString()
		{
			return m_x.ToString() + "," + m_y.ToString();
		}
		
		#endregion



		public UnityEngine.Vector2 ScreenPoint
		{
			get
			{
				return CommonFunctions.ScreenPoint( this );
			}
		}

		public bool IsGamenNai()
		{
			if ( !GameStartScript.GCameraScript.gameObject.activeInHierarchy )
			{
				return false;
			}
			UnityEngine.Vector2 vec = this.ScreenPoint;
			// The left edge allows 50 pixels off screen, while the other edges are the exact
			// screen bounds.
			return ( vec.x >= -50 && vec.x <= UnityEngine.Screen.width &&
					 vec.y >= 0 && vec.y <= UnityEngine.Screen.height	);
		}

		/// <summary>
		/// 最小距離と、最大距離の間にあるマスのリストを返す。
		/// </summary>
		public List<Mas> GetMasList( int dwMinKyori, int dwMaxKyori )
		{
			var tMasList = new List<Mas>();
			// This scans a (2·max+1)² block, which is 25 cells for max 2. Each cell is then
			// filtered by map bounds and by GetKyori. A negative max gives an empty list.
			for ( int i = -dwMaxKyori; i <= dwMaxKyori; i++ )
			{
				for ( int j = -dwMaxKyori; j <= dwMaxKyori; j++ )
				{
					Mas mas = new Mas( m_x + i, m_y + j );
					if ( mas.IsFeasible )
					{
						int kyori = CommonFunctions.GetKyori( this, mas );
						if ( kyori >= dwMinKyori && kyori <= dwMaxKyori )
						{
							tMasList.Add( mas );
						}
					}
				}
			}
			return tMasList;
		}

		#region ギミック

		/// <summary>
		/// 城門。
		/// </summary>
		public PersonScript GatePerson
		{
			get { return m_pGatePerson; }
		}

        /// <summary>
        /// 城門か。
        /// </summary>
        public bool IsGate
        {
            get
            {
                return ( m_pGatePerson != null && !m_pGatePerson.IsDead );
            }
        }

		public void SetGateStatus( int dwTaikyuu, int dwShubi )
		{
			// A durability of zero or less creates nothing and leaves any earlier gate reference
			// in place.
			if ( dwTaikyuu > 0 )
			{
				UnityEngine.GameObject gateSampleObj = GameStartScript.GetGameObject( "GateSample" );
				UnityEngine.GameObject insGate = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( gateSampleObj, NaturalPosition, UnityEngine.Quaternion.identity );
				m_pGatePerson = insGate.GetComponent<GatePersonScript>();
				insGate.SetActive( false );
				GatePersonScript gatePerson = insGate.GetComponent<GatePersonScript>();
				gatePerson.PersonData.MaxHP = dwTaikyuu;
				gatePerson.PersonData.HP = dwTaikyuu;
				gatePerson.PersonData.TargetHP = dwTaikyuu;
				gatePerson.PersonData.ShubiOriginal = dwShubi;
				gatePerson.PersonData.MabouOriginal = dwShubi;
				// On these stages the gate belongs to the player's side. On stage 6 of title 1 its
				// HP is then replaced according to difficulty, 1000 when Nanido is 0 and 800
				// otherwise.
				if ( GameStartScript.GStageScript.GetStageData().m_dwStage == "7" || GameStartScript.GStageScript.GetStageData().m_dwStage == "14"
                    || GameStartScript.GStageScript.GetStageData().m_dwStage == "18"
                    || ( Global.G_dwGameTitle == 1 && GameStartScript.GStageScript.GetStageData().m_dwStage == "6" ) )
				{
					gatePerson.PersonData.IsMikata = 1;
					if ( Global.G_dwGameTitle == 1 && GameStartScript.GStageScript.GetStageData().m_dwStage == "6" )
					{
						if ( GameStartScript.GD.setting1.Nanido == 0 )
						{
							gatePerson.PersonData.MaxHP = 1000;
							gatePerson.PersonData.HP = 1000;
						} else
						{
							gatePerson.PersonData.MaxHP = 800;
							gatePerson.PersonData.HP = 800;
						}
					}
				} else
				{
					gatePerson.PersonData.IsMikata = 0;
				}
				gatePerson.PersonData.ShortName = EMas;
				gatePerson.PersonData.FullName = EMas;
				gatePerson.SetMasDirectly( this, true, false );
			}
		}

		public PersonScript SetRockStatus( int dwTaikyuu, int dwMaxTaikyuu, int dwShubi, string sName, string sID, string sGroup )
		{
			// The int overload of Random.Range excludes the upper bound, so this picks rock1,
			// rock2 or rock3.
			UnityEngine.GameObject rock = GameStartScript.GetGameObject( "rock" + UnityEngine.Random.Range( 1, 4 ).ToString() );
			UnityEngine.GameObject insRock = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( rock, NaturalPosition, UnityEngine.Quaternion.identity );
			insRock.SetActive( true );
			m_pGatePerson = insRock.GetComponent<GatePersonScript>();
			GatePersonScript rockPerson = insRock.GetComponent<GatePersonScript>();
			rockPerson.PersonData.MaxHP = dwMaxTaikyuu;
			rockPerson.PersonData.HP = dwTaikyuu;
			rockPerson.PersonData.TargetHP = dwTaikyuu;
			rockPerson.PersonData.ShubiOriginal = dwShubi;
			rockPerson.PersonData.MabouOriginal = dwShubi;
			rockPerson.PersonData.TekiGroupID = sGroup;
			rockPerson.PersonData.TekiID = sID;
			rockPerson.PersonData.IsMikata = 0;
			rockPerson.PersonData.ShortName = sName;
			rockPerson.PersonData.FullName = sName;
			rockPerson.SetMasDirectly( this, true, false );
			// Because 30 is positive, Cost returns it without a new lookup until SetNewMasType
			// resets it.
			m_dwCost = 30;
			return m_pGatePerson;
		}

		#endregion


		#region フィールド

		public int m_x;

		public int m_y;

		/// <summary>
		/// 移動する元。
		/// </summary>
		[NonSerialized]
		private Mas m_masBefore;

		/// <summary>
		/// 地形。
		/// </summary>
		private String m_eMas = "平地";

		/// <summary>
		/// コスト。
		/// </summary>
		private int m_dwCost = -1;

		/// <summary>
		/// 地形の高さ。
		/// </summary>
		float m_dwMasHeight = Int32.MinValue;

		/// <summary>
		/// These fields hold search results and scene references, so they are not serialized with
		/// the coordinates.
		/// </summary>
		[NonSerialized]
		public int m_dwMoveRestCost;

		[NonSerialized]
		public E_Muki m_eMuki;

		[NonSerialized]
		private PersonScript m_pGatePerson;

		#endregion

		public static bool operator ==(Mas mas1, Mas mas2)
		{
			// Casting to object avoids calling this operator again. Two nulls count as equal, and
			// one null against a square does not.
			if ((object)mas1 == null || (object) mas2 == null) return ((object)mas1 == null && (object)mas2 == null);
			return mas1.m_x == mas2.m_x && mas1.m_y == mas2.m_y;
		}
		public static bool operator !=(Mas mas1, Mas mas2)
        {
            return !(mas1 == mas2);
        }
	}
}
