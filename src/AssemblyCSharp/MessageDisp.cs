/*
 * Runs a line-based event script. The constructor loads the text from a resource, a debug file or
 * the argument itself, and splits it into lines in m_vtMessage. Each Move call advances one step
 * of a state machine. Lines starting with '*' are commands run by ExeCommand; ';' lines and blank
 * lines are passed over; any other line is message text revealed one character per call, with [p],
 * [n] and [r] markers acting as pauses or breaks. Many commands switch m_eState into a waiting
 * state (camera, unit move, sleep, title, choice, attack, HP change, Senseki), which MoveScript
 * services until it returns to normal reading. Draw renders whatever the current state shows, and
 * the static g_isWaku is shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
  public class MessageDisp
  {
    /// <summary>
    /// Background name set by BAK/IMG and cleared by NIG and END; Draw shows it only when no
    /// m_texture is set.
    /// </summary>
    private string m_backImage;
    /// <summary>
    /// Secondary background set by BK2; Draw uses it only when neither m_texture nor m_backImage is
    /// set, one layer above the main background (-9 against -10).
    /// </summary>
    private string m_minBackImage;
    /// <summary>
    /// Wait accumulator for text and [p] pauses: it grows by MessageWait squared per call once a
    /// line is fully shown, and is compared against dwMaxTime.
    /// </summary>
    private int dwTime;
    /// <summary>
    /// Portrait slots filled by the LPH/CPH/RPH family of commands; DrawPerson returns at once for
    /// a null slot, so a cleared slot simply draws nothing.
    /// </summary>
    private PersonScript m_pLeft;
    private PersonScript m_pRight;
    private PersonScript m_pCenter;
    /// <summary>
    /// Word strings built by GetSabun from the tokens after the person name and passed to
    /// DrawTatieImage with the matching slot.
    /// </summary>
    private string m_sLeftSabun;
    private string m_sCenterSabun;
    private string m_sRightSabun;
    /// <summary>
    /// Left starts true while centre and right start false, and LRV maps OFF to true and ON to
    /// false, the opposite of CRV and RRV.
    /// </summary>
    private bool m_isLeftReverse = true;
    private bool m_isCenterReverse;
    private bool m_isRightReverse;
    /// <summary>
    /// Raw script text, kept in step with m_vtMessage by SetScript and AppendScript; IsEmpty tests
    /// it.
    /// </summary>
    private string m_sScript;
    private ScriptState m_eState;
    /// <summary>
    /// SLP state counters: sleepNum is the requested number of calls and sleepCnt counts up to it.
    /// </summary>
    private int sleepCnt;
    private int sleepNum;
    /// <summary>
    /// At most one of these three is set by each LPH/CPH/RPH command or SetPerson call;
    /// DrawAllPersons uses the set one to pick the focused portrait.
    /// </summary>
    private bool m_isDrawLeftPerson;
    private bool m_isDrawRightPerson;
    private bool m_isDrawCenterPerson;
    /// <summary>
    /// Draw-order permutation of 0, 1 and 2, indexed by slot (0 left, 1 centre, 2 right in
    /// DrawPerson); SwapOrders keeps it a permutation and gives 0 to the focused slot.
    /// </summary>
    private List<int> m_vtDrawPersonLayer = new List<int>() { 0, 1, 2 };
    /// <summary>
    /// Captured from the camera centre in SetScript when a terrain is active; otherwise it keeps
    /// the (-1,-1,-1) marker.
    /// </summary>
    private Vector3 m_startCameraPos = new Vector3(-1f, -1f, -1f);
    private const int mojiWidthCnt = 22;
    /// <summary>
    /// Slide offsets in the range 0 to 25, stepped by 1 per Draw towards 25 for the focused
    /// portrait and towards 0 for the others; DrawPerson uses them to shift each portrait.
    /// </summary>
    private float m_dwDrawLeftCnt;
    private float m_dwDrawRightCnt;
    private float m_dwDrawCenterCnt;
    /// <summary>
    /// Set by the END command or when the cursor runs past the last line; Move's skip loop and
    /// callers poll it through IsEnd.
    /// </summary>
    private bool m_isEnd;
    private DrawTitle m_tDrawTitle;
    /// <summary>
    /// Current line index; write it through the Line property so that m_dwRow is reset as well.
    /// </summary>
    private int m_dwLine;
    private Sentakushi m_tSentakushi;
    /// <summary>
    /// Set when space is pressed in Move and cleared only by SSK, SEN and SetAttack, so a skip
    /// keeps running across later Move calls until one of those commands is reached.
    /// </summary>
    private bool m_isAllSkip;
    private Attack m_tAttack;
    private Senseki m_tSenseki;
    /// <summary>
    /// Number of characters of the current line revealed so far; Draw shows Substring(0, m_dwRow)
    /// of the line.
    /// </summary>
    private int m_dwRow;
    /// <summary>
    /// Script lines, edited in place: marker handling rewrites the current line, RED splices in
    /// other files and AppendScript adds to the end.
    /// </summary>
    private List<string> m_vtMessage = new List<string>();
    /// <summary>
    /// Inactive persons made by GetPerson only for portraits of names that GetPersonData does not
    /// find; END destroys them and empties the list.
    /// </summary>
    private List<PersonScript> tmpPersonScript = new List<PersonScript>();
    /// <summary>
    /// Persons that MOVE and HPMOVE states wait on; each is removed once it reaches its target
    /// square or target HP, and the state returns to normal when the list is empty.
    /// </summary>
    private List<PersonScript> m_vTargetPeople = new List<PersonScript>();
    /// <summary>
    /// Recomputed in the constructor from the message-wait setting; the initializer here only
    /// matters before that.
    /// </summary>
    private int dwMaxTime = 150;
    private int dwMinTime = 10;
    /// <summary>
    /// Full-screen picture set by STL and cleared by NST; while it is set, Draw shows it at 800x600
    /// in place of either background.
    /// </summary>
    private Texture2D m_texture;
    /// <summary>
    /// Static, so it is shared by every MessageDisp; it is true once any text box has been drawn
    /// and lets DrawMessage keep an empty box on screen for command or label lines.
    /// </summary>
    private static bool g_isWaku = false;

    /// <summary>
    /// When isFromFile is false, sPath is itself the script text. Otherwise the text comes from
    /// Resources in normal builds or from DebugDataPath plus sPath plus ".txt" when G_dwDebug is
    /// non-zero.
    /// </summary>
    public MessageDisp(string sPath, bool isFromFile)
    {
      string sScript = string.Empty;
      if (isFromFile)
      {
        // A missing resource leaves sScript empty: it splits into one blank line, which MoveScript
        // passes over, and the next call ends the script.
        if (Global.G_dwDebug == 0)
        {
          UnityEngine.Object @object =  Resources.Load(sPath);
          if (@object != null)
            sScript = ((TextAsset) @object).ToString();
        }
        else
        {
          // The debug branch opens the file directly, so a missing file throws from this
          // constructor instead of giving an empty script.
          using (FileStream fileStream = new FileStream(Global.DebugDataPath + sPath + ".txt", FileMode.Open, FileAccess.Read))
          {
            using (StreamReader streamReader = new StreamReader((Stream) fileStream))
              sScript = streamReader.ReadToEnd();
          }
        }
      }
      else
        sScript = sPath;
      // For example, MessageWait 2 at FPS 60 gives (5 - 2) * 60 = 180. MessageWait 5 gives 0,
      // which turns off auto-advance for text and lets a STOP pause end on its first check.
      this.dwMaxTime = (5 - Global.setting3.MessageWait) * GameStartScript.GD.FPS;
      // With MessageWait 0 the field keeps its initial 10.
      if (Global.setting3.MessageWait > 0)
        this.dwMinTime = 5 * Global.setting3.MessageWait;
      // Going through the property also sets m_dwRow to 0.
      this.Line = 0;
      this.dwTime = 0;
      this.m_eState = ScriptState.E_SCRIPT_NORMAL;
      this.SetScript(sScript);
    }

    /// <summary>
    /// Every write goes through this setter, so any jump (Skip, RED, moving to the next line)
    /// starts the new line with nothing revealed.
    /// </summary>
    protected int Line
    {
      get => this.m_dwLine;
      set
      {
        this.m_dwLine = value;
        this.m_dwRow = 0;
      }
    }

    /// <summary>
    /// Splits only on '\n', so a '\r' left at the end of a line stays in the text; MoveScript trims
    /// before it decides what kind of line it is.
    /// </summary>
    protected void SetScript(string sScript)
    {
      if (Terrain.activeTerrain != null)
        this.m_startCameraPos = GameStartScript.GCameraScript.GetCenterPoint();
      this.m_sScript = sScript;
      foreach (string str in this.m_sScript.Split('\n'))
        this.m_vtMessage.Add(str);
    }

    /// <summary>
    /// Adds the new lines after the existing ones without touching Line or m_dwRow, so a running
    /// script goes on into them.
    /// </summary>
    public void AppendScript(string sScript)
    {
      this.m_sScript = this.m_sScript + "\n" + sScript;
      this.m_vtMessage.AddRange(sScript.Split('\n').ToArray<string>());
    }

    /// <summary>
    /// Pressing space starts skipping unless an attack, Senseki, unit move or HP change is under
    /// way, or the stage is in the staff roll.
    /// </summary>
    public void Move()
    {
      if (InputKey.IsButtonSpaceDown && this.m_eState != ScriptState.E_SCRIPT_ATK && this.m_eState != ScriptState.E_SCRIPT_SENSEKI && this.m_eState != ScriptState.E_SCRIPT_MOVE && this.m_eState != ScriptState.E_SCRIPT_HPMOVE && StageScript.EState != E_StageState.E_STAFFROLL)
      {
        this.m_isAllSkip = true;
        // The fade-out is set first so that the first MoveScript in the loop sees a fade and,
        // because IsSkip is now true, runs it to the end.
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
      }
      if (this.m_isAllSkip)
      {
        // Runs up to 500 steps per call, sleeping 1 ms each, and stops early once IsEnd is set; a
        // longer script carries on in the next Move call because m_isAllSkip stays set.
        int num = 0;
        do
        {
          this.MoveScript();
          System.Threading.Thread.Sleep(1);
          ++num;
        }
        while (!this.IsEnd && num < 500);
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_IN;
      }
      else
        this.MoveScript();
    }

    public bool IsEnd => this.m_isEnd;

    /// <summary>
    /// True while button 2 is held or a full skip is active; every waiting state checks it to
    /// finish at once.
    /// </summary>
    protected bool IsSkip => InputKey.IsButton2 || this.m_isAllSkip;

    /// <summary>
    /// Performs one step. A waiting state is serviced first and usually returns early. In the
    /// normal state the loop reads lines until one needs the screen, so labels, blank lines and
    /// quick commands all finish within one call.
    /// </summary>
    protected void MoveScript()
    {
      // MVG is exempt so that a camera move started on the last line can still finish before the
      // script is reported as ended.
      if (this.Line >= this.m_vtMessage.Count && this.m_eState != ScriptState.E_SCRIPT_MVG)
      {
        this.m_isEnd = true;
      }
      else
      {
        // While any fade is active nothing else moves, unless the user is skipping, in which case
        // the fade is driven to completion in this one call.
        if (GameStartScript.FadeInOutState == FadeInOut.E_FADE_OUT || GameStartScript.FadeInOutState == FadeInOut.E_FADE_OUT2 || GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN || GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN2)
        {
          if (!this.IsSkip)
            return;
          do
          {
            GameStartScript.MoveFadeInOut();
          }
          while (GameStartScript.FadeInOutState == FadeInOut.E_FADE_OUT || GameStartScript.FadeInOutState == FadeInOut.E_FADE_OUT2 || GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN || GameStartScript.FadeInOutState == FadeInOut.E_FADE_IN2);
          return;
        }
        // Waits for the camera to finish; skipping snaps the camera and cursor to their targets
        // first.
        if (this.m_eState == ScriptState.E_SCRIPT_MVG)
        {
          if (this.IsSkip)
          {
            GameStartScript.GCameraScript.SetToTargetDirectly();
            CursorScript.SetTargetCursorMasDirectly();
          }
          if (!GameStartScript.GCameraScript.IsMoveEnd() && !this.IsSkip)
            return;
          this.m_eState = ScriptState.E_SCRIPT_NORMAL;
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_MOVE)
        {
          // Clearing g_isWaku stops DrawMessage from showing an empty text box during the move.
          MessageDisp.g_isWaku = false;
          if (this.IsSkip)
          {
            // Skipping places every waiting person on its target square at once, with ExMas
            // keeping the square it came from.
            this.m_vTargetPeople.ForEach(p =>
            {
              p.ExMas = p.MasData;
              p.SetMasDirectly(p.TargetMasData, true, true);
            });
            this.m_vTargetPeople.Clear();
          }
          else
          {
            // Each person takes one step; those that arrived get their movable squares recomputed
            // and are dropped from the list.
            this.m_vTargetPeople.ForEach(p => p.MoveToTargetMas());
            this.m_vTargetPeople.Where<PersonScript>(p => p.IsMoveToTarget).ToList<PersonScript>().ForEach(p =>
            {
              p.ResetMovableMas();
              p.SetArroundMoveFlg();
            });
            this.m_vTargetPeople.RemoveAll(p => p.IsMoveToTarget);
          }
          if (this.m_vTargetPeople.Count != 0)
            return;
          this.m_eState = ScriptState.E_SCRIPT_NORMAL;
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_SLP)
        {
          MessageDisp.g_isWaku = false;
          if (this.sleepCnt < this.sleepNum)
          {
            ++this.sleepCnt;
            if (!this.IsSkip)
              return;
            this.sleepCnt = this.sleepNum;
          }
          else
            this.m_eState = ScriptState.E_SCRIPT_NORMAL;
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_STOP)
        {
          // A [p] or [n] pause ends on button 0, on skip, or when dwTime reaches dwMaxTime. With
          // MessageWait 2 at 60 FPS, dwTime rises by 4 per call up to 180, which is 45 calls; with
          // MessageWait 0 it never rises, so only input ends the pause.
          if (!InputKey.IsButton0Down && !this.IsSkip && this.dwTime < this.dwMaxTime)
          {
            this.dwTime += Global.setting3.MessageWait * Global.setting3.MessageWait;
          }
          else
          {
            this.dwTime = 0;
            this.m_eState = ScriptState.E_SCRIPT_NORMAL;
          }
        }
        else if (this.m_eState == ScriptState.E_TITLEMESSAGE || this.m_eState == ScriptState.E_TITLEMESSAGE2)
        {
          // TT2 titles are reset and played again when they finish, so this state stays in place;
          // TTL and CLR titles are dropped and reading resumes.
          if (this.m_tDrawTitle == null)
            return;
          this.m_tDrawTitle.Move();
          if (!this.m_tDrawTitle.IsEnd)
            return;
          if (this.m_eState == ScriptState.E_TITLEMESSAGE2)
          {
            this.m_tDrawTitle.Reset();
          }
          else
          {
            this.m_tDrawTitle = (DrawTitle) null;
            this.m_eState = ScriptState.E_SCRIPT_NORMAL;
          }
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_SENTAKUSHI)
        {
          // Pressing space while a choice is shown sets m_isAllSkip, which takes the left label
          // without waiting for an answer.
          if (this.m_isAllSkip)
          {
            // Skip with true searches from the current line onward for a line whose first token is
            // ';' plus the label.
            this.Skip(this.m_tSentakushi.LabelLeft, true);
            this.m_eState = ScriptState.E_SCRIPT_NORMAL;
            this.m_tSentakushi = (Sentakushi) null;
          }
          else
          {
            this.m_tSentakushi.Move();
            if (!this.m_tSentakushi.IsEnd)
              return;
            // IsNo == 1 selects the right label; any other value takes the left one.
            if (this.m_tSentakushi.IsNo == 1)
              this.Skip(this.m_tSentakushi.LabelRight, true);
            else
              this.Skip(this.m_tSentakushi.LabelLeft, true);
            this.m_eState = ScriptState.E_SCRIPT_NORMAL;
            this.m_tSentakushi = (Sentakushi) null;
          }
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_ATK)
        {
          // The attack runs to its end, is finalized and dropped, and the UI drawing is cleared
          // before reading resumes.
          this.m_tAttack.Move();
          if (!this.m_tAttack.IsEnd)
            return;
          this.m_tAttack.FinalizeAttack();
          this.m_tAttack = (Attack) null;
          this.m_eState = ScriptState.E_SCRIPT_NORMAL;
          NGUI2D.UpdateDrawOff();
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_HPMOVE)
        {
          // Each person's displayed HP moves towards its target, and those that have reached it
          // are dropped.
          this.m_vTargetPeople.ForEach(p => p.HPMove());
          this.m_vTargetPeople.RemoveAll(p => p.IsTargetHPSame);
          if (this.m_vTargetPeople.Count != 0)
            return;
          this.m_eState = ScriptState.E_SCRIPT_NORMAL;
        }
        else if (this.m_eState == ScriptState.E_SCRIPT_SENSEKI)
        {
          // The Senseki object is created on the first step of this state and discarded when it
          // reports the end.
          if (this.m_tSenseki == null)
            this.m_tSenseki = new Senseki();
          this.m_tSenseki.Move();
          if (!this.m_tSenseki.IsEnd())
            return;
          this.m_tSenseki = (Senseki) null;
          this.m_eState = ScriptState.E_SCRIPT_NORMAL;
        }
        else
        {
          // The flag means "read another line in this same call"; it is set by label and blank
          // lines and by commands whose ExeCommand result is true.
          bool flag;
          do
          {
            flag = false;
            if (this.m_vtMessage.Count > this.Line)
            {
              string s = this.m_vtMessage[this.Line].Trim();
              if (!string.IsNullOrEmpty(s) && s[0] == '*')
              {
                // The state is set to CMD before the command runs, so a command that sets its own
                // state overrides it; a CMD state left behind is handled by the normal branch on
                // the next call.
                this.m_eState = ScriptState.E_SCRIPT_CMD;
                flag = this.ExeCommand(s.Substring(1));
                // The increment comes after the command, so a Skip lands on the line after the
                // label and RED must step Line back by one.
                ++this.Line;
              }
              else if (!string.IsNullOrEmpty(s) && s[0] == ';')
              {
                ++this.Line;
                flag = true;
              }
              else if (string.IsNullOrEmpty(s))
              {
                ++this.Line;
                flag = true;
              }
              else
              {
                string str = string.Empty;
                // Markers are looked for at the current reveal position in the untrimmed line, and
                // only when at least three characters remain from there.
                if (this.m_dwRow + 2 < this.m_vtMessage[this.Line].Length)
                  str = this.m_vtMessage[this.Line].Substring(this.m_dwRow, 3);
                // For "ab[p]cd" with row 2, "[p]" is removed and the state becomes STOP. "[n]" is
                // replaced by a newline and also stops, while "[r]" is replaced by a newline and
                // reading goes on. The row is not advanced here.
                if (this.m_dwRow + 2 < this.m_vtMessage[this.Line].Length && (str == "[p]" || str == "[n]" || str == "[r]"))
                {
                  bool flag1 = false;
                  if (str == "[n]" || str == "[r]")
                    flag1 = true;
                  this.m_vtMessage[this.Line] = this.m_vtMessage[this.Line].Remove(this.m_dwRow, 3);
                  if (flag1)
                    this.m_vtMessage[this.Line] = this.m_vtMessage[this.Line].Insert(this.m_dwRow, "\n");
                  if (str != "[r]")
                    this.m_eState = ScriptState.E_SCRIPT_STOP;
                }
                else
                {
                  this.m_eState = ScriptState.E_SCRIPT_NORMAL;
                  // Button 0, skip, or the auto-advance timeout first reveals the whole line, with
                  // all markers stripped, and then on the next trigger moves to the next line. The
                  // timeout applies only when dwMaxTime is positive.
                  if (InputKey.IsButton0Down || this.IsSkip || this.dwMaxTime > 0 && this.dwTime > this.dwMaxTime)
                  {
                    if (this.m_dwRow < this.m_vtMessage[this.Line].Length)
                    {
                      this.m_vtMessage[this.Line] = this.m_vtMessage[this.Line].Replace("[p]", string.Empty);
                      this.m_vtMessage[this.Line] = this.m_vtMessage[this.Line].Replace("[n]", "\n");
                      this.m_vtMessage[this.Line] = this.m_vtMessage[this.Line].Replace("[r]", "\n");
                      this.m_dwRow = this.m_vtMessage[this.Line].Length;
                    }
                    else
                    {
                      this.dwTime = 0;
                      ++this.Line;
                    }
                  }
                  // Until the line is fully shown, one character is revealed per call; after that
                  // dwTime grows by MessageWait squared. For a 10-character line at MessageWait 1
                  // and 60 FPS this is 10 reveal calls and then 241 waiting calls before dwTime
                  // exceeds 240.
                  if (this.Line < this.m_vtMessage.Count)
                  {
                    if (this.m_dwRow >= this.m_vtMessage[this.Line].Length)
                      this.dwTime += Global.setting3.MessageWait * Global.setting3.MessageWait;
                    else
                      ++this.m_dwRow;
                  }
                }
              }
            }
            else
              break;
          }
          while (flag);
        }
      }
    }

    /// <summary>
    /// Looks the name up with GetPersonData first, then among the temporary portrait persons by
    /// ShortName. If neither finds it, an inactive person is created at square (0,0) and cached, so
    /// that repeated portraits of one name reuse a single object.
    /// </summary>
    protected PersonScript GetPerson(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args);
      if (personData == null)
      {
        if (this.tmpPersonScript.Any<PersonScript>(p2 => p2.ShortName == args))
        {
          personData = this.tmpPersonScript.First<PersonScript>(p2 => p2.ShortName == args);
        }
        else
        {
          personData = CommonFunctions.MakePerson(args, new Mas(0, 0), 1, false);
          personData.gameObject.SetActive(false);
          this.tmpPersonScript.Add(personData);
        }
      }
      return personData;
    }

    /// <summary>
    /// Joins every token after the first with single spaces. For example ["X","a","b"] gives "a b",
    /// and a name with nothing after it gives the fixed default literal.
    /// </summary>
    protected string GetSabun(List<string> argList)
    {
      if (argList.Count <= 1)
        return "通常";
      string str = string.Empty;
      for (int index = 1; index < argList.Count; ++index)
        str = str + argList[index] + " ";
      return str.Trim();
    }

    /// <summary>
    /// Expects "x,y"; int.Parse throws on a malformed part and Split throws when there is no comma.
    /// </summary>
    protected Mas GetNewMasFromArg(string arg)
    {
      return new Mas(int.Parse(arg.Split(',')[0]), int.Parse(arg.Split(',')[1]));
    }

    /// <summary>
    /// Clears both backgrounds and the UI drawing together; NIG uses this.
    /// </summary>
    public void DeleteBG()
    {
      this.m_backImage = (string) null;
      this.m_minBackImage = (string) null;
      NGUI2D.UpdateDrawOff();
    }

    /// <summary>
    /// Runs one command line, with its leading '*' already removed. The result tells MoveScript
    /// whether to read the next line in the same call (true) or to stop for this call (false), as
    /// commands that change the screen or start a wait do.
    /// </summary>
    protected bool ExeCommand(string sLine)
    {
      // A line shorter than three characters is only logged and then passed over as a continue.
      if (sLine.Length < 3)
      {
        string str = "script error.";
        int num = this.Line;
        Debug.Log((object) (str + num.ToString() + "行目:" + sLine));
        return true;
      }
      bool flag = false;
      // The first space-separated token is the command code; sArgs is the rest, trimmed, and
      // argList is sArgs split on single spaces, giving [""] when there are no arguments.
      string str1 = sLine.Split(' ').First<string>();
      string sArgs = string.Empty;
      if (sLine.Length > str1.Length)
        sArgs = sLine.Substring(str1.Length + 1).Trim();
      List<string> argList = sArgs.Split(' ').ToList<string>();
      // Difficulty prefix: with Nanido below 0 both are passed over, and HAD also needs Nanido of
      // at least 1. Otherwise the next token, minus its first character, becomes the command. For
      // example "NML *BAK img" gives the code "BAK", argList ["img"] and sArgs "img".
      if (str1 == "NML" || str1 == "HAD")
      {
        if (GameStartScript.GD.setting1.Nanido < 0 || GameStartScript.GD.setting1.Nanido < 1 && str1 == "HAD")
          return true;
        str1 = argList[0].Substring(1);
        argList = argList.GetRange(1, argList.Count - 1);
        sArgs = sArgs.Substring(str1.Length + 1).Trim();
      }
      if (str1 == "BAK" || str1 == "IMG")
      {
        NGUI2D.UpdateDrawOff();
        this.m_backImage = sArgs;
      }
      else if (str1 == "NIG")
        this.DeleteBG();
      else if (str1 == "BK2")
      {
        this.m_minBackImage = sArgs;
      }
      else if (str1 == "LRV")
      {
        // LRV maps OFF to true and ON to false, the opposite of CRV and RRV; any other argument
        // leaves the flag unchanged.
        if (sArgs == "OFF")
          this.m_isLeftReverse = true;
        else if (sArgs == "ON")
          this.m_isLeftReverse = false;
      }
      else if (str1 == "CRV")
      {
        if (sArgs == "ON")
          this.m_isCenterReverse = true;
        else if (sArgs == "OFF")
          this.m_isCenterReverse = false;
      }
      else if (str1 == "RRV")
      {
        if (sArgs == "ON")
          this.m_isRightReverse = true;
        else if (sArgs == "OFF")
          this.m_isRightReverse = false;
      }
      else if (str1 == "LPH" || str1 == "LHT")
      {
        // Sets the slot, its word string and the focus all at once: the other two slots keep their
        // persons but lose focus.
        this.m_pLeft = this.GetPerson(argList[0]);
        this.m_sLeftSabun = this.GetSabun(argList);
        this.m_isDrawLeftPerson = true;
        this.m_isDrawRightPerson = false;
        this.m_isDrawCenterPerson = false;
      }
      else if (str1 == "CPH" || str1 == "CHT")
      {
        this.m_pCenter = this.GetPerson(argList[0]);
        this.m_sCenterSabun = this.GetSabun(argList);
        this.m_isDrawCenterPerson = true;
        this.m_isDrawRightPerson = false;
        this.m_isDrawLeftPerson = false;
      }
      else if (str1 == "RPH" || str1 == "RHT")
      {
        this.m_pRight = this.GetPerson(argList[0]);
        this.m_sRightSabun = this.GetSabun(argList);
        this.m_isDrawRightPerson = true;
        this.m_isDrawLeftPerson = false;
        this.m_isDrawCenterPerson = false;
      }
      else if (str1 == "NPH" || str1 == "NHT")
      {
        // Clears all three portraits and every focus flag, so DrawAllPersons draws nothing.
        this.m_pLeft = (PersonScript) null;
        this.m_pCenter = (PersonScript) null;
        this.m_pRight = (PersonScript) null;
        this.m_isDrawRightPerson = false;
        this.m_isDrawLeftPerson = false;
        this.m_isDrawCenterPerson = false;
      }
      else if (str1 == "NLH" || str1 == "NLP")
      {
        // Clears only this slot; the focus flags of the other slots are left as they were.
        this.m_pLeft = (PersonScript) null;
        this.m_isDrawLeftPerson = false;
      }
      else if (str1 == "NRH" || str1 == "NRP")
      {
        this.m_pRight = (PersonScript) null;
        this.m_isDrawRightPerson = false;
      }
      else if (str1 == "NCH" || str1 == "NCP")
      {
        this.m_pCenter = (PersonScript) null;
        this.m_isDrawCenterPerson = false;
      }
      else if (str1 == "MVG")
      {
        // SetMoveGamen sets MVG itself only when the person is found, but MVG is set here in any
        // case, so the script always waits for IsMoveEnd.
        this.SetMoveGamen(sArgs);
        MessageDisp.g_isWaku = false;
        this.m_eState = ScriptState.E_SCRIPT_MVG;
      }
      else if (str1 == "MG2")
      {
        // Moves the camera to the square given as "x,y" and waits like MVG.
        GameStartScript.GCameraScript.SetCameraTarget(new Mas(int.Parse(argList[0].Split(',')[0]), int.Parse(argList[0].Split(',')[1])));
        MessageDisp.g_isWaku = false;
        this.m_eState = ScriptState.E_SCRIPT_MVG;
      }
      else if (str1 == "CUR")
      {
        // Only the cursor target is set here, but MVG then waits on the camera, with skip snapping
        // the cursor.
        this.SetCursor(sArgs);
        MessageDisp.g_isWaku = false;
        this.m_eState = ScriptState.E_SCRIPT_MVG;
      }
      else if (str1 == "SNA")
      {
        // Plays the track now and stores it in all three stage sound slots (1, 0 and 2), matching
        // SNM, SNT and SNN.
        flag = true;
        this.StartSound(sArgs);
        this.SetStageSound(1, sArgs);
        this.SetStageSound(0, sArgs);
        this.SetStageSound(2, sArgs);
      }
      else if (str1 == "SND" || str1 == "BGM")
      {
        flag = true;
        this.StartSound(sArgs);
      }
      else if (str1 == "SNM")
      {
        flag = true;
        this.SetStageSound(1, sArgs);
      }
      else if (str1 == "SNT")
      {
        flag = true;
        this.SetStageSound(0, sArgs);
      }
      else if (str1 == "SNN")
      {
        flag = true;
        this.SetStageSound(2, sArgs);
      }
      else if (str1 == "RSN")
      {
        flag = true;
        this.ResetStageSound();
      }
      else if (str1 == "NSN")
      {
        flag = true;
        this.StopSound();
      }
      else if (str1 == "KON")
      {
        flag = true;
        this.StartKoukaOn(sArgs);
      }
      else if (str1 == "END")
      {
        this.m_backImage = (string) null;
        this.m_minBackImage = (string) null;
        this.tmpPersonScript.ForEach(go => UnityEngine.Object.Destroy(go));
        this.tmpPersonScript.Clear();
        this.m_isEnd = true;
      }
      else if (str1 == "SLP")
      {
        // int.Parse throws if the argument is not a number; the count is in MoveScript calls.
        this.sleepCnt = 0;
        this.sleepNum = int.Parse(sArgs);
        this.m_eState = ScriptState.E_SCRIPT_SLP;
      }
      else if (str1 == "SKP")
        this.Skip(sArgs);
      else if (str1 == "IFH")
      {
        // At Nanido 0 the block up to the ";ENDIFH" label is jumped over.
        if (GameStartScript.GD.setting1.Nanido == 0)
          this.Skip("ENDIFH", true);
      }
      else if (str1 == "SKM")
      {
        // Expects "x,y" in the first argument.
        List<int> intList = argList[0].Split(',').ToList<string>().Select<string, int>(str => int.Parse(str)).ToList<int>();
        CommonFunctions.MakeSkimaEffect(new Mas(intList[0], intList[1]));
      }
      else if (str1 == "SKL")
      {
        flag = true;
        this.SetSkill(argList);
      }
      else if (str1 == "SK2")
      {
        flag = true;
        this.SetSkill2(argList);
      }
      else if (str1 == "RSK")
      {
        flag = true;
        this.RemoveSkill(argList);
      }
      else if (str1.Substring(0, 2) == "IF")
      {
        if (str1.Length == 3)
        {
          string num = str1.Substring(2, 1);
          foreach (string s in argList)
          {
            if (!this.IfJudge(s))
            {
              this.Skip("ENDIF" + num, true);
              break;
            }
          }
        }
        else
          NGUI2D.DrawUILabel("error", new Rect((float) (Screen.width / 2), (float) (Screen.height / 2), 600f, 50f), "IFのあとに数字が足りません:" + (object) this.m_dwLine + "行目:" + this.m_vtMessage[this.m_dwLine]);
      }
      else if (str1 == "FOT")
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
      else if (str1 == "FIN")
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_IN;
      else if (str1 == "FO2")
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT2;
      else if (str1 == "FI2")
        GameStartScript.FadeInOutState = FadeInOut.E_FADE_IN2;
      else if (str1 == "NWK")
        MessageDisp.g_isWaku = false;
      else if (str1 == "MAK")
      {
        // MAK, TKI, NPC, NP2 and TPC differ only in the side value given to MakePerson (1, 0, 2, 2
        // and 3), with NP2 also switching on stealth.
        flag = true;
        MessageDisp.MakePerson(sArgs.Split(' ').ToList<string>(), 1);
      }
      else if (str1 == "MKT")
      {
        flag = true;
        // MKT and MK2 both move a person to side 1, with the last argument chosen by the command;
        // TK2 moves a person to side 0.
        this.SetMikata(argList, 1, true);
      }
      else if (str1 == "MK2")
      {
        flag = true;
        this.SetMikata(argList, 1, false);
      }
      else if (str1 == "TK2")
      {
        flag = true;
        this.SetMikata(argList, 0, true);
      }
      else if (str1 == "TKI")
      {
        flag = true;
        MessageDisp.MakePerson(sArgs.Split(' ').ToList<string>(), 0);
      }
      else if (str1 == "UEQ")
      {
        flag = true;
        PersonScript personData = GameStartScript.GD.GetPersonData(argList[0]);
        if (personData != null)
          personData.PersonData.IsMuteki = 1;
      }
      else if (str1 == "ENG")
      {
        // ENG and EG2 use the parsed first argument as is, while EG3 and EG4 add the current turn
        // number to it. ENG/EG3 pass 0 and EG2/EG4 pass 2 as the third Engun value. The script
        // text is everything after the first space.
        flag = true;
        int n = CommonFunctions.IntRandomParse(argList[0]);
        string sScript = sArgs.Substring(sArgs.IndexOf(' ')).Trim();
        Engun engun = new Engun(n, sScript, 0);
        // The stage list is created on first use so that several of these commands can add to it.
        if (GameStartScript.GStageScript.GetStageData().m_vtEngunList == null)
          GameStartScript.GStageScript.GetStageData().m_vtEngunList = new List<Engun>();
        GameStartScript.GStageScript.GetStageData().m_vtEngunList.Add(engun);
      }
      else if (str1 == "EG3")
      {
        flag = true;
        int n = CommonFunctions.IntRandomParse(argList[0]) + GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
        string sScript = sArgs.Substring(sArgs.IndexOf(' ')).Trim();
        Engun engun = new Engun(n, sScript, 0);
        if (GameStartScript.GStageScript.GetStageData().m_vtEngunList == null)
          GameStartScript.GStageScript.GetStageData().m_vtEngunList = new List<Engun>();
        GameStartScript.GStageScript.GetStageData().m_vtEngunList.Add(engun);
      }
      else if (str1 == "EG2")
      {
        flag = true;
        int n = CommonFunctions.IntRandomParse(argList[0]);
        string sScript = sArgs.Substring(sArgs.IndexOf(' ')).Trim();
        Engun engun = new Engun(n, sScript, 2);
        if (GameStartScript.GStageScript.GetStageData().m_vtEngunList == null)
          GameStartScript.GStageScript.GetStageData().m_vtEngunList = new List<Engun>();
        GameStartScript.GStageScript.GetStageData().m_vtEngunList.Add(engun);
      }
      else if (str1 == "EG4")
      {
        flag = true;
        int n = CommonFunctions.IntRandomParse(argList[0]) + GameStartScript.GStageScript.GetStageData().m_dwTurnNum;
        string sScript = sArgs.Substring(sArgs.IndexOf(' ')).Trim();
        Engun engun = new Engun(n, sScript, 2);
        if (GameStartScript.GStageScript.GetStageData().m_vtEngunList == null)
          GameStartScript.GStageScript.GetStageData().m_vtEngunList = new List<Engun>();
        GameStartScript.GStageScript.GetStageData().m_vtEngunList.Add(engun);
      }
      else if (str1 == "LIV")
      {
        // LIV looks up by short name or TekiID, LV2 by TekiID only, and LV3 revives every member
        // of a group.
        flag = true;
        this.Revive(sArgs, false);
      }
      else if (str1 == "LV2")
      {
        flag = true;
        this.Revive(sArgs, true);
      }
      else if (str1 == "LV3")
      {
        flag = true;
        this.ReviveGroup(sArgs);
      }
      else if (str1 == "NPC")
      {
        flag = true;
        MessageDisp.MakePerson(sArgs.Split(' ').ToList<string>(), 2);
      }
      else if (str1 == "NP2")
      {
        flag = true;
        MessageDisp.MakePerson(sArgs.Split(' ').ToList<string>(), 2).SetStealth(true);
      }
      else if (str1 == "TPC")
      {
        flag = true;
        MessageDisp.MakePerson(sArgs.Split(' ').ToList<string>(), 3);
      }
      else if (str1 == "RST")
        GameStartScript.StaticGameScript.ResetGame();
      else if (str1 == "TTL")
      {
        this.m_eState = ScriptState.E_TITLEMESSAGE;
        // The first argument is the title text and the second an int passed as DrawTitle's first
        // parameter; int.Parse throws when it is missing or not a number.
        this.m_tDrawTitle = new DrawTitle(int.Parse(argList[1]), argList[0], 40);
      }
      else if (str1 == "TT2")
      {
        this.m_eState = ScriptState.E_TITLEMESSAGE2;
        this.m_tDrawTitle = new DrawTitle(int.Parse(argList[1]), argList[0], 40);
      }
      else if (str1 == "CLR")
      {
        this.m_eState = ScriptState.E_TITLEMESSAGE;
        // A fixed title with 60 as its first value; it shares the one-shot TTL state.
        this.m_tDrawTitle = new DrawTitle(60, "STAGE CLEAR", 40);
      }
      else if (str1 == "EQP")
      {
        flag = true;
        this.EquipItem(sArgs);
      }
      else if (str1 == "ITM")
      {
        flag = true;
        this.AddItem(sArgs, false);
      }
      else if (str1 == "IT2")
      {
        flag = true;
        this.AddItem(sArgs, true);
      }
      else if (str1 == "IT3")
      {
        flag = true;
        this.AddItem3(sArgs);
      }
      else if (str1 == "RIT")
      {
        flag = true;
        this.RemoveItem(sArgs);
      }
      else if (str1 == "TLK")
      {
        flag = true;
        this.SetTalk(sArgs);
      }
      else if (str1 == "TKA")
      {
        flag = true;
        this.SetAttackTalk(sArgs);
      }
      else if (str1 == "TKD")
      {
        flag = true;
        this.SetDeadTalk(sArgs);
      }
      else if (str1 == "ARV")
        this.SetArrivePeople();
      else if (str1 == "SEN")
        this.SetSentakushi(sArgs);
      else if (str1 == "BOS")
      {
        flag = true;
        this.SetBoss(sArgs);
      }
      else if (str1 == "DBL")
        this.SetDouble(sArgs);
      else if (str1 == "DB2")
        this.SetDoubleOff(sArgs);
      else if (str1 == "TPL")
        this.SetTriple(sArgs);
      else if (str1 == "KTI")
        this.SetDoubleOrTripleKoutai(argList);
      else if (str1 == "MV0")
        this.SetMove0(sArgs);
      else if (str1 == "MV1")
      {
        this.SetMove1(sArgs);
      }
      else
      {
        // MVA only switches to the MOVE state, so persons queued earlier by MV1 commands move
        // together and are waited on as a group; MV0 is MV1 with the wait built in.
        if (str1 == "MVA")
          this.m_eState = ScriptState.E_SCRIPT_MOVE;
        else if (str1 == "MV2")
          this.SetMove2(sArgs);
        else if (str1 == "MV3")
          this.SetMove3(sArgs);
        else if (str1 == "MV4")
          this.SetMove4(sArgs);
        else if (str1 == "LVU")
        {
          flag = true;
          this.SetLevelUp(sArgs);
        }
        else if (str1 == "STP")
        {
          flag = true;
          this.StatusUp(sArgs);
        }
        else if (str1 == "ST2")
        {
          flag = true;
          this.StatusUp2(sArgs);
        }
        else if (str1 == "ST3")
        {
          flag = true;
          this.StatusUp3(sArgs);
        }
        else if (str1 == "DMG")
        {
            try
            {
              // Only an argument ending in '%' does anything. For example "25%" against a person
              // with HP 30 lowers the target HP by floor(30 * 0.25) = 7, and the HPMOVE state
              // waits for the display to reach it. Any exception is logged with the arguments.
              if (!string.IsNullOrEmpty(argList[0]) && argList[0].Length > 0 && argList[0][argList[0].Length - 1] == '%')
              {
                string s = argList[0].Substring(0, argList[0].Length - 1);
                float dwPer = float.Parse(s) / 100f;
                if (this.m_vTargetPeople == null)
                  this.m_vTargetPeople = new List<PersonScript>();
                // This keyword literal targets every ally from AllMikataPeople; any other value is
                // looked up as one person.
                if (argList[1] == "味方全")
                {
                  this.m_vTargetPeople.AddRange(GameStartScript.GD.AllMikataPeople);
                }
                else
                {
                  PersonScript personData = GameStartScript.GD.GetPersonData(argList[1]);
                  this.m_vTargetPeople.Add(personData);
                }
                this.m_vTargetPeople.ForEach(p => p.UpTargetHP(-(int) Math.Floor((double) ((float) p.PersonData.HP * dwPer))));
                this.m_eState = ScriptState.E_SCRIPT_HPMOVE;
              }
            }
            catch (Exception ex)
            {
              Debug.Log((object) (ex.Message + ":" + sArgs));
            }
        }
        else if (str1 == "EFT")
        {
          Mas sourceMasData = this.GetNewMasFromArg(argList[0]);
          // Arguments are split on spaces, so a '?' in the effect name stands for a space.
          argList[1] = argList[1].Replace('?', ' ');
          EffectData.SetEffect3D(sourceMasData, argList[1]);
        }
        else if (str1 == "EF2")
        {
          // Uses the square of the first person whose short name or TekiID matches; nothing
          // happens when none does.
          List<PersonScript> list = GameStartScript.GD.AllPeopleMaster(true).Where<PersonScript>(p => p.ShortName == argList[0] || p.PersonData.TekiID == argList[0]).ToList<PersonScript>();
          if (list.Count > 0)
          {
            argList[1] = argList[1].Replace('?', ' ');
            EffectData.SetEffect3D(list.First<PersonScript>().MasData, argList[1]);
          }
        }
        else if (str1 == "RAK")
        {
          GameStartScript.GStageScript.ResetAttackCamera();
          if (GameStartScript.GStageScript.AttackObject.SenkouAttackTurnSample.Anime is AttackAnime anime)
            anime.InitDotSecond();
        }
        else if (str1 == "ATK" || str1 == "ATC")
        {
          // SetAttack builds the attack and clears m_isAllSkip, so the attack is always played
          // even during a full skip.
          this.SetAttack(sArgs);
          this.m_eState = ScriptState.E_SCRIPT_ATK;
        }
        else if (str1 == "CAL")
        {
          flag = true;
          // Recomputes the movable squares of the named person.
          PersonScript personData = GameStartScript.GD.GetPersonData(sArgs);
          personData.ResetMovableMas();
        }
        else if (str1 == "REM")
        {
          // A child person also brings its parent down; each one removed joins m_vTargetPeople and
          // the HPMOVE wait.
          PersonScript person = GameStartScript.GD.GetPersonData(sArgs, true);
          if (person != null && !person.IsDead)
          {
            if (person.PersonData.IsChild)
              this.RemPerson(person.PersonData.ParentPerson);
            this.RemPerson(person);
          }
        }
        else if (str1 == "RMA")
        {
          // Same drain as RemPerson, applied to every matching person that is not null and not
          // dead.
          List<PersonScript> peopleData = GameStartScript.GD.GetPeopleData(sArgs, true);
          peopleData.ForEach(p =>
          {
            if (p == null || p.IsDead)
              return;
            p.PersonData.HP = 1;
            p.UpTargetHP(-p.PersonData.MaxHP, false);
            this.m_eState = ScriptState.E_SCRIPT_HPMOVE;
            this.m_vTargetPeople.Add(p);
          });
        }
        else if (str1 == "OVR")
          StageScript.EState = E_StageState.E_GAMEOVER;
        else if (str1 == "FLG")
        {
          flag = true;
          // A stage's flag table is created on first use with 100 zeros; the index comes from the
          // first argument and must be below 100. "ON" stores 1 and any other word stores 0.
          if (!GameStartScript.GD.setting2.vvtEvent.ContainsKey(GameStartScript.GStageScript.DwStageNum))
          {
            List<int> intList = new List<int>();
            for (int index = 0; index < 100; ++index)
              intList.Add(0);
            GameStartScript.GD.setting2.vvtEvent.Add(GameStartScript.GStageScript.DwStageNum, intList);
          }
          GameStartScript.GD.setting2.vvtEvent[GameStartScript.GStageScript.DwStageNum][int.Parse(argList[0])] = argList[1] == "ON" ? 1 : 0;
        }
        else if (str1 == "MKI")
        {
          PersonScript personData = GameStartScript.GD.GetPersonData(argList[0]);
          if (personData != null)
          {
            // Unrecognized direction words leave the default facing.
            E_Muki muki1 = E_Muki.SHOUMEN;
            switch (argList[1])
            {
              case "上":
                muki1 = E_Muki.UE;
                break;
              case "下":
                muki1 = E_Muki.SHITA;
                break;
              case "右":
                muki1 = E_Muki.MIGI;
                break;
              case "左":
                muki1 = E_Muki.HIDARI;
                break;
            }
            personData.SetMuki(muki1, false);
          }
        }
        else if (str1 == "CPU")
        {
          flag = true;
          // CPU matches living persons by short name, CP2 by TekiID and CP3 by TekiGroupID; SetCpu
          // then reads the category and id list from argList[1] onward.
          List<PersonScript> people = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == argList[0]).ToList<PersonScript>();
          this.SetCpu(people, argList);
        }
        else if (str1 == "RCP")
        {
          flag = true;
          List<PersonScript> people = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == argList[0]).ToList<PersonScript>();
          this.RemoveCpu(people, argList);
        }
        else if (str1 == "CP2")
        {
          flag = true;
          List<PersonScript> people = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.PersonData.TekiID == argList[0]).ToList<PersonScript>();
          this.SetCpu(people, argList);
        }
        else if (str1 == "CP3")
        {
          flag = true;
          List<PersonScript> people = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.PersonData.TekiGroupID == argList[0]).ToList<PersonScript>();
          this.SetCpu(people, argList);
        }
        else if (str1 == "TGT")
        {
          flag = true;
          // Stores the trimmed second argument as the target person string for every living match
          // by short name or TekiID.
          List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == argList[0] || p.PersonData.TekiID == argList[0]).ToList<PersonScript>();
          if (list.Count > 0)
            list.ForEach(p => p.PersonData.TargetPersonString = argList[1].Trim());
        }
        else if (str1 == "TG2")
        {
          flag = true;
          try
          {
            List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == argList[0] || p.PersonData.TekiID == argList[0]).ToList<PersonScript>();
            if (list.Count > 0)
            {
              // If the second argument does not parse as "x,y", the exception falls through to the
              // catch, which treats it as a person string as TGT does.
              Mas mas = new Mas(int.Parse(argList[1].Split(',')[0]), int.Parse(argList[1].Split(',')[1]));
              list.ForEach(p =>
              {
                p.PersonData.TargetPersonString = string.Empty;
                p.PersonData.m_cpuMasTarget = mas;
              });
            }
          }
          catch (Exception)
          {
            List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == argList[0] || p.PersonData.TekiID == argList[0]).ToList<PersonScript>();
            if (list.Count > 0)
              list.ForEach(p => p.PersonData.TargetPersonString = argList[1].Trim());
          }
        }
        else if (str1 == "TG3")
        {
          flag = true;
          // TG3 and TG4 act as TGT and TG2 but match by TekiGroupID, and TG4 has no fallback for a
          // bad "x,y".
          List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.PersonData.TekiGroupID == argList[0]).ToList<PersonScript>();
          if (list.Count > 0)
            list.ForEach(p => p.PersonData.TargetPersonString = argList[1].Trim());
        }
        else if (str1 == "TG4")
        {
          flag = true;
          List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.PersonData.TekiGroupID == argList[0]).ToList<PersonScript>();
          if (list.Count > 0)
          {
            Mas mas = new Mas(int.Parse(argList[1].Split(',')[0]), int.Parse(argList[1].Split(',')[1]));
            list.ForEach(p =>
            {
              p.PersonData.TargetPersonString = string.Empty;
              p.PersonData.m_cpuMasTarget = mas;
            });
          }
        }
        else if (str1 == "EVT")
          this.EventSpecial(sArgs.Trim());
        else if (str1 == "ROK")
        {
          flag = true;
          Mas mas1 = new Mas(int.Parse(argList[0].Split(',')[0]), int.Parse(argList[0].Split(',')[1]));
          string sMoyou = string.Empty;
          string sTekiID = string.Empty;
          string sTeamID = string.Empty;
          int rockHp;
          // A non-numeric HP becomes 100 and a non-numeric value becomes 0; the pattern, TekiID
          // and team ID are optional fourth to sixth arguments.
          if (!int.TryParse(argList[1], out rockHp))
            rockHp = 100;
          int rockValue;
          if (!int.TryParse(argList[2], out rockValue))
            rockValue = 0;
          if (argList.Count > 3)
            sMoyou = argList[3];
          if (argList.Count > 4)
            sTekiID = argList[4];
          if (argList.Count > 5)
            sTeamID = argList[5];
          PersonScript child1 = StageScript.MapData.CreateRock(mas1.m_x, mas1.m_y, rockHp, rockValue, sMoyou, sTekiID, sTeamID);
          child1.PersonData.TekiID = sTekiID;
          child1.PersonData.TekiGroupID = sTeamID;
          // mas2 is an empty square around the new rock. When a person was standing on the rock's
          // square, it is moved to an empty square around mas2.
          Mas mas2 = CommonFunctions.GetArroundEmptyMas(mas1, child1, false, false);
          PersonScript parentPersonData = GameStartScript.GD.GetParentPersonData(mas1, false, false, false);
          if (parentPersonData != null)
          {
            Mas arroundEmptyMas = CommonFunctions.GetArroundEmptyMas(mas2, parentPersonData, false, false);
            parentPersonData.SetMasDirectly(arroundEmptyMas, true, true);
          }
          child1.SetArroundMoveFlg2();
        }
        else if (str1 == "ROJ")
        {
          // Deactivates the first scene object with the given name, if any.
          GameObject gameObject = GameObject.Find(argList[0]);
          if (gameObject != null)
            gameObject.SetActive(false);
        }
        else if (str1 == "SSK")
        {
          this.m_eState = ScriptState.E_SCRIPT_SENSEKI;
          GameStartScript.FadeInOutState = FadeInOut.E_FADE_IN;
          // All-skip is cleared, so the Senseki screen is shown even when the user was skipping.
          this.m_isAllSkip = false;
        }
        else if (str1 == "STL")
        {
          // The picture is loaded from the images folder under the game data path; a missing
          // resource leaves m_texture null.
          this.m_texture = (Texture2D) Resources.Load(CommonFunctions.GetGameDataPath("images") + "/" + sArgs);
        }
        else if (str1 == "NST")
          this.m_texture = (Texture2D) null;
        else if (str1 == "XJO")
        {
          flag = true;
          PersonScript personData = GameStartScript.GD.GetPersonData(argList[0]);
          if (personData != null)
          {
            // Every argument after the name is passed to SetUnchiJoutai in turn.
            for (int index = 1; index < argList.Count; ++index)
              personData.PersonData.SetUnchiJoutai(argList[index]);
          }
        }
        else if (str1 == "XJ1")
        {
          flag = true;
          // XJ1 matches enemies by TekiGroupID or ShortName and applies each later argument to
          // every match.
          List<PersonScript> list = GameStartScript.GD.AllTekiPeople(true).Where<PersonScript>(p => p.PersonData.TekiGroupID == argList[0] || p.PersonData.ShortName == argList[0]).ToList<PersonScript>();
          list.ForEach(p =>
          {
            for (int index = 1; index < argList.Count; ++index)
              p.PersonData.SetUnchiJoutai(argList[index]);
          });
        }
        else if (str1 == "JO1")
        {
          PersonScript personData = GameStartScript.GD.GetPersonData(argList[0]);
          // argList[2] picks the side: one keyword needs IsMikata2 == 1, another matches everyone,
          // and a third needs IsMikata2 == 0. argList[1] and argList[3] are passed to SetJoutai.
          if (personData != null && (argList[2] == "味方" && personData.PersonData.IsMikata2 == 1 || argList[2] == "全" || argList[2] == "敵" && personData.PersonData.IsMikata2 == 0))
            personData.PersonData.SetJoutai(argList[1], argList[3]);
        }
        else if (str1 == "JO2")
        {
          Mas mas1 = new Mas(int.Parse(argList[0].Split(',')[0]), int.Parse(argList[0].Split(',')[1]));
          Mas mas2 = new Mas(int.Parse(argList[1].Split(',')[0]), int.Parse(argList[1].Split(',')[1]));
          // Keeps living persons inside the rectangle from mas1 to mas2, edges included, so mas1
          // must be the smaller corner. For example (2,2) to (4,5) keeps x 2 to 4 and y 2 to 5.
          // One side keyword needs IsMikata2 == 1, the other needs IsMikata2 != 1, and any other
          // word keeps everyone.
          List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p =>
          {
            if (p.MasData.m_x < mas1.m_x || p.MasData.m_x > mas2.m_x || (p.MasData.m_y < mas1.m_y || p.MasData.m_y > mas2.m_y))
              return false;
            if (argList[3] == "味方")
              return p.PersonData.IsMikata2 == 1;
            return !(argList[3] == "敵") || p.PersonData.IsMikata2 != 1;
          }).ToList<PersonScript>();
          list.ForEach(p => p.PersonData.SetJoutai(argList[2], argList[4]));
        }
        else if (str1 == "RED")
        {
          MessageDisp messageDisp = new MessageDisp(argList[0], true);
          List<string> stringList = new List<string>();
          stringList.AddRange(this.m_vtMessage.GetRange(0, this.Line));
          stringList.AddRange(messageDisp.m_vtMessage);
          stringList.AddRange(this.m_vtMessage.GetRange(this.Line + 1, this.m_vtMessage.Count - (this.Line + 1)));
          this.m_vtMessage.Clear();
          this.m_vtMessage.AddRange(stringList);
          --this.Line;
        }
        else if (str1 == "WIN")
        {
          // The condition list is split on ':' and appended; "all" as a second argument empties
          // the existing list first.
          if (argList.Count >= 2 && argList[1] == "all")
            GameStartScript.GStageScript.GetStageData().m_vsWinJouken.Clear();
          GameStartScript.GStageScript.GetStageData().m_vsWinJouken.AddRange(argList[0].Split(':'));
        }
        else if (str1 == "LSE")
        {
          if (argList.Count >= 2 && argList[1] == "all")
            GameStartScript.GStageScript.GetStageData().m_vsLoseJouken.Clear();
          GameStartScript.GStageScript.GetStageData().m_vsLoseJouken.AddRange(argList[0].Split(':'));
        }
        else if (str1 == "ACT")
        {
          PersonScript personData = GameStartScript.GD.GetPersonData(argList[0]);
          if (personData != null && argList.Count >= 2)
          {
            // ON and OFF are compared without regard to case; any other value does nothing.
            if (argList[1].Equals("ON", StringComparison.OrdinalIgnoreCase))
              personData.TurnStart();
            else if (argList[1].Equals("OFF", StringComparison.OrdinalIgnoreCase))
              personData.Taiki();
          }
        }
        else if (str1 == "UPO")
        {
          // UPO and OFO both act only when the stage has a special object named Terrain_Sukima.
          // They show or hide it, set special terrain code "7" to 1 or 0, and recompute every
          // living person's movable squares.
          if (GameStartScript.GStageScript.SpecialList.Any<GameObject>(o => o.name == "Terrain_Sukima"))
          {
            GameObject gameObject = GameStartScript.GStageScript.SpecialList.First<GameObject>(o => o.name == "Terrain_Sukima");
            gameObject.SetActive(true);
            StageScript.MapData.SetSpecialChikei("7", 1);
            GameStartScript.GD.AllPeopleLive(false).ForEach(p => p.ResetMovableMas());
          }
        }
        else if (str1 == "OFO")
        {
          if (GameStartScript.GStageScript.SpecialList.Any<GameObject>(o => o.name == "Terrain_Sukima"))
          {
            GameObject gameObject = GameStartScript.GStageScript.SpecialList.First<GameObject>(o => o.name == "Terrain_Sukima");
            gameObject.SetActive(false);
            StageScript.MapData.SetSpecialChikei("7", 0);
            GameStartScript.GD.AllPeopleLive(false).ForEach(p => p.ResetMovableMas());
          }
        }
      }
      return flag;
    }

    protected void EventSpecial(string sSpecialNum)
    {
    }

    /// <summary>
    /// Turns one IF condition into a probability passed to IsKakuritsu100. A number is used as is;
    /// a matching EVENT, HANPATSU or living-person condition gives 100. TryParse writes 0 into num
    /// when it fails, so a condition that does not hold passes 0, not -1.
    /// </summary>
    protected bool IfJudge(string str)
    {
      int num = -1;
      if (!int.TryParse(str, out num))
      {
        if (str.StartsWith("EVENT"))
        {
          // "EVENTs_i" reads flag i of stage key s, allocating that stage's flags first when they
          // are absent; for example "EVENT3_5" tests index 5 of key "3".
          List<string> list = str.Substring(5).Split('_').ToList<string>();
          if (list.Count == 2)
          {
            if (!GameStartScript.GD.setting2.vvtEvent.ContainsKey(list[0]))
              EventWinLose.CheckStageEventAlloc(list[0]);
            if (GameStartScript.GD.setting2.vvtEvent[list[0]][int.Parse(list[1])] != 0)
              num = 100;
          }
        }
        else if (Global.G_dwGameTitle == 1 && str.StartsWith("HANPATSU", StringComparison.OrdinalIgnoreCase))
        {
          // Only for game title 1: "HANPATSU_n" holds when n is at most GetHanpatsudo().
          List<string> list = str.Split('_').ToList<string>();
          if (list.Count == 2)
          {
            int num1 = int.Parse(list[1]);
            if (num1 <= CommonFunctions.GetHanpatsudo())
              num = 100;
          }
        }
        else
        {
          // Any other text is treated as a person name and holds while that person exists and is
          // not dead.
          PersonScript personData = GameStartScript.GD.GetPersonData(str, true);
          if (personData != null && !personData.IsDead)
            num = 100;
        }
      }
      return CommonFunctions.IsKakuritsu100(num);
    }

    /// <summary>
    /// Setting HP to 1 and then the target to minus MaxHP makes the HPMOVE state drain the
    /// displayed HP; the person stays in m_vTargetPeople until IsTargetHPSame.
    /// </summary>
    protected void RemPerson(PersonScript p)
    {
      p.PersonData.HP = 1;
      p.UpTargetHP(-p.PersonData.MaxHP, false);
      this.m_eState = ScriptState.E_SCRIPT_HPMOVE;
      this.m_vTargetPeople.Add(p);
    }

    /// <summary>
    /// argList[1] picks ATK/ATC, MOV or SPC, and the remaining arguments are int ids cast to that
    /// AI enum and removed from each person. A bad number is logged together with the current
    /// script line.
    /// </summary>
    protected void RemoveCpu(List<PersonScript> people, List<string> argList)
    {
      try
      {
        string index = argList[1];
        List<int> intList = argList.GetRange(2, argList.Count - 2).Select<string, int>(s => int.Parse(s)).ToList<int>();
        switch (index)
        {
          case "ATC":
          case "ATK":
            List<E_CPU_AI_ATTACK> aiAttackList1 = intList.Select<int, E_CPU_AI_ATTACK>(id => (E_CPU_AI_ATTACK) id).ToList<E_CPU_AI_ATTACK>();
            people.ForEach(p => p.PersonData.RemoveAiAttackList(aiAttackList1));
            break;
          case "MOV":
            List<E_CPU_AI_MOVE> aiAttackList2 = intList.Select<int, E_CPU_AI_MOVE>(id => (E_CPU_AI_MOVE) id).ToList<E_CPU_AI_MOVE>();
            people.ForEach(p => p.PersonData.RemoveAiMoveList(aiAttackList2));
            break;
          case "SPC":
            List<E_CPU_AI_SPECIAL> aiAttackList3 = intList.Select<int, E_CPU_AI_SPECIAL>(id => (E_CPU_AI_SPECIAL) id).ToList<E_CPU_AI_SPECIAL>();
            people.ForEach(p => p.PersonData.RemoveAiSpecialList(aiAttackList3));
            break;
        }
      }
      catch (Exception ex)
      {
        Debug.Log((object) (ex.Message + ":" + this.m_vtMessage[this.m_dwLine]));
      }
    }

    /// <summary>
    /// Passes the Person data behind each PersonScript to the static overload.
    /// </summary>
    protected void SetCpu(List<PersonScript> people, List<string> argList)
    {
      MessageDisp.SetCpu(people.Select<PersonScript, Person>(p => p.PersonData).ToList<Person>(), argList);
    }

    /// <summary>
    /// Plain categories add ids with the Set methods, while the _ALL forms use the Replace methods.
    /// For example "name ATK 1 3" gives ids [1,3]; a non-numeric id is caught, and the affected
    /// names and the message are logged.
    /// </summary>
    public static void SetCpu(List<Person> people, List<string> argList)
    {
      try
      {
        string index = argList[1];
        List<int> intList = argList.GetRange(2, argList.Count - 2).Select<string, int>(s => int.Parse(s)).ToList<int>();
        switch (index)
        {
          case "ATC":
          case "ATK":
            List<E_CPU_AI_ATTACK> aiAttackList1 = intList.Select<int, E_CPU_AI_ATTACK>(id => (E_CPU_AI_ATTACK) id).ToList<E_CPU_AI_ATTACK>();
            people.ForEach(p => p.SetAiAttackList(aiAttackList1));
            break;
          case "ATC_ALL":
          case "ATK_ALL":
            List<E_CPU_AI_ATTACK> aiAttackListAll1 = intList.Select<int, E_CPU_AI_ATTACK>(id => (E_CPU_AI_ATTACK) id).ToList<E_CPU_AI_ATTACK>();
            people.ForEach(p => p.ReplaceAiAttackList(aiAttackListAll1));
            break;
          case "MOV":
            List<E_CPU_AI_MOVE> aiAttackList2 = intList.Select<int, E_CPU_AI_MOVE>(id => (E_CPU_AI_MOVE) id).ToList<E_CPU_AI_MOVE>();
            people.ForEach(p => p.SetAiMoveList(aiAttackList2));
            break;
          case "MOV_ALL":
            List<E_CPU_AI_MOVE> aiAttackListAll2 = intList.Select<int, E_CPU_AI_MOVE>(id => (E_CPU_AI_MOVE) id).ToList<E_CPU_AI_MOVE>();
            people.ForEach(p => p.ReplaceAiMoveList(aiAttackListAll2));
            break;
          case "SPC":
            List<E_CPU_AI_SPECIAL> aiAttackList3 = intList.Select<int, E_CPU_AI_SPECIAL>(id => (E_CPU_AI_SPECIAL) id).ToList<E_CPU_AI_SPECIAL>();
            people.ForEach(p => p.SetAiSpecialList(aiAttackList3));
            break;
          case "SPC_ALL":
            List<E_CPU_AI_SPECIAL> aiAttackListAll3 = intList.Select<int, E_CPU_AI_SPECIAL>(id => (E_CPU_AI_SPECIAL) id).ToList<E_CPU_AI_SPECIAL>();
            people.ForEach(p => p.ReplaceAiSpecialList(aiAttackListAll3));
            break;
        }
      }
      catch (Exception ex)
      {
        people.ForEach(a => Debug.Log((object) a.ShortName));
        Debug.Log((object) ex.Message);
      }
    }

    /// <summary>
    /// The first two tokens are looked up as the two persons of the attack. An optional third token
    /// MISS or HIT fixes the outcome; otherwise Attack decides. All-skip is cleared so the attack
    /// plays out.
    /// </summary>
    protected void SetAttack(string s)
    {
      List<string> list = s.Split(' ').ToList<string>();
      this.m_tAttack = new Attack(GameStartScript.GD.GetPersonData(list[0]), GameStartScript.GD.GetPersonData(list[1]), E_NormalState.E_ATTACKCHOICE);
      this.m_tAttack.RemoveAttackTurn(1);
      if (list.Count > 2)
      {
        if (list[2] == "MISS")
          this.m_tAttack.SetMiss(true);
        else if (list[2] == "HIT")
          this.m_tAttack.SetMiss(false);
      }
      this.m_tAttack.SetEventAttack();
      this.m_isAllSkip = false;
    }

    /// <summary>
    /// Every waiting ally that is not a child is switched to selected, shown, and placed on an
    /// empty square around its current one.
    /// </summary>
    protected void SetArrivePeople()
    {
      GameStartScript.GD.MasterAllMikataPeople.Where<PersonScript>(p => p.PersonData.StageSelectedTaikiAll && !p.PersonData.IsChild).ToList<PersonScript>().ForEach(p =>
      {
        p.PersonData.StageSelectedTaikiAll = false;
        p.PersonData.StageSelectedAll = true;
        p.gameObject.SetActive(p.PersonData.StageSelectedAll);
        p.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(p.MasData, p, false, false), true, true);
      });
    }

    /// <summary>
    /// The target HP is saved before SetLevel and restored afterwards, with current HP set to it
    /// too. For example level 5 with "2" calls SetLevel("7").
    /// </summary>
    protected void SetLevelUp(string sArg)
    {
      List<string> vsStr = sArg.Split(' ').ToList<string>();
      List<PersonScript> list = GameStartScript.GD.AllPeopleLive(false).Where<PersonScript>(p => p.ShortName == vsStr[0].Trim()).ToList<PersonScript>();
      list.ForEach(p =>
      {
        int targetHp = p.PersonData.TargetHP;
        p.SetLevel((p.PersonData.Level + int.Parse(vsStr[1])).ToString());
        p.PersonData.TargetHP = targetHp;
        p.PersonData.HP = targetHp;
      });
    }

    /// <summary>
    /// StatusUp3 matches enemies by ShortName and StatusUp2 by TekiGroupID; both then take a stat
    /// keyword and an int amount.
    /// </summary>
    protected void StatusUp3(string sArg)
    {
      List<string> vsStr = sArg.Split(' ').ToList<string>();
      List<PersonScript> list = GameStartScript.GD.AllTekiPeople(true).Where<PersonScript>(p => p.ShortName == vsStr[0]).ToList<PersonScript>();
      list.ForEach(p => this.StatusUp(p, vsStr[1], int.Parse(vsStr[2])));
    }

    protected void StatusUp2(string sArg)
    {
      List<string> vsStr = sArg.Split(' ').ToList<string>();
      List<PersonScript> list = GameStartScript.GD.AllTekiPeople(true).Where<PersonScript>(p => p.PersonData.TekiGroupID == vsStr[0]).ToList<PersonScript>();
      list.ForEach(p => this.StatusUp(p, vsStr[1], int.Parse(vsStr[2])));
    }

    /// <summary>
    /// Expects "name keyword value". Two keywords switch the movement lock on or off. The support
    /// keyword expects a second name and an amount, and moves the pair's support level within 0 to
    /// 4. Any other keyword goes to the per-person StatusUp with an int amount.
    /// </summary>
    protected void StatusUp(string sArg)
    {
      List<string> list = sArg.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list[0]);
      if (personData == null)
        return;
      if (list[1] == "移動不可")
      {
        personData.PersonData.SetIdouImpossible(1);
      }
      else if (list[1] == "移動可能")
      {
        personData.PersonData.SetIdouImpossible(0);
      }
      else
      {
        if (list[1] == "支援")
        {
          PersonScript person = GameStartScript.GD.GetPersonData(list[2]);
          int num;
          // A non-numeric amount leaves the support level as it was.
          if (!int.TryParse(list[3], out num))
            return;
          int shienLevel = GameStartScript.GD.ShienList.GetShienLevel(list[0], list[2]);
          CommonFunctions.NumUp(ref shienLevel, num, 0, 4);
          GameStartScript.GD.ShienList.SetShienLevel(list[0], list[2], shienLevel, false);
        }
        else
        {
          int powerUp = int.Parse(list[2]);
          this.StatusUp(personData, list[1], powerUp);
        }
      }
    }

    /// <summary>
    /// The HP keyword raises MaxHP and refills HP and target HP to it. The movement keyword raises
    /// base movement and recomputes movable squares. Two weapon-level keywords both raise
    /// E_KOUSOKU. The all keyword raises HP and every base stat by the same amount. Unknown
    /// keywords change nothing.
    /// </summary>
    private void StatusUp(PersonScript p, string sStr, int val)
    {
      switch (sStr)
      {
        case "HP":
          p.PersonData.MaxHP += val;
          p.PersonData.TargetHP = p.PersonData.MaxHP;
          p.PersonData.HP = p.PersonData.MaxHP;
          break;
        case "移動":
          p.PersonData.OriginalIdou += val;
          p.ResetMovableMas();
          break;
        case "武器レベル_高":
        case "武器レベル_速":
          p.PersonData.BukiLevelUp(E_ItemKind.E_KOUSOKU, val);
          break;
        case "武器レベル_大":
          p.PersonData.BukiLevelUp(E_ItemKind.E_OOGATA, val);
          break;
        case "武器レベル_追":
          p.PersonData.BukiLevelUp(E_ItemKind.E_HOMING, val);
          break;
        case "武器レベル_魔":
          p.PersonData.BukiLevelUp(E_ItemKind.E_MAHOU, val);
          break;
        case "武器レベル_札":
          p.PersonData.BukiLevelUp(E_ItemKind.E_FUDA, val);
          break;
        case "全":
          p.PersonData.MaxHP += val;
          p.PersonData.TargetHP = p.PersonData.MaxHP;
          p.PersonData.HP = p.PersonData.MaxHP;
          p.PersonData.ChikaraOriginal = p.PersonData.ChikaraOriginal + val;
          p.PersonData.MaryokuOriginal = p.PersonData.MaryokuOriginal + val;
          p.PersonData.HayasaOriginal = p.PersonData.HayasaOriginal + val;
          p.PersonData.WazaOriginal = p.PersonData.WazaOriginal + val;
          p.PersonData.KouunOriginal = p.PersonData.KouunOriginal + val;
          p.PersonData.ShubiOriginal = p.PersonData.ShubiOriginal + val;
          p.PersonData.MabouOriginal += val;
          break;
        case "守備":
          p.PersonData.ShubiOriginal += val;
          break;
        case "幸運":
          p.PersonData.KouunOriginal += val;
          break;
        case "技":
          p.PersonData.WazaOriginal += val;
          break;
        case "魔防":
          p.PersonData.MabouOriginal += val;
          break;
        case "速さ":
          p.PersonData.HayasaOriginal += val;
          break;
        case "魔力":
          p.PersonData.MaryokuOriginal += val;
          break;
        default:
          if (sStr == "力")
          {
            p.PersonData.ChikaraOriginal += val;
            break;
          }
          break;
      }
    }

    protected void SetMove0(string args)
    {
      this.SetMove1(args);
      this.m_eState = ScriptState.E_SCRIPT_MOVE;
    }

    /// <summary>
    /// Queues a walk towards an empty square around "x,y" without changing the state; only
    /// FormatException is caught and logged.
    /// </summary>
    protected void SetMove1(string args)
    {
      List<string> list1 = args.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list1[0]);
      List<string> list2 = list1[1].Split(',').ToList<string>();
      try
      {
        if (personData == null)
          Debug.Log((object) args);
        Mas arroundEmptyMas = CommonFunctions.GetArroundEmptyMas(new Mas(int.Parse(list2[0]), int.Parse(list2[1])), personData, false, true);
        personData.SetMoveTarget2(arroundEmptyMas);
        this.m_vTargetPeople.Add(personData);
      }
      catch (FormatException ex)
      {
        Debug.Log((object) (args + ex.Message + ex.Source));
      }
    }

    /// <summary>
    /// Walks the first named person to an empty square around the second one and waits; if either
    /// name is not found nothing happens.
    /// </summary>
    protected void SetMove2(string args)
    {
      List<PersonScript> list = args.Split(' ').ToList<string>().Select<string, PersonScript>(s => GameStartScript.GD.GetPersonData(s)).ToList<PersonScript>();
      try
      {
        if (list[0] == null || list[1] == null)
          return;
        Mas arroundEmptyMas = CommonFunctions.GetArroundEmptyMas(list[1].MasData, list[0], false, true);
        list[0].SetMoveTarget2(arroundEmptyMas);
        this.m_vTargetPeople.Add(list[0]);
        this.m_eState = ScriptState.E_SCRIPT_MOVE;
      }
      catch (Exception ex)
      {
        Debug.Log((object) (this.m_dwLine.ToString() + "行目:" + this.m_vtMessage[this.m_dwLine]));
        Debug.Log((object) (ex.Message + ":" + list[1].MasData + ":"));
      }
    }

    /// <summary>
    /// The offset is relative to the person's current square: at (4,5), "-1,2" aims at (3,7). If
    /// that square is not feasible the person's own square is used.
    /// </summary>
    protected void SetMove3(string args)
    {
      List<string> list1 = args.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list1[0]);
      List<string> list2 = list1[1].Split(',').ToList<string>();
      try
      {
        if (personData != null)
        {
          Mas sourceMasData = new Mas(personData.MasData.m_x + int.Parse(list2[0]), personData.MasData.m_y + int.Parse(list2[1]));
          Mas masDirectly;
          if (sourceMasData.IsFeasible)
            masDirectly = CommonFunctions.GetArroundEmptyMas(sourceMasData, personData, false, true);
          else
            masDirectly = personData.MasData;
          if (masDirectly != (Mas) null)
          {
            personData.SetMoveTarget2(masDirectly);
            this.m_vTargetPeople.Add(personData);
            this.m_eState = ScriptState.E_SCRIPT_MOVE;
          }
          else
            Debug.Log((object) (list2[0] + "," + list2[1] + " is null"));
        }
      }
      catch (FormatException ex)
      {
        Debug.Log((object) (args + ex.Message + ex.Source));
      }
    }

    /// <summary>
    /// Places the person at once, with no walk and no wait, on an empty square around either "x,y"
    /// or the named person's square.
    /// </summary>
    protected void SetMove4(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      PersonScript person = GameStartScript.GD.GetPersonData(list[0]);
      if (person != null)
      {
        Mas masDirectly = (Mas) null;
        if (list[1].IndexOf(',') != -1)
        {
          masDirectly = new Mas(int.Parse(list[1].Split(',')[0]), int.Parse(list[1].Split(',')[1]));
        }
        else
        {
          PersonScript targetPerson = GameStartScript.GD.GetPersonData(list[1]);
          if (targetPerson != null)
            masDirectly = targetPerson.MasData;
        }
        if (!(masDirectly != (Mas) null))
          return;
        Mas arroundEmptyMas = CommonFunctions.GetArroundEmptyMas(masDirectly, person, false, false);
        person.SetMasDirectly(arroundEmptyMas, true, true);
      }
    }

    /// <summary>
    /// The second person joins the first as its double and is put on the first person's square;
    /// fewer than two names, or an unknown one, does nothing.
    /// </summary>
    protected void SetDouble(string args)
    {
      List<PersonScript> list = args.Split(' ').ToList<string>().Select<string, PersonScript>(s => GameStartScript.GD.GetPersonData(s)).ToList<PersonScript>();
      if (list.Count < 2 || list[0] == null || list[1] == null)
        return;
      list[0].SetDoubleOn(list[1], false);
      list[1].SetMasDirectly(list[0].MasData, true, true);
      list[1].SetArroundMoveFlg2();
    }

    /// <summary>
    /// Whether the name is the child or the leader, the pair is split, and the named person is then
    /// moved to an empty square around where it stands.
    /// </summary>
    protected void SetDoubleOff(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args.Trim());
      if (personData == null)
        return;
      if (personData.PersonData.IsChild)
        personData.PersonData.ParentPerson.SetDoubleOff(false, false, false);
      else if (personData.PersonData.DoublePeople.Count > 0)
        personData.SetDoubleOff(false, false, false);
      personData.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(personData.MasData, personData, false, false), true, true);
    }

    /// <summary>
    /// Same as SetDouble with a third person added through SetTripleOn and also placed on the
    /// leader's square.
    /// </summary>
    protected void SetTriple(string args)
    {
      List<PersonScript> list = args.Split(' ').ToList<string>().Select<string, PersonScript>(s => GameStartScript.GD.GetPersonData(s)).ToList<PersonScript>();
      if (list.Count < 3 || list[0] == null || (list[1] == null || list[2] == null))
        return;
      list[0].SetDoubleOn(list[1], false);
      list[0].SetTripleOn(list[2], false, false, 0);
      list[1].SetMasDirectly(list[0].MasData, true, true);
      list[1].SetArroundMoveFlg2();
      list[2].SetMasDirectly(list[0].MasData, true, true);
    }

    protected void SetTripleOff(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args.Trim());
      if (personData == null)
        return;
      if (personData.PersonData.IsChild)
        personData.PersonData.ParentPerson.SetTripleOff();
      else if (personData.PersonData.DoublePeople.Count > 0)
        personData.SetTripleOff();
      personData.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(personData.MasData, personData, false, false), true, true);
    }

    protected void SetDoubleOrTripleKoutai(List<string> argsList)
    {
      CommonFunctions.SetDoubleOrTripleKoutai(argsList);
    }

    protected void SetBoss(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args);
      if (personData != null)
        personData.PersonData.IsBoss = true;
      else
        Debug.Log((object) args);
    }

    /// <summary>
    /// Expects "a:b c:d z": the first two tokens must each hold a ':', and the third goes to the
    /// Sentakushi constructor first. The fade-in is set and all-skip cleared so the choice is
    /// shown.
    /// </summary>
    protected void SetSentakushi(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      List<string> strList1 = list[0].Split(':').ToList<string>();
      List<string> strList2 = list[1].Split(':').ToList<string>();
      this.m_tSentakushi = new Sentakushi(list[2], strList1[0], strList2[0], strList1[1], strList2[1]);
      this.m_eState = ScriptState.E_SCRIPT_SENTAKUSHI;
      GameStartScript.FadeInOutState = FadeInOut.E_FADE_IN;
      this.m_isAllSkip = false;
    }

    /// <summary>
    /// TLK and TKA take two names and an int; TKD takes one name and an int. All three set a talk
    /// flag on the matching stage talk table.
    /// </summary>
    protected void SetTalk(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      GameStartScript.GStageScript.Talk.SetTalkFlg(list[0], list[1], int.Parse(list[2]), false);
    }

    protected void SetAttackTalk(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      GameStartScript.GStageScript.AttackTalk.SetTalkFlg(list[0], list[1], int.Parse(list[2]), true);
    }

    protected void SetDeadTalk(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      GameStartScript.GStageScript.DeadTalk.SetTalkFlg(list[0], string.Empty, int.Parse(list[1]), true);
    }

    /// <summary>
    /// Adds one item and sets its Kaisuu from the third argument.
    /// </summary>
    protected void AddItem3(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list[0]);
      if (personData == null)
        return;
      Item fromString = personData.AddItemFromString(list[1], false);
      fromString.Kaisuu = int.Parse(list[2]);
      Debug.Log((object) fromString.Kaisuu);
    }

    /// <summary>
    /// Adds every item named after the person. An equipable item is equipped only when nothing is
    /// equipped yet, but movable squares are recomputed for each equipable item.
    /// </summary>
    protected void AddItem(string args, bool isCanGet)
    {
      List<string> list1 = args.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list1[0]);
      List<string> list2 = list1.GetRange(1, list1.Count - 1);
      if (personData == null)
        return;
      foreach (string sItemString in list2)
      {
        Item sourceItem = personData.AddItemFromString(sItemString, isCanGet);
        if (sourceItem != (Item) null && personData.IsEquipable(sourceItem))
        {
          if (personData.PersonData.EquipItem == (Item) null)
            personData.Equip(sourceItem);
          personData.ResetMovableMas();
        }
      }
    }

    /// <summary>
    /// Equips the first weapon whose BaseName matches and that the person can equip; otherwise
    /// nothing changes.
    /// </summary>
    protected void EquipItem(string args)
    {
      List<string> vsStr = args.Split(' ').ToList<string>();
      PersonScript p = GameStartScript.GD.GetPersonData(vsStr[0]);
      if (p == null || !p.PersonData.ItemBukiList.Any<Item>(it => it.BaseName == vsStr[1] && p.IsEquipable(it)))
        return;
      p.Equip(p.PersonData.ItemBukiList.First<Item>(it => it.BaseName == vsStr[1] && p.IsEquipable(it)));
    }

    /// <summary>
    /// Removes every item with the given display name, and falls back to EquipDefault when the
    /// equipped item was among them.
    /// </summary>
    protected void RemoveItem(string args)
    {
      List<string> list = args.Split(' ').ToList<string>();
      PersonScript personData = GameStartScript.GD.GetPersonData(list[0]);
      if (personData == null)
        return;
      personData.PersonData.ItemList.RemoveAll(i => i.DispName == list[1]);
      if (personData.PersonData.ItemList.Contains(personData.PersonData.EquipItem))
        return;
      personData.EquipDefault();
    }

    /// <summary>
    /// Does nothing when the person is not found or is already on the requested side. Otherwise any
    /// double or triple is split first, the person is moved to an empty square, the side is
    /// changed, and the lost count is reset when joining side 1.
    /// </summary>
    protected void SetMikata(List<string> arglist, int isMikata, bool isIncludeDead)
    {
      if (arglist.Count <= 0)
        return;
      string sName = arglist[0];
      PersonScript personData = GameStartScript.GD.GetPersonData(sName, true, isIncludeDead);
      if (personData == null || personData.PersonData.IsMikata == isMikata)
        return;
      if (personData.PersonData.IsChild)
        personData.PersonData.ParentPerson.SetDoubleOff();
      else if (personData.PersonData.DoublePeople.Count > 0)
        personData.SetDoubleOff();
      personData.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(personData.MasData, personData, false, false), true, true);
      personData.PersonData.IsMikata = isMikata;
      if (isMikata == 1)
        personData.PersonData.ResetLostNum();
      personData.ResetMovableMas();
      personData.SetArroundMoveFlg2();
    }

    /// <summary>
    /// Revives every person in the group and sets each to Taiki.
    /// </summary>
    protected void ReviveGroup(string groupID)
    {
      List<PersonScript> list = GameStartScript.GD.AllPeopleMaster(true).Where<PersonScript>(p => p.PersonData.TekiGroupID == groupID).ToList<PersonScript>();
      list.ForEach(pTarget =>
      {
        if (pTarget == null)
          return;
        MessageDisp.Fukkatsu(pTarget);
        pTarget.Taiki();
      });
    }

    /// <summary>
    /// By TekiID the first match is taken directly; otherwise short name or TekiID is checked
    /// first. When nobody matches, a new person is created at (0,0).
    /// </summary>
    protected void Revive(string sArgs, bool isTekiID)
    {
      string sName = sArgs.Split(' ').First<string>();
      PersonScript pTarget = (PersonScript) null;
      if (isTekiID)
      {
        pTarget = GameStartScript.GD.AllPeopleMaster(true).First<PersonScript>(p => p.PersonData.TekiID == sName);
      }
      else
      {
        if (GameStartScript.GD.AllPeopleMaster(true).Any<PersonScript>(p => p.ShortName == sName || p.PersonData.TekiID == sName))
          pTarget = GameStartScript.GD.AllPeopleMaster(true).First<PersonScript>(p => p.ShortName == sName || p.PersonData.TekiID == sName);
      }
      if (pTarget != null)
      {
        MessageDisp.Fukkatsu(pTarget);
        pTarget.Taiki();
      }
      else
      {
        Debug.Log((object) ("no fukkatsu:" + sName));
        CommonFunctions.MakePerson(sName, new Mas(0, 0), 1, true);
      }
    }

    protected static void Fukkatsu(PersonScript p) => p.Fukkatsu(true);

    /// <summary>
    /// Side 1 reuses an existing ally with that short name. Side 2 reuses it only if it is still an
    /// ally, and otherwise creates a fresh person. The position is "x,y", or else the square of the
    /// person named in argList[1], or else (0,0). A reused person is revived and placed on an empty
    /// square near that position.
    /// </summary>
    public static PersonScript MakePerson(List<string> argList, int dwMikata)
    {
      PersonScript personScript1 = (PersonScript) null;
      if (dwMikata == 1 || dwMikata == 2)
      {
        if (GameStartScript.GD.MasterAllMikataPeople.Any<PersonScript>(p2 => p2.ShortName == argList[0]))
        {
          personScript1 = GameStartScript.GD.GetPersonData(argList[0], true);
          if (personScript1.PersonData.IsMikata == 1 || dwMikata == 1)
            personScript1.PersonData.IsMikata = dwMikata;
          else
            personScript1 = (PersonScript) null;
        }
      }
      int result1;
      int result2;
      if (!(int.TryParse(argList[1].Split(',')[0], out result1) && int.TryParse(argList[1].Split(',')[1], out result2)))
      {
        result1 = 0;
        result2 = 0;
        PersonScript personData = GameStartScript.GD.GetPersonData(argList[1]);
        if (personData != null)
        {
          result1 = personData.MasData.m_x;
          result2 = personData.MasData.m_y;
        }
      }
      if (personScript1 == null)
      {
        personScript1 = CommonFunctions.MakePerson(argList[0], new Mas(result1, result2), dwMikata);
      }
      else
      {
        MessageDisp.Fukkatsu(personScript1);
        personScript1.SetMasDirectly(CommonFunctions.GetArroundEmptyMas(new Mas(result1, result2), personScript1, false, false), true, false);
      }
      personScript1.Taiki();
      // Sides 1 and 2 get IsActionEnd false; sides 0 and 3 keep whatever Taiki set.
      if (dwMikata != 0 && dwMikata != 3)
        personScript1.PersonData.IsActionEnd = false;
      // Level data is read from the full argument list only for non-ally sides with at least seven
      // arguments.
      if (dwMikata != 1 && argList.Count >= 7)
        personScript1.SetTekiLevelData(argList);
      personScript1.SetDotColor(personScript1.PersonData.UnitJoutaiColor);
      return personScript1;
    }

    public bool IsEmpty() => string.IsNullOrEmpty(this.m_sScript);

    /// <summary>
    /// Points the camera at the named person; an unknown name leaves the camera where it is.
    /// </summary>
    protected void SetMoveGamen(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args, true);
      if (personData == null)
        return;
      GameStartScript.GCameraScript.SetCameraTarget(personData.MasData);
      this.m_eState = ScriptState.E_SCRIPT_MVG;
    }

    protected void SetCursor(string args)
    {
      PersonScript personData = GameStartScript.GD.GetPersonData(args);
      if (personData == null)
        return;
      CursorScript.SetTargetCursorMas(personData.MasData);
    }

    /// <summary>
    /// Jumps to the first line, from the top, whose first space-separated token is ';' plus the
    /// label. A label with a leading space has an empty first token and never matches, and no match
    /// leaves Line unchanged.
    /// </summary>
    protected void Skip(string args)
    {
      string str1 = ";" + args;
      for (int index = 0; index < this.m_vtMessage.Count; ++index)
      {
        if (this.m_vtMessage[index].Split(' ').First<string>().Trim() == str1.Trim())
        {
          this.Line = index;
          break;
        }
      }
    }

    /// <summary>
    /// Same matching as Skip(args), but the search can start at the current line, so only labels
    /// further down, including the current line itself, can be reached.
    /// </summary>
    protected void Skip(string args, bool isFromCurrentLine)
    {
      string str = ";" + args;
      for (int index = isFromCurrentLine ? this.Line : 0; index < this.m_vtMessage.Count; ++index)
      {
        if (this.m_vtMessage[index].Split(' ').First<string>().Trim() == str.Trim())
        {
          this.Line = index;
          break;
        }
      }
    }

    /// <summary>
    /// Adds each skill after the name in argList unless the person already has it, so duplicates
    /// are not stored.
    /// </summary>
    protected void SetSkill(PersonScript p, List<string> argList)
    {
      if (p == null)
        return;
      List<string> list = argList.GetRange(1, argList.Count - 1);
      list.ForEach(skl =>
      {
        if (p.PersonData.SkillList.Contains(skl))
          return;
        p.PersonData.SkillList.Add(skl);
      });
    }

    protected void SetSkill(List<string> argList)
    {
      this.SetSkill(GameStartScript.GD.GetPersonData(argList[0], false), argList);
    }

    /// <summary>
    /// Gives the skills to every enemy whose TekiGroupID matches the first argument.
    /// </summary>
    protected void SetSkill2(List<string> argList)
    {
      List<PersonScript> list = GameStartScript.GD.AllTekiPeople(false).Where<PersonScript>(p => p.PersonData.TekiGroupID == argList[0]).ToList<PersonScript>();
      list.ForEach(p => this.SetSkill(p, argList));
    }

    /// <summary>
    /// Removes each listed skill that the person has; skills it does not have are ignored.
    /// </summary>
    protected void RemoveSkill(List<string> argList)
    {
      PersonScript p = GameStartScript.GD.GetPersonData(argList[0], false);
      if (p == null)
        return;
      List<string> list = argList.GetRange(1, argList.Count - 1);
      list.ForEach(skl =>
      {
        if (!p.PersonData.SkillList.Contains(skl))
          return;
        p.PersonData.SkillList.Remove(skl);
      });
    }

    protected void StopSound() => GameStartScript.GD.AudioSound.StopBGM();

    protected void StartSound(string args)
    {
      GameStartScript.GD.AudioSound.PlayAsBGM(args, 0f);
    }

    protected void StartKoukaOn(string args) => GameStartScript.GD.AudioSound.PlayAsSE(args, false);

    /// <summary>
    /// Slot index 1 is set by SNM, 0 by SNT and 2 by SNN, and SNA sets all three; ResetStageSound
    /// plays the slot picked by m_isPlayerTurn.
    /// </summary>
    protected void SetStageSound(int dwMikata, string args)
    {
      GameStartScript.GStageScript.GetStageData().m_vsSoundName[dwMikata] = args;
    }

    protected void ResetStageSound()
    {
      GameStartScript.GD.AudioSound.PlayAsBGM(GameStartScript.GStageScript.GetStageData().m_vsSoundName[GameStartScript.GStageScript.GetStageData().m_isPlayerTurn], 0f);
    }

    /// <summary>
    /// Draws nothing at all during a full skip. Otherwise the picture or background goes first,
    /// then the content of the current state: portraits, revealed text and any choice for the
    /// reading states, or the title, attack or Senseki view.
    /// </summary>
    public void Draw()
    {
      if (this.m_isAllSkip)
        return;
      if (this.m_texture != null)
        GUI.DrawTexture(new Rect(0.0f, 0.0f, 800f, 600f), (Texture) this.m_texture);
      else if (!string.IsNullOrEmpty(this.m_backImage))
      {
        NGUI2D.DrawUITextureAsBackground("BGImage_Script" + this.m_backImage, this.m_backImage, false, 1f, -10, 0);
      }
      else if (!string.IsNullOrEmpty(this.m_minBackImage))
      {
        NGUI2D.DrawUITextureAsBackground("BGImage_Script2" + this.m_minBackImage, this.m_minBackImage, false, 1f, -9, 0);
      }
      if (this.Line >= this.m_vtMessage.Count)
        return;
      if (this.m_eState == ScriptState.E_SCRIPT_NORMAL || this.m_eState == ScriptState.E_SCRIPT_CMD || (this.m_eState == ScriptState.E_SCRIPT_STOP || this.m_eState == ScriptState.E_SCRIPT_SENTAKUSHI))
      {
        this.DrawAllPersons();
        // Only the characters revealed so far are shown, trimmed, so a command or label line
        // reaches DrawMessage with its leading '*' or ';'.
        this.DrawMessage(this.m_vtMessage[this.Line].Substring(0, this.m_dwRow).Trim());
        if (this.m_eState != ScriptState.E_SCRIPT_SENTAKUSHI)
          return;
        this.m_tSentakushi.Draw();
      }
      else
      {
        if (this.m_eState == ScriptState.E_TITLEMESSAGE || this.m_eState == ScriptState.E_TITLEMESSAGE2)
        {
          this.m_tDrawTitle.Draw();
        }
        else
        {
          if (this.m_eState == ScriptState.E_SCRIPT_ATK)
          {
            this.m_tAttack.Draw();
            return;
          }
          if (this.m_eState == ScriptState.E_SCRIPT_SENSEKI)
          {
            if (this.m_tSenseki == null)
              return;
            this.m_tSenseki.Draw();
          }
        }
      }
    }

    /// <summary>
    /// The focused portrait is drawn last and its two neighbours first with focus off, so their
    /// offsets slide back while the focused one slides in. When no focus flag is set, no portraits
    /// are drawn.
    /// </summary>
    protected void DrawAllPersons()
    {
      if (this.m_isDrawLeftPerson)
      {
        this.DrawRightPerson(false);
        this.DrawCenterPerson(false);
        this.DrawLeftPerson(true);
      }
      else if (this.m_isDrawRightPerson)
      {
        this.DrawCenterPerson(false);
        this.DrawLeftPerson(false);
        this.DrawRightPerson(true);
      }
      else
      {
        if (!this.m_isDrawCenterPerson)
          return;
        this.DrawLeftPerson(false);
        this.DrawRightPerson(false);
        this.DrawCenterPerson(true);
      }
    }

    /// <summary>
    /// Each call steps the offset by one, clamped to 0 to 25, so a portrait takes 25 draws to slide
    /// fully in or out.
    /// </summary>
    private void DrawRightPerson(bool isForcus)
    {
      if (isForcus)
        CommonFunctions.NumUpF(ref this.m_dwDrawRightCnt, 1f, 0.0f, 25f);
      else
        CommonFunctions.NumUpF(ref this.m_dwDrawRightCnt, -1f, 0.0f, 25f);
      this.DrawPerson(true, this.m_pRight, TatiePlace.RIGHT, isForcus, this.m_dwDrawRightCnt, this.m_sRightSabun, this.m_isRightReverse, this.m_vtDrawPersonLayer[0]);
    }

    private void DrawCenterPerson(bool isForcus)
    {
      if (isForcus)
        CommonFunctions.NumUpF(ref this.m_dwDrawCenterCnt, 1f, 0.0f, 25f);
      else
        CommonFunctions.NumUpF(ref this.m_dwDrawCenterCnt, -1f, 0.0f, 25f);
      this.DrawPerson(true, this.m_pCenter, TatiePlace.CENTER, isForcus, this.m_dwDrawCenterCnt, this.m_sCenterSabun, this.m_isCenterReverse, this.m_vtDrawPersonLayer[1]);
    }

    private void DrawLeftPerson(bool isForcus)
    {
      if (isForcus)
        CommonFunctions.NumUpF(ref this.m_dwDrawLeftCnt, 1f, 0.0f, 25f);
      else
        CommonFunctions.NumUpF(ref this.m_dwDrawLeftCnt, -1f, 0.0f, 25f);
      this.DrawPerson(true, this.m_pLeft, TatiePlace.LEFT, isForcus, this.m_dwDrawLeftCnt, this.m_sLeftSabun, this.m_isLeftReverse, this.m_vtDrawPersonLayer[2]);
    }

    /// <summary>
    /// Assigns a portrait slot directly and gives it the focus, clearing the other two focus flags.
    /// </summary>
    protected void SetPerson(PersonScript p, TatiePlace ePlace)
    {
      if (ePlace == TatiePlace.LEFT)
      {
        this.m_pLeft = p;
        this.m_isDrawLeftPerson = true;
        this.m_isDrawRightPerson = false;
        this.m_isDrawCenterPerson = false;
      }
      else if (ePlace == TatiePlace.CENTER)
      {
        this.m_pCenter = p;
        this.m_isDrawLeftPerson = false;
        this.m_isDrawRightPerson = false;
        this.m_isDrawCenterPerson = true;
      }
      else
      {
        if (ePlace != TatiePlace.RIGHT)
          return;
        this.m_pRight = p;
        this.m_isDrawLeftPerson = false;
        this.m_isDrawRightPerson = true;
        this.m_isDrawCenterPerson = false;
      }
    }

    protected static int TatieSize => 512;

    /// <summary>
    /// The box is 624 wide and centred, 150 high and 10 above the bottom. On an 800x600 screen that
    /// is x 88, y 440 and width 624.
    /// </summary>
    public static Rect RectMessageWaku()
    {
      float num = (float) (Screen.width / 2 - 312);
      return new Rect(num, (float) (Screen.height - 160), (float) Screen.width - num * 2f, 150f);
    }

    /// <summary>
    /// Command, label or empty text keeps an empty box only if g_isWaku is set, and movement and
    /// sleep clear that flag. Real text is drawn in a 32-point upper-left box, in italics when a
    /// portrait is shown. Afterwards the font size is restored, while padding and alignment are set
    /// to fixed values.
    /// </summary>
    protected void DrawMessage(string sMessage)
    {
      if (string.IsNullOrEmpty(sMessage) || sMessage[0] == '*' || sMessage[0] == ';')
      {
        if (!MessageDisp.g_isWaku)
          return;
        GUI.Box(MessageDisp.RectMessageWaku(), string.Empty);
      }
      else
      {
        MessageDisp.g_isWaku = true;
        int fontSize = GUI.skin.box.fontSize;
        GUI.skin.box.padding = SkinClass.RectOffset20;
        GUI.skin.box.fontSize = 32;
        GUI.skin.box.alignment = TextAnchor.UpperLeft;
        if (this.m_isDrawCenterPerson || this.m_isDrawLeftPerson || this.m_isDrawRightPerson)
          GUI.Box(MessageDisp.RectMessageWaku(), "<i>" + sMessage + "</i>");
        else
          GUI.Box(MessageDisp.RectMessageWaku(), sMessage);
        GUI.skin.box.padding = SkinClass.RectOffset3;
        GUI.skin.box.fontSize = fontSize;
        GUI.skin.box.alignment = TextAnchor.MiddleCenter;
      }
    }

    /// <summary>
    /// The slot at saki takes layer 0, the slot that had 0 takes 1, and the remaining slot takes 2.
    /// For example [0,1,2] with saki 2 becomes [1,2,0].
    /// </summary>
    protected void SwapOrders(int saki)
    {
      int index = this.m_vtDrawPersonLayer.IndexOf(0);
      this.m_vtDrawPersonLayer[saki] = 0;
      this.m_vtDrawPersonLayer[index] = 1;
      for (int index1 = 0; index1 < 3; ++index1)
      {
        if (index1 != saki && index1 != index)
        {
          this.m_vtDrawPersonLayer[index1] = 2;
          break;
        }
      }
    }

    /// <summary>
    /// Places a portrait by slot. Its y is the screen height plus 225 minus the slide offset, so it
    /// rises by 25 pixels as the offset grows. Left x runs from -85 up by half the offset; right x
    /// is the width minus 426, down by half the offset; centre is centred on the 512-wide image.
    /// </summary>
    protected void DrawPerson(
      bool isFull,
      PersonScript p,
      TatiePlace ePlace,
      bool isForcus,
      float dwOffset,
      string sSabun,
      bool isReverse,
      int layer)
    {
      if (p == null)
        return;
      int num1 = 0;
      int num2 = (int) ((double) Screen.height - (double) dwOffset + 25.0) + 200;
      // This one short name is drawn 100 pixels lower than the others.
      if (p.ShortName == "妖忌")
        num2 += 100;
      string prefix = string.Empty;
      int num3 = -1;
      // The NULL place uses no prefix and draw-order -1, with the image near the bottom-left
      // corner.
      if (ePlace == TatiePlace.NULL)
      {
        num1 = -50;
        num2 = Screen.height - MessageDisp.TatieSize;
      }
      else if (ePlace == TatiePlace.LEFT)
      {
        prefix = "立ち絵左";
        num1 = (int) ((double) dwOffset / 2.0) - MessageDisp.TatieSize / 6;
        // Focusing a slot that is not at the front calls SwapOrders before the draw order is read.
        if (isForcus && this.m_vtDrawPersonLayer[0] != 0)
          this.SwapOrders(0);
        num3 = this.m_vtDrawPersonLayer[0];
      }
      else if (ePlace == TatiePlace.CENTER)
      {
        prefix = "立ち絵中央";
        num1 = Screen.width / 2 - MessageDisp.TatieSize / 2;
        if (isForcus && this.m_vtDrawPersonLayer[1] != 0)
          this.SwapOrders(1);
        num3 = this.m_vtDrawPersonLayer[1];
      }
      else if (ePlace == TatiePlace.RIGHT)
      {
        prefix = "立ち絵右";
        num1 = (int) ((float) (Screen.width - 5 * MessageDisp.TatieSize / 6) - dwOffset / 2f);
        if (isForcus && this.m_vtDrawPersonLayer[2] != 0)
          this.SwapOrders(2);
        num3 = this.m_vtDrawPersonLayer[2];
      }
      // The object name combines the place prefix with the draw order, and 4 minus the draw order
      // is passed as the value that follows 1f.
      p.DrawTatieImage(prefix + (object) num3, new Rect((float) num1, (float) num2, (float) MessageDisp.TatieSize, 0f), sSabun, -layer, isReverse, true, 1f, 2 - num3 + 2, true);
      NGUI2D.SetObjLayer(prefix, layer);
      // Unfocused portraits are tinted gray and the focused one white.
      if (!isForcus)
        NGUI2D.SetObjColor(prefix, Color.gray);
      else
        NGUI2D.SetObjColor(prefix, Color.white);
      if (!isForcus)
        return;
      // Only the focused person gets a name box: 150x40 directly above the message box, in
      // 24-point bold, using CheckDispName or ShortName when that is empty.
      Rect position = MessageDisp.RectMessageWaku();
      position.width = 150f;
      position.height = 40f;
      position.y -= 40f;
      int fontSize = GUI.skin.box.fontSize;
      GUI.skin.box.fontSize = 24;
      string str = p.PersonData.CheckDispName();
      if (string.IsNullOrEmpty(str))
        str = p.PersonData.ShortName;
      GUI.Box(position, "<b>" + str + "</b>");
      GUI.skin.box.fontSize = fontSize;
    }
  }
}
