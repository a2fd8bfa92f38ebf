/*
 * Shows sequence configuration lists as children of one root tree node, and the items of the
 * selected list in a grid where the user can add, delete, reorder, clone and edit them. The grid
 * is bound once to a BindingList over HelperDAL.ls_SequenceConfigItems, so the operations change
 * or reload that shared list through HelperDAL and then call ResetBindings so the grid reads it
 * again. Selecting a child node stores the chosen list in SelSequenceConfigList, which adding and
 * refreshing need before they act. Tree icons are switched by image index to mark the selected
 * node. The control can also host a second instance of itself in a form that is created once and
 * hidden instead of closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DuiHelpers;
using Obvalio.Component.Cls;
using Obvalio.Component.Frm;
using Obvalio.Core;
using Obvalio.Core.DataModel;

namespace Obvalio.Component.UC
{
    public partial class UC_SequenceConfig : UserControl
    {
        /// <summary>
        /// Set after the ellipse icons are added on first load; AfterSelect and SelectionChanged
        /// ignore their events while it is false, and SelSequenceConfigListItem clears it for the
        /// length of a rebind.
        /// </summary>
        bool isInited = false;
        /// <summary>
        /// Guards InitSequenceConfigControl so columns, data source and the CellFormatting handler
        /// are set up only once, however often it is called.
        /// </summary>
        bool isInitSequenceConfigDgv = false;
        private BindingList<SequenceConfigList> BindingListSequenceConfigList = null;
        /// <summary>
        /// Wraps the shared HelperDAL item list rather than holding its own items, so anything
        /// HelperDAL puts into that list shows in the grid only after ResetBindings.
        /// </summary>
        public BindingList<SequenceConfigItem> BindingListSequenceConfig = null;
        DataGridViewCellStyle CellStyle = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleCenter };
       
        public bool ShowProgress = false;
        public UC_SequenceConfig()
        {
            InitializeComponent();
            this.Load += UC_SequenceConfig_Load;
        }
        /// <summary>
        /// Order matters here: the grid is bound before the tree is filled, and Nodes[0].Expand
        /// depends on GetSequenceConfigList having just added the root node.
        /// </summary>
        private void UC_SequenceConfig_Load(object sender, EventArgs e)
        {
            if(!isInited)
            {
                // These bitmaps are appended after the images loaded from the resource stream; the
                // tree and ChangeTreeNodeImage refer to icons only by index.
                this.imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.LightGray));
                this.imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.Gray));
                this.imgLs_SequenceList.Images.Add(HelperWin.GetBitmapEllipse(Color.DarkGreen));
                isInited = true;
            }
            InitSequenceConfigControl();
            GetSequenceConfigList();
           
            this.trv_SequenceConifgList.Nodes[0].Expand();
            tolBtn_Add.Text = PubLangSer.Lang(Langs.Add);
            tolBtn_Delete.Text = PubLangSer.Lang(Langs.Del);
            tolBtn_MoveUp.Text = PubLangSer.Lang(Langs.Move);
            tolBtn_MoveDwon.Text = PubLangSer.Lang(Langs.MoveDown);
            Tree_Menu_ADD.Text = PubLangSer.Lang(Langs.Add);
            Tree_Menu_DEL.Text = PubLangSer.Lang(Langs.Del);
            // Two translated strings are joined to build each compound menu label.
            Menu_Refreah.Text = PubLangSer.Lang(Langs.Refresh) + PubLangSer.Lang(Langs.PublicData);
            Menu_Del.Text = PubLangSer.Lang(Langs.Del) + PubLangSer.Lang(Langs.Choose);
            Menu_Clone.Text = PubLangSer.Lang(Langs.CloneAndPaste);
        }
        private void InitSequenceConfigControl()
        {
            if(!isInitSequenceConfigDgv)
            {
                HelperExperSequence.CreateSequenceConfigCol(this.dgv_SequenceConfig);
                // The grid's rows follow the contents of HelperDAL.ls_SequenceConfigItems;
                // replacing that list object in HelperDAL would not reach this binding.
                this.BindingListSequenceConfig = new BindingList<SequenceConfigItem>(HelperDAL.ls_SequenceConfigItems);
                this.dgv_SequenceConfig.DataSource = this.BindingListSequenceConfig;
                this.dgv_SequenceConfig.CellFormatting += Dgv_SequenceConfig_CellFormatting;
                isInitSequenceConfigDgv = true;
            }
        }
        private void Dgv_SequenceConfig_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
           
        }
        private void Dgv_SequenceConfig_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }
      
        /// <summary>
        /// Rebuilds the whole tree on each call: the root node "ConfigList" with Tag 0, then one
        /// child per stored list with Tag holding the list Id, which AfterSelect converts back to
        /// an int.
        /// </summary>
        public void GetSequenceConfigList()
        {
            List<Obvalio.Core.DataModel.SequenceConfigList> ls_SequenceConfigList = HelperDAL.GetSequenceConfigList();
            trv_SequenceConifgList.Nodes.Clear();
            // ConfigList
            trv_SequenceConifgList.Nodes.Add("ConfigList", "ConfigList").Tag = 0;
            // The root uses icon 0 whether selected or not.
            this.trv_SequenceConifgList.Nodes[0].ImageIndex = 0;
            this.trv_SequenceConifgList.Nodes[0].SelectedImageIndex = this.trv_SequenceConifgList.Nodes[0].ImageIndex;
            foreach (Obvalio.Core.DataModel.SequenceConfigList item in ls_SequenceConfigList)
            {
                // Name is set to the list name so SelSequenceConifgListNode can find this node
                // with Nodes.Find.
                TreeNode nodeExperRecord = new TreeNode()
                {
                    Tag = item.Id,
                    Name = item.Name,
                    Text = item.Name,
                    ImageIndex = 1
                };
                this.trv_SequenceConifgList.Nodes[0].Nodes.Add(nodeExperRecord);
            }
            this.trv_SequenceConifgList.Nodes[0].Expand();
        }
   
        /// <summary>
        /// Dispatches on the clicked button's Name, not its Tag, so renaming a button breaks the
        /// switch. Whatever branch runs, ResetBindings makes the grid re-read the shared list
        /// afterwards.
        /// </summary>
        private void tolBtn_SequenceConfigOper_Click(object sender, EventArgs e)
        {
            // Mono keeps a cell's edit open across a click here and, once the list has changed,
            // commits it into the item then in that row; so the edit ends first.
            this.dgv_SequenceConfig.EndEdit();
            // The current row is read before any action runs, since add, delete and move change
            // the rows; -1 means no current row, and MoveUp and MoveDown then leave the order
            // unchanged.
            int selRow = -1;
            if (this.dgv_SequenceConfig.CurrentRow != null)
                selRow = this.dgv_SequenceConfig.CurrentRow.Index;
            ToolStripButton tolbtn = sender as ToolStripButton;
            switch (tolbtn.Name)
            {

                case "tolBtn_Add":
                    AddNewSequenceConfig();
                    break;
                case "tolBtn_Delete":
                    DelSequenceConfig();
                        break;
                case "tolBtn_MoveUp":
                    MoveUp(selRow);
                        break;
                case "tolBtn_MoveDwon":
                    MoveDown(selRow);
                        break;
                default:
                    break;
            }
            this.BindingListSequenceConfig.ResetBindings();
        }
        /// <summary>
        /// The node currently drawn as selected, kept so ChangeTreeNodeImage can give it back the
        /// plain icon when another node is chosen.
        /// </summary>
        TreeNode SelTreeNode = null;
        TreeNode CurrentExperTreeNode = null;
        /// <summary>
        /// Only child nodes act; the root has no parent and is skipped. The icon is switched before
        /// the list is loaded, and any exception is logged while the finally block always restores
        /// the cursor.
        /// </summary>
        private void trv_SequenceConfigList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (isInited)
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (e.Node.Parent != null)
                    {
                        ChangeTreeNodeImage(HelperDAL.IsStartExper,e.Node);
                        SelSequenceConfigListTreeNode(Convert.ToInt32(e.Node.Tag));
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// The list whose items are loaded; it stays null until a child node has been selected, and
        /// add, refresh and clone rely on it.
        /// </summary>
        SequenceConfigList SelSequenceConfigList = null;
        /// <summary>
        /// If no list has the given Id, nothing changes: the stored list, the grid and the icons
        /// stay as they were. Otherwise its items are loaded into the shared list, the grid is
        /// reset and the node with the list's name is marked.
        /// </summary>
        public void SelSequenceConfigListTreeNode(int SequeConfigID)
        {
            SequenceConfigList selGroup = HelperDAL.GetSequenceConfigList(SequeConfigID);
            if (selGroup != null)
            {
                SelSequenceConfigList = selGroup;
                HelperDAL.GetSequenceConfigItems(SequeConfigID);
                // The binding list is null until InitSequenceConfigControl has run on Load, so
                // this method can be called before the grid is bound.
                if (this.BindingListSequenceConfig != null)
                    this.BindingListSequenceConfig.ResetBindings();
                SelSequenceConifgListNode(selGroup.Name);
            }
        }
        public void SelSequenceConifgListNode(string nodename)
        {
            // Find searches all levels and returns an empty array when no node has that name; with
            // repeated names the first match is marked.
            TreeNode[] tnCol = this.trv_SequenceConifgList.Nodes.Find(nodename, true);
            if (tnCol != null && tnCol.Length > 0)
            {
                this.SelTreeNode = tnCol[0];
                ChangeTreeNodeImage(HelperDAL.IsStartExper,tnCol[0]);
            }
        }
        /// <summary>
        /// Called from another thread, it reposts itself to the UI thread with BeginInvoke, and it
        /// does nothing if the handle does not exist yet. On the UI thread the previously marked
        /// node goes back to icon 1 and the new node gets icon 2, or icon 3 when
        /// CurrentExperTreeNode is set, in which case that node also gets icon 1.
        /// </summary>
        public void ChangeTreeNodeImage(bool isStartExper, TreeNode node)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new System.Action(() => ChangeTreeNodeImage(isStartExper, node)));
                }
                return;
            }
            if (this.SelTreeNode != null)
            {
                this.SelTreeNode.ImageIndex = this.SelTreeNode.SelectedImageIndex = 1;
            }
            this.SelTreeNode = node;
            this.SelTreeNode.ImageIndex = this.SelTreeNode.SelectedImageIndex = 2;
            if (this.CurrentExperTreeNode != null)
            {
                this.CurrentExperTreeNode.ImageIndex = this.CurrentExperTreeNode.SelectedImageIndex = 1;
                this.SelTreeNode.ImageIndex = this.SelTreeNode.SelectedImageIndex = 3;
            }
        }
        private void dgv_ExperRecord_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Dispatches on the menu item's Tag. Add asks for a name pre-filled with today's date as
        /// eight digits, year then month then day.
        /// </summary>
        private void Tree_MenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ToolStripMenuItem TreeMenu = sender as ToolStripMenuItem;
                switch (TreeMenu.Tag.ToString())
                {
                    case "Add":
                        string newName = null;
                        if (FrmInputBox.ShowInputBox(PubLangSer.Lang(Langs.ConfigName), ref newName,DateTime.Now.ToString("yyyyMMdd")))
                        {
                            // The name goes straight into an SQL filter string, so each single
                            // quote is doubled, for example a'b becomes a''b, to keep the literal
                            // closed.
                            string sqlName = newName?.Replace("'", "''");
                            if(HelperDAL.HelperSQL.GetCount<SequenceConfigList>($" SequenceConfigName= '{sqlName}'")>0)
                            {
                                FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.RepeatName), true);
                                return;
                            }
                            SequenceConfigList newItem = new SequenceConfigList();
                            // A result of -1 is treated as 0, so the first list gets Id 1;
                            // otherwise the new Id is the maximum plus one, for example 7 gives 8.
                            int maxid = HelperDAL.MaxID<SequenceConfigList>();
                            if (maxid == -1)
                                maxid = 0;
                            newItem.Id = maxid + 1;
                            newItem.Name = newName;
                            newItem.RunMode = 0;
                            newItem.InTime = DateTime.Now;
                            HelperDAL.AddSequenceConfigList(newItem);
                            // A node is added only if no child of the root already has that name,
                            // so the tree never gets two nodes for one name from here.
                            if (this.trv_SequenceConifgList.Nodes[0].Nodes.Find(newName, false).Length == 0)
                            {
                                TreeNode expnode = this.trv_SequenceConifgList.Nodes[0].Nodes.Add(newName, newName);
                                expnode.Tag = newItem.Id;
                                expnode.ImageIndex = 2;
                                expnode.SelectedImageIndex = expnode.ImageIndex;
                            }

                            this.trv_SequenceConifgList.Nodes[0].Expand();
                        }
                        break;
                    case "Del":
                        FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.DelQuery), true);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void dgGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }
        /// <summary>
        /// Clears isInited while the grid rebinds so the selection events raised by the reset are
        /// ignored, then sets it again. An Id of zero or below skips the run state lookup but still
        /// refreshes the grid.
        /// </summary>
        public void SelSequenceConfigListItem(int ConfigID)
        {
            isInited = false;
            if (ConfigID > 0)
            {
                HelperDAL.GetOrCreateSequenceConfigRunState(ConfigID);
            }
            this.BindingListSequenceConfig.ResetBindings();
            this.dgv_SequenceConfig.Refresh();
            isInited = true;
        }
        private void Menu_ConfigRefreah_Click(object sender, EventArgs e)
        {
            SelSequenceConfigListItem(HelperDAL.SelExperSet.sequenceList.SequenceConfigListID);
        }
        private void Menu_ConfigEdit_Click(object sender, EventArgs e)
        {
            OpenSequenceConfigFrm(HelperDAL.SelExperSet.sequenceConfigList.Id);
        }
        /// <summary>
        /// The hosted instance and its form are created lazily on the first OpenSequenceConfigFrm
        /// call and reused after that.
        /// </summary>
        UC_SequenceConfig uC_SequenceConfig = null;
        Form form = null;
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmInputBox));
        /// <summary>
        /// The form is built only once; because closing is cancelled and turned into Hide, later
        /// calls show the same form and nested control again. The list to show is selected in the
        /// nested instance after Show.
        /// </summary>
        public void OpenSequenceConfigFrm(int ConfigId)
        {
            if(this.form==null)
            {
                this.form = new FrmBase();
                this.form.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                uC_SequenceConfig = new UC_SequenceConfig();
                uC_SequenceConfig.Dock = DockStyle.Fill;
                this.form.Controls.Add(uC_SequenceConfig);
                this.form.Text = "序列配置";
                this.form.Size = new System.Drawing.Size(800, 500);
                this.form.WindowState = FormWindowState.Normal;
                this.form.StartPosition = FormStartPosition.CenterScreen;
                form.FormClosing += Form_FormClosing;
            }
            form.Show();
            this.uC_SequenceConfig.SelSequenceConfigListTreeNode(ConfigId);
        }

        private void tolBtn_SequenceConfig_Click(object sender, EventArgs e)
        {
            OpenSequenceConfigFrm(HelperDAL.SelExperSet.sequenceConfigList.Id);
        }
        /// <summary>
        /// Cancelling the close keeps the form and its control alive for the next
        /// OpenSequenceConfigFrm call.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.form.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// Does nothing until a list is selected. Adding is refused once the item count reaches
        /// SystemSetting.Default.MaxSampleCout: with a limit of 96 and 96 items a message is shown.
        /// Whatever the dialog returns, the items are reloaded from HelperDAL and the grid is
        /// reset.
        /// </summary>
        public void AddNewSequenceConfig()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (this.SelSequenceConfigList == null)
                {
                    return;
                }
                if (HelperDAL.ls_SequenceConfigItems.Count >= SystemSetting.Default.MaxSampleCout)
                {
                    FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.MaxSampleCout), true);
                    return;
                }
                FrmNewSequenceConfig frm = new FrmNewSequenceConfig(SelSequenceConfigList.Id, SelSequenceConfigList.Name);
                if (frm.ShowDialog() == DialogResult.OK)
                {

                }
                HelperDAL.GetSequenceConfigItems(SelSequenceConfigList.Id);
                this.BindingListSequenceConfig.ResetBindings();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Several selected cells can belong to one row, so the bound items are first collected
        /// without duplicates. Each item is confirmed and deleted on its own; a row with no bound
        /// item shows a message. With no cells selected nothing happens.
        /// </summary>
        public void DelSequenceConfig()
        {
            DataGridViewSelectedCellCollection selCell = this.dgv_SequenceConfig.SelectedCells;
            List<SequenceConfigItem> ls_SelSequenceConfigItems = new List<SequenceConfigItem>();
            if (selCell != null && selCell.Count > 0)
            {
                for (int i = 0; i < selCell.Count; i++)
                {
                    if (!ls_SelSequenceConfigItems.Contains(selCell[i].OwningRow.DataBoundItem as SequenceConfigItem))
                    {
                        ls_SelSequenceConfigItems.Add(selCell[i].OwningRow.DataBoundItem as SequenceConfigItem);
                    }
                }
                for (int i = 0; i < ls_SelSequenceConfigItems.Count; i++)
                {
                    SequenceConfigItem sel_SequenceConfig = ls_SelSequenceConfigItems[i];
                    if (sel_SequenceConfig == null)
                    {
                        HelperWin.ShowMessage(PubLangSer.Lang(Langs.NotSelExperRecord));
                    }
                    else if (FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.DelQuery) + " '" + sel_SequenceConfig.Name + "' ?", true))
                        HelperDAL.DelSequenceConfig(sel_SequenceConfig);
                }
                // The grid is refreshed with the list Id from HelperDAL.SelExperSet, not from
                // SelSequenceConfigList.
                SelSequenceConfigListItem(HelperDAL.SelExperSet.sequenceList.SequenceConfigListID);
            }

        }
        /// <summary>
        /// When HelperDAL reports that the move happened, the currency manager's position goes to
        /// the row above so the selection follows the item, for example from row 3 to row 2. The
        /// shared list is then sorted by No in every case, so the caller's ResetBindings shows it
        /// in No order.
        /// </summary>
        public void MoveUp(int rowindex)
        {
            if (rowindex != -1&&HelperDAL.UpSequenceConfig(rowindex))
            {
                this.dgv_SequenceConfig.BindingContext[this.dgv_SequenceConfig.DataSource].Position = rowindex - 1;
            }
            //重新排序集合
            HelperDAL.ls_SequenceConfigItems.Sort(CompareNo);
         
        }
        /// <summary>
        /// Mirrors MoveUp: after a move reported by HelperDAL the position goes one row down, for
        /// example from 2 to 3, and the list is sorted by No in every case.
        /// </summary>
        public  void MoveDown(int rowindex)
        {
            if (rowindex != -1 && HelperDAL.DownSequenceConfig(rowindex))
            {
                this.dgv_SequenceConfig.BindingContext[this.dgv_SequenceConfig.DataSource].Position = rowindex + 1;
            }
            HelperDAL.ls_SequenceConfigItems.Sort(CompareNo);

        }
        /// <summary>
        /// Sorts in ascending order of No.
        /// </summary>
        private int CompareNo(SequenceConfigItem x, SequenceConfigItem y)
        {
            return x.No.CompareTo(y.No);
        }
        /// <summary>
        /// The column's DataPropertyName names the field to update, and the item is taken from the
        /// shared list by row index, which works because the grid rows are that list in the same
        /// order.
        /// </summary>
        private void dgv_SequenceConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string fieldname = this.dgv_SequenceConfig.Columns[e.ColumnIndex].DataPropertyName;
                SequenceConfigItem sci = HelperDAL.ls_SequenceConfigItems[e.RowIndex];
                if (sci != null)
                {
                    object newvalue = this.dgv_SequenceConfig.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    if (fieldname == "Name")
                    {
                        // A null cell value throws here; the exception ends in the catch block and
                        // is logged. Names with forbidden characters, or already used in the same
                        // configuration, are rejected: the items are reloaded from HelperDAL to
                        // discard the edit and the grid is reset after the event.
                        string s_newvalue = newvalue.ToString();
                        if (DuiHelperCheck.CheckFileName(s_newvalue))
                        {
                            FrmMesssageBox.ShowMsgBox($"{PubLangSer.Lang(Langs.IllegalName)} {DuiHelperCheck.FileNameSpecial}", true);
                            HelperDAL.GetSequenceConfigItems(sci.SequeConfigID);
                            this.BeginInvoke(new Action(this.BindingListSequenceConfig.ResetBindings));
                            return;
                        }
                        if (HelperDAL.CheckSequenceConfigNameRepeat(sci.SequeConfigID, s_newvalue))
                        {
                            FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.RepeatColumnName), true);
                            HelperDAL.GetSequenceConfigItems(sci.SequeConfigID);
                            this.BeginInvoke(new Action(this.BindingListSequenceConfig.ResetBindings));
                            return;
                        }
                    }
                    // Both the value and the Id are passed to HelperDAL as strings, whatever the
                    // column's type.
                    HelperDAL.UpdateSequenceConfigItem(fieldname, $"{newvalue}", $"{sci.Id}");
                    // Reset once the grid has ended its edit: Mono ends it again on a reset here,
                    // which raises this event anew, without end.
                    this.BeginInvoke(new Action(this.BindingListSequenceConfig.ResetBindings));
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        //选择行变换
        SequenceConfigItem SelSequenceConfigItem = null;
        /// <summary>
        /// Remembers the item of the current row for cloning; changes raised while isInited is
        /// false, as during SelSequenceConfigListItem, are not recorded.
        /// </summary>
        private void dgv_SequenceConfig_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.isInited && this.dgv_SequenceConfig.CurrentRow != null)
                {
                    this.SelSequenceConfigItem = this.dgv_SequenceConfig.CurrentRow.DataBoundItem as SequenceConfigItem;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Dispatches on the menu item's Name after ending any open cell edit, as the toolbar
        /// handler does.
        /// </summary>
        private void Menu_Oper_Click(object sender, EventArgs e)
        {
            this.dgv_SequenceConfig.EndEdit();
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            switch (menu.Name)
            {
                case "Menu_Refreah":
                    if (this.SelSequenceConfigList != null)
                    {
                        HelperDAL.GetSequenceConfigItems(SelSequenceConfigList.Id);
                        if (this.BindingListSequenceConfig != null)
                            this.BindingListSequenceConfig.ResetBindings();
                    }
                    break;
                case "Menu_Del":
                    DelSequenceConfig();
                    break;
                case "Menu_Clone":
                    // Clone needs a row chosen through SelectionChanged and is refused once the
                    // item limit is reached, as when adding.
                    if (this.SelSequenceConfigItem != null)
                    {
                        if (HelperDAL.ls_SequenceConfigItems.Count >= SystemSetting.Default.MaxSampleCout)
                        {
                            FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.MaxSampleCout), true);
                            return;
                        }
                        // The copy is made by reflection, then given a new name, the current time
                        // and empty remarks; the grid is reset only if HelperDAL accepts it.
                        SequenceConfigItem clone = DuiHelperConvert.TransReflection<SequenceConfigItem>(this.SelSequenceConfigItem);
                        // The name is the list name followed by the item count plus one, so a list
                        // named A with 4 items gives A5.
                        clone.Name = $"{SelSequenceConfigList.Name}{HelperDAL.ls_SequenceConfigItems.Count + 1}";
                        clone.InTime =   DateTime.Now;
                        clone.Remarks = null;
                        if (HelperDAL.AddSequenceConfig(clone))
                        {
                            if (this.BindingListSequenceConfig != null)
                                this.BindingListSequenceConfig.ResetBindings();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Draws a 1-based row number centred in each row's header, so row index 0 shows 1. Any
        /// drawing error is logged and the cursor is reset in finally.
        /// </summary>
        private void dgv_SequenceConfig_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                DataGridView dgv = sender as DataGridView;
                string rowIdx = (e.RowIndex + 1).ToString();
                StringFormat centerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
                e.Graphics.DrawString(rowIdx, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
    }
}
