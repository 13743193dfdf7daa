using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// StageDataコンテナクラス
/// </summary>
[Serializable]
public class StageData
{
    /// <summary>
    /// ステージ名
    /// </summary>
    public string m_sSceneName;
    /// <summary>
    /// ステージ数
    /// </summary>
    public string m_dwStage;
    /// <summary>
    /// ターン数
    /// </summary>
    public int m_dwTurnNum;
    /// <summary>
    /// プレイヤーのターンか
    /// </summary>
    public int m_isPlayerTurn;
    /// <summary>
    /// 会話フラグ
    /// </summary>
    public AssemblyCSharp.TalkFlg m_tTalkFlg;
    /// <summary>
    /// 攻撃会話フラグ
    /// </summary>
    public AssemblyCSharp.AttackTalkFlg m_tAttackTalkFlg;
    /// <summary>
    /// 撃破会話フラグ
    /// </summary>
    public AssemblyCSharp.DeadTalkFlg m_tDeadTalkFlg;
    /// <summary>
    /// サブタイトル
    /// </summary>
    public string m_sSubTitle;
    /// <summary>
    /// タイトル文字列
    /// </summary>
    public string m_sTitleString;
    /// <summary>
    /// 制限時間
    /// </summary>
    public float m_dwTime;
    /// <summary>
    /// Saved as a bool here, while the other yes/no flags in this class are stored as ints.
    /// </summary>
    public bool m_isTekiRange;
    /// <summary>
    /// ステージBGM
    /// </summary>
    public string m_sSoundName;
    /// <summary>
    /// BGMのリスト
    /// </summary>
    public List<string> m_vsSoundName;
    /// <summary>
    /// 勝利条件リスト
    /// </summary>
    public List<string> m_vsWinJouken;
    /// <summary>
    /// 敗北条件リスト
    /// </summary>
    public List<string> m_vsLoseJouken;
    /// <summary>
    /// ステージのディフォルトキャラクターリスト
    /// </summary>
    public List<AssemblyCSharp.Person> m_saveMasDataList;
    /// <summary>
    /// キャラクター実体のリスト
    /// </summary>
    public List<AssemblyCSharp.Mas> m_changedMasList;
    /// <summary>
    /// Rate
    /// </summary>
    public float m_dwRateNum;
    /// <summary>
    /// トラベラーズゲートエフェクトのr
    /// </summary>
    public float m_dwMahoujinR;
    /// <summary>
    /// トラベラーズゲートエフェクトのg
    /// </summary>
    public float m_dwMahoujinG;
    /// <summary>
    /// トラベラーズゲートエフェクトのb
    /// </summary>
    public float m_dwMahoujinB;
    /// <summary>
    /// 策敵するか
    /// </summary>
    public int m_isSakutekiMap;
    // ディフォルトエネミー情報をいれておきます
    public List<AssemblyCSharp.Engun> m_vtEngunList = new List<AssemblyCSharp.Engun>();

    /// <summary>
    /// Stage numbers above 21 belong to section 1, the rest to section 2; for example "22" gives 1
    /// and "21" gives 2.
    /// </summary>
    public int Section
    {
        get
        {
            // m_dwStage is a string parsed on every read; a null or non-numeric value throws.
            if (float.Parse(m_dwStage, System.Globalization.CultureInfo.InvariantCulture) > 21)
                return 1;
            else return 2;
        }
    }
}
