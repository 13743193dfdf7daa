using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace AssemblyCSharp
{
[System.Serializable]
public class Engun
{

	private int	   m_dwTurnNum;  //何ターン目で再生するか
	private string sString;
	private int m_isMikata;
	
	public Engun( int dwTurnNum , string sLine , int isMikata )
	{
		m_dwTurnNum	= dwTurnNum;
		sString		= sLine;
		m_isMikata = isMikata;
	}
	public int TurnNum{get{ return m_dwTurnNum; }}
	public string MakePersonString{get{ return sString; }}
	public int IsMikata{get{ return m_isMikata; }}
	
	
	public List<string> ArgList
	{
		// Recomputed on every access by splitting on single spaces, so each argument must be
		// separated by exactly one space.
		get{ return MakePersonString.Split(' ').ToList(); }
	}
	
	/// <summary>
	/// 指定ターン後のIncrementStepタイミングで出現させるマスを返す
	/// </summary>
	/// <returns>The shutsugen mas.</returns>
	public Mas ShutsugenMas
	{
		get
		{
			try{
			//コマンド、もしくはキャラ名に対してユニットを移動させたタイミングで出現させるキャラを指定
			//引数が「x,y」のパターンの指定かをチェック
			if( ArgList.Any( arg=> arg.IndexOf(',')!=-1/*座標指定の場合*/) )
			{
				//※パーサがきつく、「,」の前後に半角スペースを入れるとダメ。なので、このデータは「,」の後に半角スペースを入れられない
				
				int x = 0;
				int y = 0;

				// Only the first argument containing ',' is used. "3,5" gives Mas(3,5). If either
				// half fails to parse, the whole argument is looked up as a person name and that
				// unit's square is used. If no such person is found, the result stays (0,0).
				string test = ArgList.First( arg=> arg.IndexOf(',')!=-1/*座標指定の場合*/);
				if(!int.TryParse(test.Split(',')[0],out x)
				   || !int.TryParse(test.Split(',')[1],out y)
				   )
				{
					var p = GameStartScript.GD.GetPersonData( test);
					if(p!=null)
					{
						x = p.MasData.m_x;
						y = p.MasData.m_y;
					}
				}
				
				return new Mas(x, y);
			}
				
			}catch(System.Exception ex)
			{
				Debug.Log(ArgList[1]+":" +ex.Message);
			}
			// Reached when no argument contains ',' or when parsing throws, so callers must handle
			// null.
			return null;
				
		}
	}
	
	/// <summary>
	/// このセリフが演出コマンドかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is command; otherwise, <c>false</c>.</returns>
	public bool IsCommand()
	{
		// A line starting with '*' is treated as a staging command rather than speech.
		return sString[0] == '*';
	}
	
	
}


/// <summary>
/// いつ誰がどうだったら何のフラグを立てるかを設定する
/// </summary>
[System.Serializable]
public class TalkFlg
{
		private string m_dwStage;//会話フラグの配列は章ごとにバラバラなのでキーに章名を入れる

	private Dictionary<string , int> m_tDicTalkEvent = new Dictionary<string , int>();

	public TalkFlg( string dwStage)
	{
		m_dwStage = dwStage;
		Init();
	}
	
	void Init()
	{
		switch (m_dwStage)
		{
			case "1":
 				break;
		}
	}
	
	/// <summary>
	/// 会話フラグを設定。
	/// </summary>
	/// <param name="s1">S1.</param>
	/// <param name="s2">S2.</param>
	/// <param name="eventNum">Event number.</param>
	/// <param name="isReversible">倒した人と倒された人の立場が入れ替わっても成立するフラグかどうか。Trueだと入れ替わった場合も当たり判定をする</param>
	public virtual void SetTalkFlg(string s1,string s2,int eventNum,bool isReversible)
	{
		// The key order is significant: "s1_s2" only matches a CanTalk call with the names in that
		// same order unless isReversible also registers the swapped key.
		AddEvent( s1 + "_" + s2,eventNum);
		if(isReversible)
		{
			AddEvent( s2 + "_" + s1,eventNum);
		}
	}
	
	/// <summary>
	/// 会話フラグを登録する。既に登録されていたら登録しない
	/// </summary>
	/// <param name="sKey">S key.</param>
	/// <param name="eventNum">Event number.</param>
	protected virtual void AddEvent(string sKey,int eventNum)
	{
		// The first registration wins; a later call with the same key keeps the earlier event
		// number.
		if(!m_tDicTalkEvent.ContainsKey(sKey))
		{
			m_tDicTalkEvent.Add(sKey,eventNum);
		}
	}

	/// <summary>
	/// 指定会話フラグが立っていなかったら指定フラグ番号を返す
	/// </summary>
	/// <returns>The attack.</returns>
	/// <param name="sName">S name.</param>
	/// <param name="sName2">S name2.</param>
	public int CanTalk(string sName, string sName2)
	{
		if(m_tDicTalkEvent.ContainsKey(sName+"_"+sName2))
		{
			// Returns the event number only while its per-chapter flag is still 0. Once SetFlgOn
			// writes 1, this returns -1, so each conversation fires once.
			int eventFlgNum = m_tDicTalkEvent[sName+"_"+sName2];
			//フラグが立ってなかったら
			if(GameStartScript.GD.setting2.vvtEvent[m_dwStage][eventFlgNum] == 0)
			{
				return eventFlgNum;
			}
		}
		return -1;
	}

	/// <summary>
	/// 指定会話フラグのbyteをONにする
	/// </summary>
	/// <param name="dwNum">Dw number.</param>
	public void SetFlgOn(int dwNum)
	{
		// Flags are stored per chapter under m_dwStage, so the same dwNum in different chapters
		// refers to different flags.
		GameStartScript.GD.setting2.vvtEvent[m_dwStage][dwNum] = 1;
	}

}

/// <summary>
/// 死亡が決まったタイミングで吹き出しで会話するイベントを設定する
/// </summary>
[System.Serializable]
public class DeadTalkFlg : TalkFlg
{
	
	private Dictionary<int , List<string>> m_tDicTalkEvent = new Dictionary<int , List<string>>();
	public DeadTalkFlg( string dwStage) : base(dwStage)
	{
	}

	/// <summary>
	/// Only s1 is stored; s2 and isReversible are ignored here.
	/// </summary>
	public virtual void SetTalkFlg(string s1,string s2,int eventNum,bool isReversible)
	{
		AddEvent( s1,eventNum);
	}
	
	/// <summary>
	/// 会話フラグを登録する。既に登録されていたら登録しない
	/// </summary>
	/// <param name="sKey">S key.</param>
	/// <param name="eventNum">Event number.</param>
	protected override void AddEvent(string sNameString,int eventNum)
	{
		if(!m_tDicTalkEvent.ContainsKey(eventNum))
		{
			// Keyed by event number, not by name, so a second entry for the same eventNum is
			// dropped. The name string is split on '|' into alternatives.
			m_tDicTalkEvent.Add(eventNum,sNameString.Split('|').ToList());
		}
	}

	/// <summary>
	/// 指定の死亡フラグが立っているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is dead flg the specified cnt; otherwise, <c>false</c>.</returns>
	public bool IsDeadFlg( int cnt)
	{
		if(m_tDicTalkEvent.Keys.Contains(cnt))
		{
			var sList = m_tDicTalkEvent[cnt];
			// '|' means OR and '&' means AND. "A&B|C" is true when both A and B are dead, or when
			// C is dead.
			return sList.Any(sNames=>
			                 {
				var n = sNames.Split('&').ToList();
				return n.All (s=>!EventWinLose.IsAlive(s));
			}
			                 );
		}
		return false;
	}
}



/// <summary>
/// Attack.csのフィールド変数のリストに提案の人がいたら吹き出しを出す
/// </summary>
[System.Serializable]
public class AttackTalkFlg : TalkFlg
{
	private Dictionary<int , string> m_tDicTalkEvent = new Dictionary<int , string>();
	public AttackTalkFlg( string dwStage) : base(dwStage)
	{
	}


	public virtual void SetTalkFlg(string s1,string s2,int eventNum,bool isReversible)
	{
		AddEvent( s1 + "_" + s2,eventNum);
	}

	/// <summary>
	/// 会話フラグを登録する。既に登録されていたら登録しない
	/// </summary>
	/// <param name="sKey">S key.</param>
	/// <param name="eventNum">Event number.</param>
	protected override void AddEvent(string sNameString,int eventNum)
	{
		if(!m_tDicTalkEvent.ContainsKey(eventNum))
		{
			// The stored string has the form "a,b_c,d": comma lists of names on each side of '_'.
			m_tDicTalkEvent.Add(eventNum,sNameString);
		}
	}
	
/// <summary>
/// 指定ポジションの攻撃担当かどうか
/// </summary>
/// <returns><c>true</c>, if only attack person was ised,, <c>false</c> otherwise.</returns>
/// <param name="attackTurn">Attack turn.</param>
/// <param name="sName">S name.</param>
/// <param name="isIncludeChild">子供のIDも含めるかどうか。亡霊也系などで衣装が変わった場合はtrueにする必要がある</param>
	protected bool IsOnlyAttackPerson(BaseTurn attackTurn,string sName,bool isIncludeChild)
	{
		if(attackTurn !=null && attackTurn.AttackPerson != null)
		{
			if (attackTurn.AttackPerson.ShortName == sName
			    || (isIncludeChild && attackTurn.AttackPerson.PersonData.DoublePeople.Contains(sName)))
			{
				// A direct ShortName or DoublePeople match counts for any unit. The
				// constituent-unit search below only runs for units whose IsMikata2 is not 1.
				return true;
			}else if(isIncludeChild && attackTurn.AttackPerson.PersonData.IsMikata2 != 1)
			{
				// Null entries in DoublePeopleList are skipped, and a match may be on either
				// ShortName or TekiID.
				return attackTurn.AttackPerson.PersonData.DoublePeopleList.Any( p=>p!=null && (p.ShortName == sName || p.PersonData.TekiID == sName));
			}
		}
		return false;
	}
	
	/// <summary>
	/// 指定ポジションの守備担当かどうか
	/// </summary>
	/// <returns><c>true</c>, if only defence person was ised,, <c>false</c> otherwise.</returns>
	/// <param name="attackTurn">Attack turn.</param>
	/// <param name="sName">S name.</param>
	/// <param name="isIncludeChild">子供のIDも含めるかどうか。亡霊也系などで衣装が変わった場合はtrueにする必要がある</param>
	protected bool IsOnlyDefPerson(BaseTurn attackTurn,string sName,bool isIncludeChild)
	{
		if(attackTurn !=null && attackTurn.DefPerson != null)
		{
			if (attackTurn.DefPerson.ShortName == sName
			    || (isIncludeChild && attackTurn.DefPerson.PersonData.DoublePeople.Contains(sName)))
			{
				return true;
			}else if(isIncludeChild && attackTurn.DefPerson.PersonData.IsMikata2 != 1)
			{
				return attackTurn.DefPerson.PersonData.DoublePeopleList.Any( p=>p!=null && (p.ShortName == sName || p.PersonData.TekiID == sName));
			}
		}
		return false;
	}
	
	/// <summary>
	/// 指定の攻撃時チット会話フラグが立っているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is attack talk flg the specified cnt; otherwise, <c>false</c>.</returns>
	public bool IsAttackTalkFlg( int cnt)
	{
		if(m_tDicTalkEvent.Keys.Contains(cnt))
		{
			var stirng = m_tDicTalkEvent[cnt];
			// split[0] and split[1] are the two name lists, and at least one '_' is expected.
			List<string> split = stirng.Split('_').ToList();
			//左の条件(攻撃左かつ守備右)は
			
			List<string> left1 = split[0].Split(',').ToList();
			List<string> right1 = split[1].Split(',').ToList();

			//左
			if((left1.Any( s=>IsOnlyAttackPerson(Attack.LeftTurn,s,true))
			    && right1.Any( s=>IsOnlyDefPerson(Attack.LeftTurn,s,true)))

			   //右
			    || (right1.Any( s=>IsOnlyAttackPerson(Attack.LeftTurn,s,true))
			        && left1.Any( s=>IsOnlyDefPerson(Attack.LeftTurn,s,true)))

			   //右
			   || (left1.Any( s=>IsOnlyAttackPerson(Attack.RightTurn,s,true))
			       && right1.Any( s=>IsOnlyDefPerson(Attack.RightTurn,s,true)))
			   
			   //左
			   || (right1.Any( s=>IsOnlyAttackPerson(Attack.RightTurn,s,true))
			       && left1.Any( s=>IsOnlyDefPerson(Attack.RightTurn,s,true)))
			   )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// CHIRNO精霊7章用の攻撃チット
	/// </summary>
	/// <returns><c>true</c> if this instance is attack talk flg_chirno_7 the specified cnt; otherwise, <c>false</c>.</returns>
	public bool IsAttackTalkFlg_Chirno_7( int cnt)
	{
		if(m_tDicTalkEvent.Keys.Contains(cnt)
		   && Attack.LeftTurn != null && Attack.RightTurn != null 
		   &&  Attack.LeftTurn.AttackPerson !=null && Attack.RightTurn.AttackPerson != null)
		{
			var stirng = m_tDicTalkEvent[cnt];
			List<string> split = stirng.Split('_').ToList();
			//左の条件(攻撃左かつ守備右)は
			
			List<string> left1 = split[0].Split(',').ToList();
			List<string> right1 = split[1].Split(',').ToList();
			
			//要は「指定のキャラ」&&「指定のキャラ」で攻撃を受けているかどうか
			//ダブルキャラだった場合は構成キャラのどちらでも良い
			//またそれぞれ味方には発生しない
			
			//左
			//ぱるしぃ＆CHIRNO 式＆九十九 → CHIRNO&ぱるしぃ,式&九十九
			bool aDed = left1.Any( s1=>
			                      {
				return (Attack.LeftTurn.AttackPerson.ShortName == s1
				        || Attack.LeftTurn.AttackPerson.PersonData.DoublePeople.Contains(s1)
				        )
					&& Attack.LeftTurn.AttackPerson.PersonData.IsMikata2 != 1
						&& right1.Any(s2=>
						              (Attack.RightTurn.AttackPerson.ShortName == s2
						               || Attack.RightTurn.AttackPerson.PersonData.DoublePeople.Contains(s2)
						               ) && Attack.RightTurn.AttackPerson.PersonData.IsMikata2 == 1
						              );
			}
			              );
			
			//右
			bool bDed = !aDed && left1.Any( s1=>
			                      (Attack.RightTurn.AttackPerson.ShortName == s1
			       || Attack.RightTurn.AttackPerson.PersonData.DoublePeople.Contains(s1)
			       )
					&& Attack.RightTurn.AttackPerson.PersonData.IsMikata2 != 1
						&& right1.Any(s2=>
						              (Attack.LeftTurn.AttackPerson.ShortName == s2
						               || Attack.LeftTurn.AttackPerson.PersonData.DoublePeople.Contains(s2)
						               ) && Attack.LeftTurn.AttackPerson.PersonData.IsMikata2 == 1
						              )
			              );
			
			if(aDed || bDed)
			{
				return true;
			}
		}
		return false;
	}
	
}
}
