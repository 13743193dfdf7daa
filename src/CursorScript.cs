/*
 * Moves the map cursor every frame. Held input is turned into queued CursorDef steps (a direction
 * code from 1 to 8 and a frame count), and MoveCursor consumes the head step by moving the cursor
 * a fixed distance each frame, then snapping to the square's centre. When a limited square list is
 * set, arrow keys instead cycle the cursor through those squares. The static transform and target
 * position let other code place the cursor, and Update glides the transform toward that target and
 * shows or hides it by turn. Start must run before the static members that read cursorTransform
 * are used.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using AssemblyCSharp;

/// <summary>
/// カーソルを制御する。
/// </summary>
public class CursorScript : MonoBehaviour
{
    //0.2で20回
    private float dwCnt;

    //上昇中のフラグを切り替えるかどうかのフラグを格納
    private bool isUp;

    //カーソルの移動量
    private List<CursorDef> m_eCursorMove = new List<CursorDef>();

    //一つ前の移動量
    private int m_exCursorMove = 0;

    /// <summary>
    /// Frames left before a held key switches to continuous movement. It is set to FPS / 5 whenever
    /// a step is queued and passed to NumUp with -1 in FreeCursorMove; when it reads 0, continuous
    /// mode starts.
    /// </summary>
    private int g_joypadCnt = 0;
    /// <summary>
    /// True after the last direction's keys were released, which lets the next press queue a step
    /// at once.
    /// </summary>
    private bool isLeaveButton = false;
    /// <summary>
    /// Continuous mode: a new step is queued as soon as the previous one has used up its frames.
    /// </summary>
    private bool isRenzokuMoveFlg = false;

    //カーソルのトランスフォーム
    private static Transform cursorTransform;
    /// <summary>
    /// The position Update glides the transform toward.
    /// </summary>
    private static Vector3 cursorTargertPosition;
    //カーソルの速さ
    private static float m_dwCurorSpeed;

    /// <summary>
    /// Shown or hidden by turn in Update.
    /// </summary>
    private MeshRenderer m_renderer;

    /// <summary>
    /// カーソルの座標を取得
    /// </summary>
    public static Vector3 Postion
    {
        get { return cursorTransform.position; }
        set
        {
            // Setting both the position and the target makes the cursor jump, with no glide.
            cursorTransform.position = value;
            cursorTargertPosition = value;
        }
    }

    public static void SetTargetCursorMas(Mas mas)
    {
        SetTargetCursorMas(mas, false);
    }

    /// <summary>
    /// Builds the square's world position, raised 0.25 above its height. When isDirectly is false,
    /// only the target changes and Update glides there.
    /// </summary>
    public static void SetTargetCursorMas(Mas mas, bool isDirectly)
    {
        var v = Vector3.zero;

        CommonFunctions.SetPositon(ref v, mas);

        var tMasData = StageScript.MapData.GetMasData(mas);

        v.y = tMasData.MasHeight + 0.25f;

        cursorTargertPosition = v;

        if (isDirectly)
        {
            SetTargetCursorMasDirectly();
        }
    }

    public static void SetTargetCursorMasDirectly()
    {
        cursorTransform.position = cursorTargertPosition;
    }

    /// <summary>
    /// 現在のカーソル移動方向
    /// </summary>
    private int m_dwCursorCnt
    {
        // Frames remaining in the head step, or 0 when the queue is empty. A value of 0 means the
        // cursor is ready for the next step.
        get
        {
            if (m_eCursorMove.Count > 0)
            {
                return m_eCursorMove[0].CursorCnt;
            }
            return 0;
        }
    }

    /// <summary>
    /// カーソルの移動量
    /// </summary>
    public static float CursorSpeed
    {
        get
        {
            return m_dwCurorSpeed;
        }
    }

    /// <summary>
    /// カーソルのマスを取得
    /// </summary>
    public static Mas CursorMas
    {
        get
        {
            // Returns null before Start has assigned the transform.
            if(cursorTransform != null)
                return CommonFunctions.GetMas(cursorTransform.transform.position);
            return null;
        }

    }

    /// <summary>
    /// カーソルのX座標を取得
    /// </summary>
    public static int CursorX
    {
        get
        {
            return CursorMas.m_x;
        }
    }

    /// <summary>
    /// カーソルのY座標を取得
    /// </summary>
    public static int CursorY
    {
        get
        {
            return CursorMas.m_y;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Scales the per-frame distance so the speed per second stays constant: 0.8 at 60 FPS and
        // 1.6 at 30 FPS.
        m_dwCurorSpeed = 0.8f * (60f / GameStartScript.GD.FPS);
        cursorTransform = transform;
        cursorTargertPosition = cursorTransform.position;
        m_renderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// カーソルが移動可能かどうか。
    /// </summary>
    public static bool IsCursorMove
    {
        get
        {
            // The cursor moves during normal play on the player's turn when cursor movement is
            // allowed, or during preparation on the map screen while no person status is shown.
            // Both cases need the transform.
            return ((StageScript.EState == E_StageState.E_NORMAL && StageScript.IsCursorMove && GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1) ||
                        (StageScript.EState == E_StageState.E_JUNBI && GameStartScript.GStageScript != null && GameStartScript.GStageScript.JunbiObj != null && GameStartScript.GStageScript.JunbiObj.EJunbiState == JunbiState.E_JUNBI_MAP && (GameStartScript.GStageScript.JunbiObj.HaichiObj == null || GameStartScript.GStageScript.JunbiObj.HaichiObj.EHaichi != Haichi.HaichiState.E_PERSON_STATUS)))
                        && cursorTransform != null;
        }
    }

    /// <summary>
    /// When this list is non-empty, the cursor can only move between its squares.
    /// </summary>
    private static List<Mas> limitedMasList = new List<Mas>();

    /// <summary>
    /// 移動できるマス数をセットします。
    /// </summary>
    /// <param name="tMasList"></param>
    public static void SetLimitedMasList(List<Mas> tMasList, bool isReset)
    {
        // A reset starts a new list and removes duplicates from the input. Lists appended without
        // a reset are not deduplicated.
        if (isReset)
        {
            limitedMasList = new List<Mas>();
            //重複を解消しておく。
            tMasList = tMasList.Distinct().Select(m => m).ToList();
        }

        if (tMasList != null && tMasList.Count > 0)
        {
            limitedMasList.AddRange(tMasList);

            //リストに今カーソルがあるマスがあったら、処理終了。
            if (limitedMasList.Any(mas => CursorMas == mas))
            {
                //処理を行わない。
            }
            else
            {
                // If the cursor is not on a listed square, it jumps straight to the nearest one by
                // GetKyori.
                SetTargetCursorMas(limitedMasList.OrderBy(m => CommonFunctions.GetKyori(m, CursorMas)).First(), true);
            }
            // The second OrderBy is the primary, stable sort, so squares end up row by row (m_y
            // ascending), with m_x ascending inside a row. For example, (2,1), (0,1), (1,0)
            // becomes (1,0), (0,1), (2,1).
            limitedMasList = limitedMasList.OrderBy(m => m.m_x).OrderBy(m => m.m_y).ToList();
        }
    }

    public static void ClearLimitedMas()
    {
        if (limitedMasList != null)
            limitedMasList.Clear();
    }

    /// <summary>
    /// 連続移動状態かどうか。
    /// 連続移動状態の場合は、ボタンが離されても移動を継続する。
    /// </summary>
    /// <returns></returns>
    private bool IsRenzokuMove()
    {
        // Checks whether a key of the last direction is still held. For diagonals, either key is
        // enough, so after an up-right move, holding only up still counts.
        int inputKey = InputKey.DwInput;
        switch (m_exCursorMove)
        {
            // Direction codes: 1 up, 2 down, 3 right, 4 left, 5 up-right, 6 up-left, 7 down-right,
            // 8 down-left. Code 0 means no last move.
            case 1:
                return ((inputKey & (int)KEY.UP) != 0);
            case 2:
                return ((inputKey & (int)KEY.DOWN) != 0);
            case 3:
                return ((inputKey & (int)KEY.RIGHT) != 0);
            case 4:
                return ((inputKey & (int)KEY.LEFT) != 0);
            case 5:
                return ((inputKey & ((int)KEY.UP | (int)KEY.RIGHT)) != 0);
            case 6:
                return ((inputKey & ((int)KEY.UP | (int)KEY.LEFT)) != 0);
            case 7:
                return ((inputKey & ((int)KEY.DOWN | (int)KEY.RIGHT)) != 0);
            case 8:
                return ((inputKey & ((int)KEY.DOWN | (int)KEY.LEFT)) != 0);
            default:
                return false;
        }
    }

    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    private void Update()
    {
        if (IsCursorMove)
        {
            CursorScaleMove();

            // Releasing the keys clears the repeat state, so the next press moves at once.
            if (!IsRenzokuMove())
            {
                isLeaveButton = true;
                isRenzokuMoveFlg = false;
                m_exCursorMove = 0;
                g_joypadCnt = 0;
            }

            if(limitedMasList != null && limitedMasList.Count > 0)
            {
                LimitedCursorMove();
            }
            else
            {
                FreeCursorMove();
            }

            // Runs after the input handling, so a newly queued step starts moving in the same
            // frame.
            MoveCursor();
        }

        if (cursorTransform != null)
        {
            //カーソルの位置と出したい位置がずれてたら、
            if (cursorTargertPosition != cursorTransform.position)
            {
                // Glides up to 4 units per frame toward the target set by SetTargetCursorMas or
                // MoveCursor.
                var v = Vector3.MoveTowards(cursorTransform.position, cursorTargertPosition, 4f);
                cursorTransform.position = v;
            }
        }


        if (GameStartScript.GStageScript != null && GameStartScript.GStageScript.GetStageData() != null)
        {
            // Shown on the player's turn or during preparation, and hidden on other turns.
            if ( (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn == 1 && !m_renderer.enabled)
                || StageScript.EState == E_StageState.E_JUNBI)
            {
                m_renderer.enabled = true;
            }
            else if (GameStartScript.GStageScript.GetStageData().m_isPlayerTurn != 1 && m_renderer.enabled)
            {
                m_renderer.enabled = false;
            }
        }
    }

    private void CursorScaleMove()
    {
        // The scale pulses as 4 + dwCnt / 25, so a dwCnt of 25 gives 5. It stays fixed at 4 while
        // a person is selected.
        CommonFunctions.UpDownFloat(ref dwCnt, 25f, -15f, 1f, ref isUp);
        var v = 4f;
        var d = (dwCnt / 25f * 1);

        var v2 = (v + d);

        if (GameStartScript.GStageScript.SelectedPerson != null)
        {
            v2 = v;
        }

        cursorTransform.localScale = new Vector3(v2, 1f, v2);
    }


    /// <summary>
    /// 移動できるマスがリストに登録されているなら、移動できるマスの間を移動
    /// </summary>
    private void LimitedCursorMove()
    {
        // IndexOf gives -1 when the cursor is off the list. Up or left then wraps to the last
        // square, down or right gives the first, and no key leaves -1, which the guard below
        // rejects.
        var index = limitedMasList.IndexOf(CursorMas);
        if (InputKey.IsUpDown || InputKey.IsLeftDown)
        {
            // Up and left step backward through the sorted list, wrapping from the first square to
            // the last.
            index -= 1;
            if (index < 0)
            {
                index = limitedMasList.Count - 1;
            }
        }
        else if (InputKey.IsDownDown || InputKey.IsRightDown)
        {
            // Down and right step forward, wrapping from the last square to the first.
            index += 1;
            if (index >= limitedMasList.Count)
            {
                index = 0;
            }
        }

        //移動可能な範囲があるならカーソル移動
        if (limitedMasList.Count > index && index >= 0)
        {
            SetTargetCursorMas(limitedMasList[index], true);
        }
    }

    /// <summary>
    /// カーソル移動の式
    /// </summary>
    private void FreeCursorMove()
    {
        //カーソルの移動量が無い状態で、連続移動フラグが立っているなら（連続移動前の設定）
        if (isRenzokuMoveFlg && m_dwCursorCnt == 0)
        {
            //カーソルを更新し、移動量を格納する。
            CursorUpdate();
        }
        else
        {
            //ボタンを離した、またはボタンを離した状態から、ボタンが押された状態に変更したときといった、ボタンを連続で押されていない状態
            //カーソルを移動
            if (isLeaveButton)
            {
                // Queues a step on the first press after a release, then clears the flag so
                // holding the key waits for the repeat delay.
                CursorUpdate();
                isLeaveButton = false;
            }
            //ボタンを押していない状態のカウントアップ
            else
            {
                // Counts down while held keys are waiting for the repeat delay. At 0, continuous
                // mode begins.
                CommonFunctions.NumUp(ref g_joypadCnt, -1, 0, g_joypadCnt);

                //ボタンを押していない状態を続けていて、間隔が０になった場合
                if (g_joypadCnt == 0 && !isLeaveButton)
                {
                    //連続移動状態にする。
                    isRenzokuMoveFlg = true;
                }
            }
        }
    }

    /// <summary>
    /// カーソル移動方向を格納
    /// </summary>
    /// <param name="cursorMove">移動方向の種類</param>
    /// <param name="dwCursorNum">何フレーム連続で移動するかを指定</param>
    /// <param name="joypadNum">連続移動に移行できるようになる時間</param>
    private void AddCursorMove(int cursorMove, int dwCursorNum, int joypadNum)
    {
        // && binds tighter than ||. A step is queued on a fresh press when the queue is empty or
        // the new straight direction differs from the last queued one, or in continuous mode once
        // the current step is finished.
        if (isLeaveButton &&
                (m_eCursorMove.Count == 0 || m_eCursorMove.Last().CursorMove != cursorMove && cursorMove <= 4) ||
                (isRenzokuMoveFlg && m_dwCursorCnt == 0))
        {
            var cData = new CursorDef();
            cData.CursorMove = cursorMove;
            cData.CursorCnt = dwCursorNum;
            m_eCursorMove.Add(cData);
            // Restarts the repeat delay for each queued step.
            g_joypadCnt = joypadNum;
        }
    }

    /// <summary>
    /// カーソルの移動量を格納
    /// </summary>
    private void CursorUpdate()
    {
        //Zキーが押されているなら
        if (InputKey.IsButton3)
            return;

        var tMap = StageScript.MapData;

        int joypadKey = InputKey.DwInput;

        // Frames needed to cross one square at the current speed. Rounding can leave a small
        // offset, which the snap in MoveCursor removes.
        int cursorNum = (int)System.Math.Round((Map.MasSize / m_dwCurorSpeed));

        // Repeat delay of one fifth of a second: 12 frames at 60 FPS.
        int joypadNum = GameStartScript.GD.FPS / 5;
        //↓→
        if ((joypadKey & (int)KEY.DOWN) != 0 && (joypadKey & (int)KEY.RIGHT) != 0)
        {
            // Down lowers z, so it needs CursorY above 0. Right needs CursorX below MasMaxX. The
            // other directions check their own edges the same way.
            if (CursorY > 0 && tMap.MasMaxX > CursorX) AddCursorMove(7, cursorNum, joypadNum);
        }
        //↓←
        else if ((joypadKey & (int)KEY.DOWN) != 0 && (joypadKey & (int)KEY.LEFT) != 0)
        {
            if (CursorY > 0 && CursorX > 0) AddCursorMove(8, cursorNum, joypadNum);
        }
        //↑→
        else if ((joypadKey & (int)KEY.UP) != 0 && (joypadKey & (int)KEY.RIGHT) != 0)
        {
            if (tMap.MasMaxY > CursorY && tMap.MasMaxX > CursorX) AddCursorMove(5, cursorNum, joypadNum);
        }
        //↑←
        else if ((joypadKey & (int)KEY.UP) != 0 && (joypadKey & (int)KEY.LEFT) != 0)
        {
            if (tMap.MasMaxY > CursorY && CursorX > 0) AddCursorMove(6, cursorNum, joypadNum);
        }
        //↓
        else if ((joypadKey & (int)KEY.DOWN) != 0)
        {
            if (CursorY > 0) AddCursorMove(2, cursorNum, joypadNum);
        }
        //↑
        else if ((joypadKey & (int)KEY.UP) != 0)
        {
            if (tMap.MasMaxY > CursorY) AddCursorMove(1, cursorNum, joypadNum);
        }
        //→
        else if ((joypadKey & (int)KEY.RIGHT) != 0)
        {
            if (tMap.MasMaxX > CursorX) AddCursorMove(3, cursorNum, joypadNum);
        }
        //←
        else if ((joypadKey & (int)KEY.LEFT) != 0)
        {
            if (CursorX > 0) AddCursorMove(4, cursorNum, joypadNum);
        }
    }

    /// <summary>
    /// カーソルの移動
    /// </summary>
    private void MoveCursor()
    {
        //カーソルの移動量が0でないとき
        if (m_eCursorMove.Count > 0)
        {
            //カーソルの情報を取得
            var cData = m_eCursorMove[0];

            var cursorMove = cData.CursorMove;
            // Remembered so IsRenzokuMove can tell whether this direction is still held.
            m_exCursorMove = cursorMove;

            Map map = StageScript.MapData;

            //カーソルの移動が0でないとき（設定したカーソルの移動量分カーソルを移動する）
            if (cData.CursorCnt > 0)
            {
                //カーソルの移動量を１ずつ減らす
                cData.CursorCnt--;

                // Written back so the decrement is kept even if CursorDef is a value type.
                m_eCursorMove[0] = cData;

                if (cursorMove == 1 || cursorMove == 5 || cursorMove == 6)
                {
                    var tPos = transform.position.z + m_dwCurorSpeed;
                    // Passes the z bounds from half a square up to MasMaxY + 0.5 squares.
                    CommonFunctions.NumUpF(ref tPos, 0f, Map.MasSize / 2f, (Map.MasSize * (map.MasMaxY + 0.5f)));
                    transform.position = new Vector3(transform.position.x, transform.position.y, tPos);
                }
                if (cursorMove == 2 || cursorMove == 7 || cursorMove == 8)
                {
                    var tPos = transform.position.z - m_dwCurorSpeed;
                    CommonFunctions.NumUpF(ref tPos, 0f, Map.MasSize / 2f, (Map.MasSize * (map.MasMaxY + 0.5f)));
                    transform.position = new Vector3(transform.position.x, transform.position.y, tPos);
                }
                // Diagonal codes match two of these blocks, so code 5 moves +z and +x in the same
                // frame.
                if (cursorMove == 3 || cursorMove == 5 || cursorMove == 7)
                {
                    var tPos = transform.position.x + m_dwCurorSpeed;
                    CommonFunctions.NumUpF(ref tPos, 0f, Map.MasSize / 2f, (Map.MasSize * (map.MasMaxX + 0.5f)));
                    transform.position = new Vector3(tPos, transform.position.y, transform.position.z);
                }
                if (cursorMove == 4 || cursorMove == 6 || cursorMove == 8)
                {
                    var tPos = transform.position.x - m_dwCurorSpeed;
                    CommonFunctions.NumUpF(ref tPos, 0f, Map.MasSize / 2f, (Map.MasSize * (map.MasMaxX + 0.5f)));
                    transform.position = new Vector3(tPos, transform.position.y, transform.position.z);
                }

                cursorTargertPosition = transform.position;
                // Keeps the target at the current square's height plus 0.25, so the glide in
                // Update does not pull the cursor back.
                cursorTargertPosition.y = CursorMas.MasHeight + 0.25f;
            }

            //カーソルの移動が0のとき
            if (cData.CursorCnt == 0)
            {
                // The finished step is dropped, and the next queued step starts on the following
                // frame.
                m_eCursorMove.RemoveAt(0);//カーソルの移動量を格納したリストを削除

                // Positions are compared to one decimal. If they differ, the cursor snaps exactly
                // onto the square's natural position, including its y.
                if (CursorMas.NaturalPosition.x.ToString("F1") != transform.position.x.ToString("F1") ||
                   CursorMas.NaturalPosition.z.ToString("F1") != transform.position.z.ToString("F1"))
                {
                    var v = CursorMas.NaturalPosition;
                    transform.position = v;
                    cursorTargertPosition = v;
                }
            }
        }
    }
}
