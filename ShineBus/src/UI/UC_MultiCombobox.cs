/*
 * Wraps a multi-select checkbox combo with Clear and Select All buttons, and keeps each item's
 * checked state in two places: the ComboboxValue of the bound objects and the DicCheck map keyed
 * by ComboboxIndex. CreatItem fills the backing list, and Load binds a BindingList over that same
 * list and subscribes to checkbox changes and to CommonHelper.OnchangeMultipleDeviceId. Every
 * later change edits the shared list and then calls ResetBindings so the combo redraws. Checkbox
 * events are ignored until Load has finished binding.
 */
using Obvalio.Component.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_MultiCombobox : UserControl
    {
        public UC_MultiCombobox()
        {
            InitializeComponent();
            // Binding and event wiring wait for Load, so a host can call CreatItem first and have
            // its items bound then.
            Load += UC_MultiCombobox_Load;
        }
        /// <summary>
        /// Invoked with true each time a checkbox with non-empty text changes after Load.
        /// </summary>
        public Action<bool> OnActionClear;
        void UC_MultiCombobox_Load(object sender, EventArgs e)
        {
            cmb_ProjectCMDItems.CheckBoxCheckedChanged += MultiComboBox1_CheckBoxCheckedChanged;
            // Whichever of Load or CreatItem runs first creates the BindingList, and both wrap
            // Commboboxitemlst, so later Clear and Add calls on the list show through it.
            if (Commboboxitem == null)
                Commboboxitem = new BindingList<CommboboxObject>(Commboboxitemlst);

            cmb_ProjectCMDItems.DataSource = Commboboxitem;
            cmb_ProjectCMDItems.DisplayMember = "ComboboxName";
            cmb_ProjectCMDItems.ValueMember = "ComboboxValue";
            Model.CommonHelper.OnchangeMultipleDeviceId += OnchangeMultipleDeviceId;
            // Set last so that checkbox events raised while DataSource and the members are
            // assigned are skipped by the handler.
            isInited = true;
        }

        /// <summary>
        /// Leaves obj as the only checked item: for obj = 2, every item is cleared, then the item
        /// with ComboboxIndex 2 is checked and its text is shown. If no index matches, all items
        /// end unchecked. DicCheck entries are only updated, never added here.
        /// </summary>
        private void OnchangeMultipleDeviceId(int obj)
        {
            for( int i=0;i< Commboboxitemlst.Count;i++)
            {
                Commboboxitemlst[i].ComboboxValue = false;
                if (DicCheck.ContainsKey(Commboboxitemlst[i].ComboboxIndex))
                    DicCheck[Commboboxitemlst[i].ComboboxIndex] = false;
            }

            var comboboxobject = (Commboboxitemlst).Find(o => o.ComboboxIndex == obj);
            if(comboboxobject != null )
            {
                comboboxobject.ComboboxValue = true;
                if (DicCheck.ContainsKey(comboboxobject.ComboboxIndex))
                    DicCheck[comboboxobject.ComboboxIndex] = true;
                    cmb_ProjectCMDItems.Text = comboboxobject.ComboboxName;
            }

            Commboboxitem.ResetBindings();
        }
        public class CommboboxObject
        {
            public string ComboboxName { get; set; }
            public bool ComboboxValue { get; set; }
            public int ComboboxIndex { get; set; }
        }
        private BindingList<CommboboxObject> Commboboxitem = null;
        List<CommboboxObject> Commboboxitemlst = new List<CommboboxObject>();
        bool isInited = false;
        /// <summary>
        /// Keys are positions in the list given to CreatItem, not positions in the combo; an entry
        /// is added the first time its item changes or either button is pressed.
        /// </summary>
        public Dictionary<int, bool> DicCheck = new Dictionary<int, bool>();

        /// <summary>
        /// Copies the bound object's current ComboboxValue into DicCheck, matching the object by
        /// its display text, so with duplicate names the first match wins.
        /// </summary>
        private void MultiComboBox1_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if(isInited)
            {
                CheckBoxComboBoxItem item = (CheckBoxComboBoxItem)sender;
                if (item.Text != "")
                {
                    if (OnActionClear != null)
                        OnActionClear(true);

                    string strtext = item.Text;

                    if (cmb_ProjectCMDItems.Items.Count > 0)
                    {
                        var commboboxobject = Commboboxitemlst.Find(o => o.ComboboxName == strtext);
                        var index = Commboboxitemlst.Find(o => o.ComboboxName == strtext).ComboboxIndex;

                        var key = index;
                        var value = commboboxobject.ComboboxValue;

                        if (!DicCheck.ContainsKey(key))
                            DicCheck.Add(key, value);
                        else
                            DicCheck[key] = commboboxobject.ComboboxValue;
                    }
                }
            }
        }

        /// <summary>
        /// Clear and Select All share this handler, and the button Name picks the value; any other
        /// sender gives false.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            bool flg = false;
            Button btn = sender as Button;
            if (btn.Name == "btnClear")
            {
                flg = false;
            }
            else if (btn.Name == "btn_SelectAll")
            {
                flg = true;
            }

            // Every item gets a DicCheck entry here, so after either button the map covers the
            // whole list.
            for (int i = 0; i < Commboboxitemlst.Count; i++)
            {
                var item = Commboboxitemlst[i];
                item.ComboboxValue = flg;

                if (!DicCheck.ContainsKey(item.ComboboxIndex))
                    DicCheck.Add(item.ComboboxIndex, flg);
                else
                    DicCheck[item.ComboboxIndex] = flg;
            }

            Commboboxitem.ResetBindings();
        }

        /// <summary>
        /// Rebuilds the items in place; ComboboxIndex keeps each string's position in itemStr, so
        /// an entry equal to "主界面" is dropped without shifting the others.
        /// </summary>
        public void CreatItem(List<string> itemStr)
        {
            if (Commboboxitem == null)
                Commboboxitem = new BindingList<CommboboxObject>(Commboboxitemlst);

            Commboboxitemlst.Clear();
            for (int i = 0; i < itemStr.Count; i++)
            {
                int index = i;
                if (itemStr[i] == "主界面" )
                    continue;
                bool flg = false;

                // Position 1 starts checked, e.g. for ["主界面","A","B"], A has index 1 and is
                // checked and B has index 2.
                if(index == 1)
                    flg = true;

                Commboboxitemlst.Add(new CommboboxObject { ComboboxName = itemStr[i], ComboboxValue = flg, ComboboxIndex = index });
            }

            // Adds key 1 as checked only when it is absent; an existing value for key 1 is kept.
            if (itemStr.Count > 0 && !DicCheck.ContainsKey(1))
                DicCheck.Add(1, true);

            Commboboxitem.ResetBindings();
        }
    }
}
