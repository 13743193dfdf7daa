/*
 * Lists the states for menus, target choices, turn handling, item handling and CPU thinking, as
 * the member comments describe. Most values follow declaration order, but a few are pinned, so any
 * stored or compared number depends on where a member sits.
 */
namespace AssemblyCSharp
{
	public enum E_NormalState : int
    {
        E_NORMAL,
        E_FIELDCOMMAND,//フィールドコマンド
        E_PERSONCOMMAND,//Personコマンド
        E_PERSONMOVE,//系Personの移動範囲表示
        E_ATTACKCHOICE,//攻撃対象表示
        E_CHIRYOUCHOICE,//治療対象表示
        E_PERSONSELECTED,//系Personの行動画面
        E_TAIKI,//待機地点指示
        E_HPMOVE,//HPを動かす
        E_TALKCHOICE,//会話実行者選択
        E_YUSOUTAI,//荷物整理画面
        E_MOCHIMONO,//持ち物
        E_ITEMCHANGEPERONCHOICE,//アイテム交換対象選択（味方のみ）
        E_DOUBLECHOICE,//武器のぶんどり：ダブルアタック
        E_TRIPLECHOICE,//武器のぶんどり：トリプルアタック
        E_PERSONEXCHANGE,//しゅっとういん
        E_PERSONEXCHANGECHOICE,//しゅっとういん交換対象選択
        E_KOUTAI,//しゅっとういんコマンド
        E_OROSUCHOICE,//落とす対象選択
        E_OROSU,//落とす確認
        E_SKILLCHOICE,//スキルの対象

        E_TURNEND,

        E_TURNENDCONFIRM,//ターンエンド確認中
        E_TURNSTART,//ターンスタート
        E_CHUUDAN,
        E_ENVIRONMENT,//味方増援でターンスタートメッセージが一つも無ければここに飛ばす
        /// <summary>
        /// Pinned to 27, so 26 stays unused; if two members are added above, the later one reaches
        /// 27 and aliases this one, which C# allows without error.
        /// </summary>
        E_DOUBLEDONE = 27,//戻り先
        E_TRIPLEDONE,//戻り先

        E_ATTACK,//戻り先（link攻撃）
        E_CHIRYOU,//戻り先（link治療）

        E_MOCHIMONO_SELECTED,
        E_MOCHIMONO_HAZUSU,
        E_MOCHIMONO_EQUIP,
        E_MOCHIMONO_SUTERU,
        E_MOCHIMONO_USE,
        E_MOCHIMONO_SUTERU_CONFIRM,

        E_ITEMCHANGE,

        E_KONRAN_CPU,

        E_BUTAILIST,//部隊リスト

        /// <summary>
        /// Pinned to 41, so 40 stays unused after E_BUTAILIST at 39.
        /// </summary>
        E_PERSONCOMMAND_SAKUTEKI = 41,//Personコマンド（画面演出など）

        E_ITEMCHANGEPERONCHOICE2,//アイテム交換対象選択（味方・敵）

        E_SAIDOUCOICE,
        E_SAIDOU,
        E_PERSONSTATUS,
        E_PERSONSTATUS1,
        E_PERSONSTATUS2,
        E_PERSONSTATUS3,

        E_CLASSCHANGE,
        E_CLASSCHANGE2,
        E_LEVELUP_ITEM,
                             //CPU用熟考思考中
        E_CPU_THINKING,
                              //CPU用熟考思考中（治療用）
        E_CPU_THINKING_CHIRYOU,


        /// <summary>
        /// Set far from the others; OverYusoutai passes it as the state of every ItemCommandItem it
        /// builds.
        /// </summary>
        E_DUMMY = 1000,
    }
}
