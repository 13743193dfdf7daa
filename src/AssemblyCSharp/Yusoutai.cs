/*
 * Runs a two-column screen that moves items between one character's held items and the storage in
 * GameStartScript.GD.YusouData, one frame of input per Move call and one paint per Draw call. A
 * single status value picks which of five command boxes takes input: the held list, the storage
 * list, the kind tabs above the storage list, or one of two small action menus. Confirm on a list
 * row holds that item and opens its menu, which deposits, withdraws, tops up uses, or enters an
 * exchange state where a row in the other list is then chosen. Each deposit, withdrawal and
 * exchange rebuilds both list boxes from the data and clears the held items. After any completed
 * change, cancel asks for confirmation before IsEnd starts returning true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace AssemblyCSharp
{
	public class Yusoutai
    {
        /// <summary>
        /// Input states for Move; the value decides which box receives the cursor keys and what
        /// confirm does. The field is never given an initial value, so a new screen starts at value
        /// 0, the held-list state, unless the constructor switches it.
        /// </summary>
        public enum E_YUSOU_STATUS
        {
            E_YUSOU_PERSONITEM = 0,
            E_YUSOU_ITEMKIND = 1,
            E_YUSOU_YUSOUITEM = 2,
            E_YUSOU_PERSONITEMSELECTED = 3,
            E_YUSOU_YUSOUITEMSELECTED = 4,
            E_YUSOU_PERSON_KOUKAN = 5,
            E_YUSOU_YUSOU_KOUKAN = 6,
            E_YUSOU_END_CONFIRM = 7,
        }

        /// <summary>
        /// True until the first completed deposit, withdrawal, top-up or exchange. While it is
        /// true, cancel from the held list ends the screen at once; afterwards the same cancel
        /// opens an end confirmation instead.
        /// </summary>
        public bool CanCancel { get { return m_canCancel; } }
        private bool m_canCancel = true;

        /// <summary>
        /// Storage being edited. Every deposit and withdrawal goes through its AddItem and
        /// RemoveItem, so the per-kind lists stay in step with what the storage box shows after a
        /// rebuild.
        /// </summary>
        protected YusoutaiData m_tYusouTaidata;
        protected PersonScript m_pPerson;

        /// <summary>
        /// Set by the cancel path or by an end confirmation whose IsNo is 0; IsEnd reads it.
        /// </summary>
        protected bool m_isEnd;

        /// <summary>
        /// Layout built once in the constructor: the storage column sits 30 pixels right of the
        /// 250-wide held column, and both action menus share one row under the lists.
        /// </summary>
        private Rect nameRect;
        private Rect personItemBox;
        private Rect yusouTitleRect;
        private Rect yusouItemRect;
        private Rect personItemSelectedRect;
        private Rect yusouItemSelectedRect;

        /// <summary>
        /// The code sets IsActive to 1 on whichever box is taking input. It uses 2 for the kind
        /// tabs at rest and for an unfocused list whose item is being held, and 0 for any other
        /// unfocused list.
        /// </summary>
        private ItemCommandBox m_tPersonItem;
        private CommandBoxItemScroll m_tYusouItem;
        private CommandBox m_tItemKind;
        /// <summary>
        /// Rebuilt by SetPersonItemSeleted each time a held item is picked, because its commands
        /// depend on that item; it stays null until the first pick.
        /// </summary>
        private CommandBox m_tPersonItemSeletecd;
        private CommandBox m_tYusouItemSeletecd;

        /// <summary>
        /// Items picked with confirm and waiting for an action. Cancel clears a held storage pick
        /// before a held item pick.
        /// </summary>
        private Item m_personItem;
        private Item m_yusouItem;

        private E_YUSOU_STATUS m_eYusouStatus;
        private Confirm m_tConfirm;

        public YusoutaiData YusouData 
        { 
            get 
            {
                return this.m_tYusouTaidata; 
            } 
        }

        /// <summary>
        /// Builds the layout from the current screen height, creates the boxes and chooses the
        /// starting focus. For Screen.height 720, rectY is 210, the held list spans y 260 to 465,
        /// and the menus sit at y 475 with x 200 for the held-item menu and x 350 for the storage
        /// menu.
        /// </summary>
        public Yusoutai(PersonScript p)
        {
            m_tYusouTaidata = GameStartScript.GD.YusouData;
            m_pPerson = p;
            
            var rectX = 100;
            var rectY = Screen.height / 2 - 150;
            this.nameRect = new Rect(rectX, rectY, 250, 30);
            this.personItemBox = new Rect(rectX, rectY + 50, 250, 205);
            this.yusouTitleRect = new Rect(rectX + 250 + 30, rectY, 300, 30);
            this.yusouItemRect = new Rect(rectX + 250 + 30, rectY + 50, 300, 205);
            this.personItemSelectedRect = new Rect(rectX + 100, this.yusouItemRect.yMax + 10, 100, 105);
            this.yusouItemSelectedRect = new Rect(this.personItemSelectedRect);
            this.yusouItemSelectedRect.x += 150;
            this.yusouItemSelectedRect.width = 130;
            // Must run before the empty check below, which reads the held list box.
            this.SetPersonBox();
            var selectedkind = new List<string>() { "全", "速", "追", "大", "札", "魔", "他" };
            // The tab captions double as keys: SetYusoutaiBox passes the selected caption to
            // YusoutaiData.GetItems, so each entry must match one of its cases or that tab shows
            // an empty list.
            this.m_tItemKind = new CommandBox(selectedkind.Select(s => new CommandItem(s)).ToList(), selectedkind.Count, "yusouTitle");
            this.m_tItemKind.DispRect = this.yusouTitleRect;
            this.m_tItemKind.YPadding = 2.5f;
            this.m_tItemKind.IsActive = 2;
            this.m_tYusouTaidata = GameStartScript.GD.YusouData;

            // Needs m_tItemKind to exist already, because the storage list is filtered by the
            // currently selected tab.
            SetYusoutaiBox();
            this.m_tYusouItem.IsActive = 0;

            var selectedyusou = new List<string>() { "受け取る", "交換" };
            this.m_tYusouItemSeletecd = new CommandBox(selectedyusou.Select(s => new CommandItem(s)).ToList(), "personItemSelected");
            this.m_tYusouItemSeletecd.DispRect = this.yusouItemSelectedRect;
            // A negative GetMaxCnt is treated as an empty list everywhere in this class; with no
            // held items the focus starts on the kind tabs instead of the empty held list.
            if (m_tPersonItem.GetMaxCnt() < 0)
            {
                m_tPersonItem.IsActive = 0;
                if (m_tPersonItem.GetMaxCnt() < 0)
                {
                    this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                    m_tItemKind.IsActive = 1;
                    m_tYusouItem.IsActive = 0;
                }
                else
                {
                    this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                    m_tYusouItem.IsActive = 1;
                }
            }
        }

        /// <summary>
        /// Builds the action menu for a held item. The third command is offered only when Kaisuu is
        /// below MaxKaisuu and storage holds an item with the same DispName in any kind. For
        /// example, Kaisuu 3 of 5 with one matching stored item gives three commands, while a full
        /// item gives two.
        /// </summary>
        protected void SetPersonItemSeleted(Item item)
        {
            var selected = new List<string>() { "預ける", "交換" };
            if (item.Kaisuu < item.MaxKaisuu && m_tYusouTaidata.GetItems("全").Any(it => it.DispName == item.DispName))
            {
                selected.Add("補充");
            }
            this.m_tPersonItemSeletecd = new CommandBox(selected.Select(s => new CommandItem(s)).ToList(), "personItemSelected");
            this.m_tPersonItemSeletecd.DispRect = this.personItemSelectedRect;
        }

        protected void SetPersonBox()
        {
            // Callers rerun this after changing ItemList so the box shows the new contents; it
            // replaces the old box, so IsActive must be set again afterwards.
            this.m_tPersonItem = new ItemCommandBox(m_pPerson, "personItem");
            this.m_tPersonItem.DispRect = this.personItemBox;
        }

        /// <summary>
        /// Rebuilds the storage list from the items of the selected tab's kind, one row per stored
        /// Item. The new box replaces the old one, so callers that care about focus set its
        /// IsActive again after calling this.
        /// </summary>
        protected void SetYusoutaiBox()
        {
            var items = new List<CommandItem>();
            var yusouItems = m_tYusouTaidata.GetItems(this.m_tItemKind.GetSelectedItem().CommandStr);
            foreach (var item in yusouItems)
            {
                items.Add(new ItemCommandItem(item, E_NormalState.E_DUMMY));
            }
            this.m_tYusouItem = new CommandBoxItemScroll(m_pPerson, items, "yusou");
            this.m_tYusouItem.DispRect = this.yusouItemRect;
        }

        /// <summary>
        /// Handles one frame of input. In the end-confirmation state only the Confirm is driven;
        /// otherwise cancel, then the L/R tab keys, then one of the direction or confirm keys, and
        /// finally the focused box's own cursor handling run in that order.
        /// </summary>
        public virtual void Move()
        {
            if (m_eYusouStatus == E_YUSOU_STATUS.E_YUSOU_END_CONFIRM)
            {
                if (m_tConfirm != null)
                {
                    m_tConfirm.Move();
                    if (m_tConfirm.IsEnd)
                    {
                        // IsNo of 0 ends the screen. Any other answer returns to the held-list
                        // state, and the Confirm is dropped so a fresh one is made next time.
                        if (m_tConfirm.IsNo == 0)
                        {
                            m_isEnd = true;
                        }
                        m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                        m_tConfirm = null;
                    }
                }
            }
            else
            {
                //キャンセルキー押下時
                if (InputKey.IsButton1Down)
                {
                    //装備しようとしているアイテムが存在する場合
                    if (this.m_yusouItem != null)
                    {
                        // Cancel unwinds one level at a time: a held storage pick first, then a
                        // held item pick, and only then leaving the screen.
                        this.m_yusouItem = null;
                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                        this.m_tYusouItem.IsActive = 1;
                        this.m_tPersonItem.IsActive = 0;
                        this.m_tItemKind.IsActive = 2;
                    }
                    //預けようとしているアイテムが存在する場合
                    else if (this.m_personItem != null)
                    {
                        this.m_personItem = null;
                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                        this.m_tYusouItem.IsActive = 0;
                        this.m_tPersonItem.IsActive = 1;
                        this.m_tItemKind.IsActive = 2;
                    }
                    //上記がない場合
                    else
                    {
                        //フォーカスが当たっていない場合はスキップ
                        if (m_tPersonItem != null && m_tPersonItem.IsActive == 1)
                        {
                            // Before any change the screen closes at once. After one, a Confirm is
                            // shown, and END_CONFIRM makes the following frames drive only that
                            // Confirm.
                            if (m_canCancel)
                            {
                                m_isEnd = true;
                            }
                            else
                            {
                                m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_END_CONFIRM;
                                m_tConfirm = new Confirm("終了しますか？");
                                m_tConfirm.SetPanel(4);
                            }
                        }
                        else if (m_tPersonItem != null)
                        {
                            // Cancel while focus is elsewhere only brings focus back to the held
                            // list, so a second cancel is needed to leave.
                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                            m_tPersonItem.IsActive = 1;
                            m_tYusouItem.IsActive = 0;
                            m_tItemKind.IsActive = 2;
                        }
                    }
                }

                //預かり所リスト変更
                if (InputKey.IsButtonLDown)
                {
                    // L and R step the kind tab by one and rebuild the storage list for the new
                    // kind. isMove stays false, so the focused box's own cursor handling still
                    // runs in the same frame.
                    var cnt = this.m_tItemKind.GetSelectedCnt();
                    CommonFunctions.NumUp(ref cnt, -1, 0, this.m_tItemKind.GetMaxCnt(), true);
                    this.m_tItemKind.SetSelectedCnt(cnt, 0);
                    SetYusoutaiBox();
                }
                else if (InputKey.IsButtonRDown)
                {
                    var cnt = this.m_tItemKind.GetSelectedCnt();
                    CommonFunctions.NumUp(ref cnt, 1, 0, this.m_tItemKind.GetMaxCnt(), true);
                    this.m_tItemKind.SetSelectedCnt(cnt, 0);
                    SetYusoutaiBox();
                }

                //移動を検知
                var isMove = false;
                // Up and down only cause a transition from the kind tabs or from the ends of the
                // storage list. In every other case isMove stays false and the focused box moves
                // its own cursor.
                if (InputKey.IsUpDown)
                {
                    switch (m_eYusouStatus)
                    {
                        //預かり所選択時の上キーはアイテム存在の有無で変更が必要
                        case E_YUSOU_STATUS.E_YUSOU_ITEMKIND:
                            //預かり所アイテムがあるのであればアイテム選択へ
                            m_tItemKind.IsActive = 2;
                            // Leaving the tabs upward lands on the last storage row, or on the
                            // last held row if this kind has no stored items, or stays on the tabs
                            // when both lists are empty.
                            if (m_tYusouItem.GetMaxCnt() >= 0)
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                m_tYusouItem.SetSelectedCntAsLast();
                                m_tYusouItem.IsActive = 1;
                            }
                            //なければ所持アイテムへ
                            else if (m_tPersonItem.GetMaxCnt() >= 0)
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;

                                m_tPersonItem.IsActive = 1;
                                m_tPersonItem.SetSelectedCntAsLast();
                            }
                            //所持アイテムもなければ預かり所に留まります
                            else
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                            }
                            isMove = true;
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                            //預かり所アイテムの一番上にカーソルがある場合、預かり所変更へ
                            if (m_tYusouItem.GetSelectedCnt() == 0)
                            {
                                // From the top storage row, up goes to the tabs; the storage box
                                // keeps IsActive 2 only while a storage pick is held.
                                if (m_yusouItem != null)
                                    m_tYusouItem.IsActive = 2;
                                else
                                    m_tYusouItem.IsActive = 0;
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                                isMove = true;
                            }
                            break;
                    }
                }
                else if (InputKey.IsDownDown)
                {
                    switch (m_eYusouStatus)
                    {
                        //預かり所選択時の下キーはアイテム存在の有無で変更が必要
                        case E_YUSOU_STATUS.E_YUSOU_ITEMKIND:
                            //預かり所アイテムがあるのであればアイテム選択へ
                            m_tItemKind.IsActive = 2;
                            // Down from the tabs mirrors up but lands on the top row of whichever
                            // list is chosen.
                            if (m_tYusouItem.GetMaxCnt() >= 0)
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                m_tYusouItem.SetSelectedCntAsTop();
                                m_tYusouItem.IsActive = 1;
                            }
                            //なければ所持アイテムへ
                            else if (m_tPersonItem.GetMaxCnt() >= 0)
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;

                                m_tPersonItem.IsActive = 1;
                                m_tPersonItem.SetSelectedCntAsTop();
                            }
                            //所持アイテムもなければ預かり所に留まります
                            else
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                            }
                            isMove = true;
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                            //預かり所アイテムの一番下にカーソルがある場合、預かり所変更へ
                            if (m_tYusouItem.GetSelectedCnt() == m_tYusouItem.GetMaxCnt())
                            {
                                // Down from the last storage row (GetSelectedCnt equal to
                                // GetMaxCnt) also goes to the tabs, so the cursor wraps from the
                                // list bottom to the tabs above it.
                                if (m_yusouItem != null)
                                    m_tYusouItem.IsActive = 2;
                                else
                                    m_tYusouItem.IsActive = 0;
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                                isMove = true;
                            }
                            break;
                    }
                }
                else if (InputKey.IsLeftDown)
                {
                    // Left and right do the same thing. From the held list they move to the
                    // storage list at the held cursor's index; from the storage list they hand
                    // over to MoveFromYusouToPerson.
                    switch (m_eYusouStatus)
                    {
                        //所持アイテムにフォーカスが当たっている場合、預かり所アイテム存在の有無を確認
                        //存在しない場合、預かり所選択へ遷移
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEM:
                            var selcted = this.m_tPersonItem.GetSelectedCnt();
                            // If this kind has no stored items, focus goes to the tabs instead,
                            // and the held box keeps IsActive 2 only while a held pick is waiting.
                            if (m_tYusouItem.GetMaxCnt() >= 0)
                            {
                                m_tYusouItem.SetSelectedCnt(0, selcted);
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                m_tYusouItem.IsActive = 1;
                                m_tPersonItem.IsActive = 0;
                            }
                            else
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                                if (m_personItem != null)
                                    m_tPersonItem.IsActive = 2;
                                else
                                    m_tPersonItem.IsActive = 0;
                            }
                            isMove = true;
                            break;
                        //預かり所アイテムにフォーカスが当たっている場合は対応する所持アイテム位置にフォーカスを移動し
                        //ステータスを所持アイテム選択に変更
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                            MoveFromYusouToPerson();
                            isMove=true;
                            break;
                    }
                }
                else if (InputKey.IsRightDown)
                {
                    switch (m_eYusouStatus)
                    {
                        //所持アイテムにフォーカスが当たっている場合、預かり所アイテム存在の有無を確認
                        //存在しない場合、預かり所選択へ遷移
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEM:
                            var selcted = this.m_tPersonItem.GetSelectedCnt();
                            //預かり所にアイテムがある場合
                            if (m_tYusouItem.GetMaxCnt() >= 0)
                            {
                                m_tYusouItem.SetSelectedCnt(0, selcted);
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                m_tYusouItem.IsActive = 1;
                                m_tPersonItem.IsActive = 0;
                            }
                            else
                            {
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                                m_tItemKind.IsActive = 1;
                                if (m_personItem != null)
                                    m_tPersonItem.IsActive = 2;
                                else
                                    m_tPersonItem.IsActive = 0;
                            }
                            isMove = true;
                            break;
                        //預かり所アイテムにフォーカスが当たっている場合は対応する所持アイテム位置にフォーカスを移動し
                        //ステータスを所持アイテム選択に変更
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                            MoveFromYusouToPerson();
                            isMove = true;
                            break;
                    }
                }
                //決定キー押下
                else if (InputKey.IsButton0Down)
                {
                    // Setting isMove first stops the boxes' own cursor handling from also acting
                    // on this confirm press.
                    isMove = true;
                    switch (m_eYusouStatus)
                    {
                        //所持アイテムにフォーカスが当たっている場合、アイテムが存在しているのであれば
                        //アイテム操作選択へ
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEM:
                             // Confirm on a held row that has no item does nothing.
                             if (this.m_tPersonItem.SelectedItem != null)
                             {
                                 m_personItem = this.m_tPersonItem.SelectedItem;
                                 SetPersonItemSeleted(m_personItem);
                                 this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEMSELECTED;
                                 this.m_tPersonItem.IsActive = 2;
                             }
                             break;
                        //所持アイテム操作中の場合、操作毎の動作を定義
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEMSELECTED:
                            var selectedcmd = this.m_tPersonItemSeletecd.GetSelectedItem().CommandStr;
                            switch (selectedcmd)
                            {
                                //操作が預ける場合、預かり所へ渡し改めて所持・預かり所アイテムを読み込み直す
                                case "預ける":
                                    // Deposit moves the item from ItemList into storage. If it was
                                    // equipped, the character falls back to EquipDefault. Both
                                    // list boxes are then rebuilt from the new data.
                                    m_tYusouTaidata.AddItem(m_personItem);
                                    m_pPerson.PersonData.ItemList.Remove(m_personItem);
                                    if (m_pPerson.PersonData.EquipItem == m_personItem) m_pPerson.EquipDefault();
                                    this.m_tPersonItem = new ItemCommandBox(m_pPerson, "personItem");
                                    this.m_tPersonItem.DispRect = this.personItemBox;
                                    //預かり所の変更までは行わないが、選択したアイテムを表示しなくてはならない為、本関数を再度実施
                                    SetYusoutaiBox();
                                    m_personItem = null;
                                    //所持アイテムに操作可能なアイテムがあるのであれば引き続き所持アイテムにフォーカスを当てる
                                    if (m_tPersonItem.GetMaxCnt() >= 0)
                                    {
                                        // Focus stays on the held list while it still has items;
                                        // otherwise it passes to the storage list.
                                        m_tPersonItem.IsActive = 1;
                                        m_tYusouItem.IsActive = 0;
                                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                                    }
                                    //存在しないのであれば預かり所へ渡す
                                    else
                                    {
                                        m_tPersonItem.IsActive = 0;
                                        m_tYusouItem.IsActive = 1;
                                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                    }
                                    // Any completed change makes later cancels ask before closing.
                                    this.m_canCancel = false;
                                    break;
                                //操作が交換の場合、アイテムが存在するのであれば交換先のアイテムを指定するステータスに変更
                                case "交換":
                                    // Exchange needs at least one stored item of the current kind.
                                    // The held pick stays in m_personItem, and confirm on a
                                    // storage row then performs the swap in YUSOU_KOUKAN; with no
                                    // stored items the press is ignored.
                                    if (m_tYusouItem.GetMaxCnt() >= 0)
                                    {
                                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOU_KOUKAN;
                                        this.m_tPersonItem.IsActive = 2;
                                        this.m_tYusouItem.IsActive = 1;
                                    }
                                    break;
                                //アイテム補充
                                case "補充":
                                    //現在の名称キーを持つアイテムをリストで取得
                                    var hojuitems = m_tYusouTaidata.GetItems("全").Where(it => it.DispName == m_personItem.DispName).ToList();
                                    //足りない数を保存しておく
                                    int hokaisuu = m_personItem.MaxKaisuu - m_personItem.Kaisuu;
                                    //取得してきたリストをForeachし、足りない数が0以下になった場合はLoop停止
                                    foreach (var i in hojuitems)
                                    {
                                        //1つの預かり所アイテムで足りる場合は継続する必要がない為、break
                                        if (i.Kaisuu > hokaisuu)
                                        {
                                            // A stored copy with more uses than the shortfall
                                            // gives exactly the shortfall and stays in storage.
                                            // For example, needing 1 from a copy with 4 uses
                                            // leaves that copy at 3 and ends the loop.
                                            i.Kaisuu -= hokaisuu;
                                            m_personItem.Kaisuu += hokaisuu;
                                            break;
                                        }
                                        //足りない場合は預かり所アイテムを削除し、足りない数から現在のアイテムの回数を引く
                                        else
                                        {
                                            // A copy with uses equal to or below the shortfall is
                                            // removed from storage and all its uses move over.
                                            // With Kaisuu 2 of 5 (shortfall 3), a stored copy with
                                            // 2 uses is removed, the item reaches 4, and 1 is
                                            // still needed; an exact match brings the shortfall to
                                            // 0 and stops the loop. Removing inside the loop does
                                            // not disturb the iteration, because hojuitems is a
                                            // separate list made by ToList.
                                            m_tYusouTaidata.RemoveItem(i);
                                            m_personItem.Kaisuu += i.Kaisuu;
                                            hokaisuu -= i.Kaisuu;
                                            i.Kaisuu = 0;
                                            if (hokaisuu <= 0) break;
                                        }
                                    }
                                    // The menu is rebuilt so the refill command drops out once the
                                    // item is full or no matching stored item remains; the state
                                    // stays on this menu.
                                    SetPersonItemSeleted(m_personItem);
                                    SetYusoutaiBox();
                                    m_tYusouItem.IsActive = 0;
                                    this.m_canCancel = false;
                                    break;
                            }
                            break;
                        //預かり所アイテム存在の有無を確認しアイテムが存在するのであれば
                        //アイテム操作選択へ
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                            // Confirm on an empty storage row does nothing; otherwise the row's
                            // ItemOne becomes the held storage pick and its menu takes input.
                            if (this.m_tYusouItem.SelectedItem != null)
                            {
                                this.m_yusouItem = this.m_tYusouItem.SelectedItem.ItemOne;
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEMSELECTED;
                                this.m_tYusouItem.IsActive = 2;
                            }
                            break;
                        //預かり所アイテム操作中の場合、操作毎の動作を定義
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEMSELECTED:
                            selectedcmd = this.m_tYusouItemSeletecd.GetSelectedItem().CommandStr;
                            switch (selectedcmd)
                            {
                                //操作が受け取るの場合、所持アイテムを確認し、所持アイテム上限に達していなければ
                                //所持アイテムへ渡し、改めて所持・預かり所アイテムを読み込み直す
                                case "受け取る":
                                   
                                    // Withdrawal only goes ahead while the held box's GetMaxCnt is
                                    // below 6; otherwise the press is ignored and the menu stays
                                    // open.
                                    if (m_tPersonItem.GetMaxCnt() < 6)
                                    {
                                        // The item moves from storage into ItemList and both boxes
                                        // are rebuilt. Focus stays on storage while this kind
                                        // still has items, otherwise it moves to the held list.
                                        m_pPerson.PersonData.ItemList.Add(m_yusouItem);
                                        m_tYusouTaidata.RemoveItem(m_yusouItem);
                                        m_yusouItem = null;
                                        SetPersonBox();
                                        SetYusoutaiBox();
                                        //預かり所アイテムがあるのであれば引き続き預かり所アイテムにフォーカスを当てる
                                        if (m_tYusouItem.GetMaxCnt() >= 0)
                                        {
                                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                            this.m_tYusouItem.IsActive = 1;
                                            this.m_tPersonItem.IsActive = 0;
                                        }
                                        //存在しない場合、所持アイテムへフォーカスを当て替える
                                        else
                                        {
                                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                                            this.m_tPersonItem.IsActive = 1;
                                            this.m_tYusouItem.IsActive = 0;
                                        }
                                        this.m_canCancel = false;
                                    }
                                    break;
                                //操作が交換の場合、所持アイテムが存在するのであれば交換先のアイテムを指定するステータスに変更
                                case "交換":
                                    // Exchange from the storage side needs at least one held item;
                                    // confirm on a held row then swaps in PERSON_KOUKAN.
                                    if (m_tPersonItem.GetMaxCnt() >= 0)
                                    {
                                        this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSON_KOUKAN;
                                        this.m_tPersonItem.IsActive = 1;
                                        this.m_tYusouItem.IsActive = 2;
                                    }
                                    break;
                            }
                            break;
                        //所持アイテムを交換から預けるアイテムへ交換するステータス
                        case E_YUSOU_STATUS.E_YUSOU_PERSON_KOUKAN:
                                // Swaps with the held row under the cursor. That item goes to
                                // storage and the held storage pick goes to ItemList; equipment
                                // falls back if the given item was equipped. Both boxes are
                                // rebuilt and focus returns to the storage list where the exchange
                                // began.
                                m_personItem = m_tPersonItem.SelectedItem;
                                m_tYusouTaidata.AddItem(m_personItem);
                                m_pPerson.PersonData.ItemList.Remove(m_personItem);
                                m_pPerson.PersonData.ItemList.Add(m_yusouItem);
                                m_tYusouTaidata.RemoveItem(m_yusouItem);
                                if (m_pPerson.PersonData.EquipItem == m_personItem) m_pPerson.EquipDefault();
                                //預かり所の変更までは行わないが、選択したアイテムを表示しなくてはならない為、本関数を再度実施
                                SetYusoutaiBox();
                                SetPersonBox();
                                m_personItem = null;
                                m_yusouItem = null;
                                m_tPersonItem.IsActive = 0;
                                m_tYusouItem.IsActive = 1;
                                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                                this.m_canCancel = false;
                                break;
                        //預かり所アイテムを交換から受け取るアイテムへ交換するステータス
                        case E_YUSOU_STATUS.E_YUSOU_YUSOU_KOUKAN:
                            // Swaps with the storage row under the cursor; an empty row is
                            // ignored. The held item goes to storage and that row's ItemOne joins
                            // ItemList, then focus returns to the held list where the exchange
                            // began.
                            if (m_tYusouItem.SelectedItem == null) break;
                            m_yusouItem = m_tYusouItem.SelectedItem.ItemOne;
                            m_tYusouTaidata.AddItem(m_personItem);
                            m_pPerson.PersonData.ItemList.Remove(m_personItem);
                            m_pPerson.PersonData.ItemList.Add(m_yusouItem);
                            m_tYusouTaidata.RemoveItem(m_yusouItem);
                            if (m_pPerson.PersonData.EquipItem == m_personItem) m_pPerson.EquipDefault();
                            //預かり所の変更までは行わないが、選択したアイテムを表示しなくてはならない為、本関数を再度実施
                            SetYusoutaiBox();
                            SetPersonBox();
                            m_personItem = null;
                            m_yusouItem = null;
                            m_tPersonItem.IsActive = 1;
                            m_tYusouItem.IsActive = 0;
                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                            this.m_canCancel = false;
                            break;
                    }
                }
                //キャンセルキー押下
                else if (InputKey.IsButton1Down)
                {
                    //それぞれ1つ前の編集ステータスの状態へ戻るようになっている。
                    switch (m_eYusouStatus)
                    {
                        // Cancel on an action menu drops the held pick and returns to the list it
                        // came from.
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEMSELECTED:
                            m_personItem = null;
                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                            isMove = true;
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEMSELECTED:
                            m_yusouItem = null;
                            this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_YUSOUITEM;
                            isMove = true;
                            break;
                    }
                }

                //選択カーソル移動、選択
                if (!isMove)
                {
                    // When nothing caused a transition this frame, input goes to the box that
                    // matches the state. Both exchange states reuse the list being chosen from.
                    switch (m_eYusouStatus)
                    {
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEM:
                        case E_YUSOU_STATUS.E_YUSOU_PERSON_KOUKAN:
                            m_tPersonItem.Move();
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_PERSONITEMSELECTED:
                            m_tPersonItemSeletecd.Move();
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_ITEMKIND:
                            // Keeping the tab index from before Move lets the storage list be
                            // rebuilt only when the tab actually changed.
                            var sel = this.m_tItemKind.GetSelectedCnt();
                            m_tItemKind.Move();
                            //預かり所変更の場合
                            if (sel != this.m_tItemKind.GetSelectedCnt())
                            {
                                SetYusoutaiBox();
                                m_tYusouItem.IsActive = 0;
                            }
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEM:
                        case E_YUSOU_STATUS.E_YUSOU_YUSOU_KOUKAN:
                            m_tYusouItem.Move();
                            break;
                        case E_YUSOU_STATUS.E_YUSOU_YUSOUITEMSELECTED:
                            m_tYusouItemSeletecd.Move();
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// 預かり所アイテムにフォーカスが当たっている場合は対応する所持アイテム位置にフォーカスを移動し
        /// ステータスを所持アイテム選択に変更
        /// </summary>
        protected void MoveFromYusouToPerson()
        {
            //所持アイテムが存在する場合
            var selcted = this.m_tPersonItem.GetSelectedCnt();
            // The held cursor is restored to its own last index, not to the storage cursor's row.
            if (m_tPersonItem.GetMaxCnt() >= 0)
            {
                m_tPersonItem.SetSelectedCnt(0, selcted);
                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_PERSONITEM;
                m_tPersonItem.IsActive = 1;
                m_tYusouItem.IsActive = 0;
            }
            //存在しない場合、預かり所選択へ遷移
            else
            {
                // With no held items, focus goes to the tabs with the tab cursor moved to the last
                // entry.
                m_tItemKind.SetSelectedCntAsLast();
                this.m_eYusouStatus = E_YUSOU_STATUS.E_YUSOU_ITEMKIND;
                m_tItemKind.IsActive = 1;
                if (m_yusouItem != null)
                    m_tYusouItem.IsActive = 2;
                else
                    m_tYusouItem.IsActive = 0;
            }
        }

        public virtual void Draw()
        {
            // While the end confirmation is open, the name strip, lists and tabs are not drawn;
            // only the Confirm is.
            if (m_eYusouStatus != E_YUSOU_STATUS.E_YUSOU_END_CONFIRM)
            {
            NGUI2D.DrawBrightFlatOutline("name_yusoutai", this.nameRect, m_pPerson.UnitColor, false, 0.8f, -5);
            NGUI2D.DrawUILabel("name_yusoutai_l", this.nameRect, m_pPerson.ShortName);

            this.m_tPersonItem.Draw();
            this.m_tItemKind.Draw();
            this.m_tYusouItem.Draw();
            m_tPersonItem.SetSkinColor(m_pPerson.UnitColor);
            }

            // Each action menu is drawn only in its own selected state.
            if (m_eYusouStatus == E_YUSOU_STATUS.E_YUSOU_PERSONITEMSELECTED)
            {
                m_tPersonItemSeletecd.Draw();
            }
            else if (m_eYusouStatus == E_YUSOU_STATUS.E_YUSOU_YUSOUITEMSELECTED)
            {
                m_tYusouItemSeletecd.Draw();
            }
            else if (m_eYusouStatus == E_YUSOU_STATUS.E_YUSOU_END_CONFIRM)
            {
                if (m_tConfirm != null) m_tConfirm.Draw();
            }

        }

        /// <summary>
        /// Reports whether the screen has finished. Each call that returns true also calls
        /// NGUI2D.UpdateDrawOff.
        /// </summary>
        public virtual bool IsEnd()
        {
            var isend = this.m_isEnd;
            if (isend)
            {
                NGUI2D.UpdateDrawOff();
            }
            return isend;
        }
    }
}
