/*
 * Localises a Windows Forms form at load time from an XML map, and can also read a form's current
 * texts back into key/value dictionaries. On load, the map for the form's Name becomes one
 * dictionary per control type. Each key names a control, which is looked up among the form's
 * ITranslatable descendants; the value then replaces its text, a grid column header, a combo item
 * or a menu item text. GetComponentParameterized builds dictionaries with the same key shapes
 * ("name", "name.ModeIndex.n", "menu.item") from live controls, and the loader splits these apart
 * again. Errors on single controls are swallowed, so one bad entry does not stop the rest.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;

namespace RenraRix.Multilang
{
    public partial class BaseForm : System.Windows.Forms.Form
    {
        #region WindowsFormDesigner

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the designer container; the base call runs in both
            // cases so the form's own resources are freed.
            if (disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "BaseForm";
        }
        #endregion

        #endregion
        #region 成员变量定义

        /// <summary>
        /// These named controls and wizard state are internal so other classes in the assembly can
        /// reach them; this file only declares them and reads none of them.
        /// </summary>
        internal Multilang.ButtonsManager buttonsMgr;
        internal Microsoft.VisualBasic.PowerPacks.LineShape lineShape1;
        internal Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer3;
        internal Microsoft.VisualBasic.PowerPacks.LineShape lineShape3;
        internal Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer5;
        internal Microsoft.VisualBasic.PowerPacks.LineShape lineShape5;
        internal Microsoft.VisualBasic.PowerPacks.LineShape lineShape6;

        internal BaseButton button_next;
        internal BaseButton button_back;
        internal BaseButton button_cancel;

        internal BaseTabControl tabControl_main;
        internal BaseTextBox textBox_end_2;
        internal BaseTextBox textBox_end_1;
        internal BaseTextBox textBox_welcome_1;
        internal BaseTextBox textBox_welcome_2;
        internal BaseTextBox textBox_welcome_3;
        internal BaseComboBox comboBox_psel_Printers;
        internal BaseTextBox textBox_psel_Title;
        internal BaseTextBox textBox_pinfo_Title;
        internal BaseTextBox textBox_dinfo_Title;
        internal BaseGroupBox groupBoxDriverP;
        internal BaseButton button_printerproperties;
        internal BaseGroupBox groupBox4;
        internal BaseButton button_notchchar;
        internal BaseCheckBox checkBox_notchenable;
        internal BaseGroupBox groupBox1;
        internal System.Windows.Forms.PictureBox pictureBox1;
        internal System.Windows.Forms.PictureBox pictureBox5;
        internal Communication communication;
        internal TabPagesList tabPagesList;
        /// <summary>
        /// iCurrentTabID and iCurrentThreshold start at zero, and tabCurrent, strDriverName and
        /// strPort start at null, until other code sets them.
        /// </summary>
        internal int iCurrentTabID = 0;
        internal TabPageWindow tabCurrent = null;
        internal MainForm thisForm;
        internal string strDriverName = null;
        internal string strPort = null;
        internal int iCurrentThreshold = 0;
        internal System.Windows.Forms.PictureBox pictureBox_notchthset;
        internal BaseTextBox textBox_notchthset_1;
        internal BaseTextBox textBox_notchthset_2;
        internal BaseTextBox textBox_notchthset_5;
        internal BaseButton baseButton_notchthset_p;
        #endregion 成员变量定义

        #region 构造函数

        public BaseForm()
        {
            InitializeComponent();

            // The designer setup has already run, so Controls is populated before runAllCall gets
            // it; when DesignMode is true that call is skipped.
            if (this.DesignMode) return;
            runAllCall(this.Controls);
        }
        #endregion 构造函数

        #region 方法实现

        #region 与本地化相关的方法

        /// <summary>
        /// Collects into list every descendant of ctrl whose Name matches findStr and that
        /// implements ITranslatable. It then repeats the search inside each direct child that is
        /// ITranslatable with Translatable set, recursing level by level. Controls that do not
        /// implement ITranslatable are never returned, so plain controls such as the PictureBox
        /// fields are never translated.
        /// </summary>
        private void FindControls(Control ctrl, ref List<Control> list, string findStr)
        {
            // Find with true searches the whole subtree under ctrl, not only its direct children.
            Control[] controlg = ctrl.Controls.Find(findStr, true);

            if (controlg != null)
            {
                foreach (Control control in controlg)
                {
                    if (control is ITranslatable)
                        list.Add(control);
                }
            }

            foreach (Control child in ctrl.Controls)
            {
                if (child is ITranslatable)
                    if ((child as ITranslatable).Translatable)
                        FindControls(child, ref list, findStr);
            }
        }

        /// <summary>
        /// The search starts at the form itself; the result is an empty array when nothing matched.
        /// </summary>
        private Control[] SearchForControls(string findStr)
        {
            List<Control> controlList = new List<Control>();
            FindControls(this, ref controlList, findStr);
            return controlList.ToArray();
        }

        /// <summary>
        /// base.OnLoad raises the Load event first, so Load handlers still see the designer texts;
        /// the map is applied afterwards.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // When the configuration for this form name is not an XmlNode (null included), the
            // form keeps its designer texts and title.
            IXPathNavigable tmp = Re6Cache.Current.GetMapConfiguration(this.Name);

            if (tmp is XmlNode)
            {
                Dictionary<string, string> list1 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "Label", this.Name);
                Dictionary<string, string> list2 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "TextBox", this.Name);
                Dictionary<string, string> list6 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "MaskedBox", this.Name);
                Dictionary<string, string> list13 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "DataGridView", this.Name);
                Dictionary<string, string> list4 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "RadioButton", this.Name);
                Dictionary<string, string> list10 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "Button", this.Name);
                Dictionary<string, string> list11 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "GroupBox", this.Name);
                Dictionary<string, string> list12 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "CheckBox", this.Name);
                Dictionary<string, string> list3 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "MenuStrip", this.Name);
                Dictionary<string, string> list5 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "ComboBox", this.Name);
                Dictionary<string, string> list7 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "TabPage", this.Name);
                Dictionary<string, string> list8 = Re6Cache.Current.CreateTypeDictionary
                                            ((XmlNode)tmp, "TabControl", this.Name);

                // Each dictionary is applied only to controls of its own type, so a key listed
                // under "Label" cannot change a Button even when the names match.
                this.InitializeComponentParameterized(list1, "Label");
                this.InitializeComponentParameterized(list2, "TextBox");
                this.InitializeComponentParameterized(list6, "MaskedBox");
                this.InitializeComponentParameterized(list13, "DataGridView");
                this.InitializeComponentParameterized(list4, "RadioButton");
                this.InitializeComponentParameterized(list10, "Button");
                this.InitializeComponentParameterized(list11, "GroupBox");
                this.InitializeComponentParameterized(list12, "CheckBox");
                this.InitializeComponentParameterized(list3, "MenuStrip");
                this.InitializeComponentParameterized(list5, "ComboBox");
                this.InitializeComponentParameterized(list7, "TabPage");
                this.InitializeComponentParameterized(list8, "TabControl");

                // The title comes from the same node; a null or empty result leaves Text as the
                // designer set it ("BaseForm" unless changed).
                InitializeTitle(Re6Cache.Current.GetTitleElement((XmlNode)tmp));
            }
        }

        /// <summary>
        /// Initializes the title of the form.
        /// </summary>
        /// <param name="title">The new title.</param>
        protected void InitializeTitle(string title)
        {
            if (!string.IsNullOrEmpty(title))
                this.Text = title;
        }

        /// <summary>
        /// Applies one type's dictionary. Each key is mapped to a control name plus an optional
        /// suffix, every ITranslatable control with that name is found, and the value is written to
        /// the property that fits controlType. A null or empty dictionary does nothing, and a
        /// controlType outside the twelve cases leaves all controls unchanged.
        /// </summary>
        protected void InitializeComponentParameterized(Dictionary<string, string> list, string controlType)
        {
            if (list != null && list.Count > 0)
            {
                foreach (string control in list.Keys)
                {
                    string value = control;
                    string valueExtra = null;

                    // A key holding ".ModeIndex." is split at the marker, and a menu key
                    // ("root.item", as ListSubMenu writes it) at its first dot. The first part is
                    // the control name to search for, and valueExtra takes the rest. Any other key
                    // is searched as a whole name and leaves valueExtra null. That skips the
                    // DataGridView, MenuStrip and ComboBox cases below.
                    if (value.Contains("."))
                    {
                        // For example, "grid1.ModeIndex.colA" gives "grid1" and "colA", and
                        // "menuStrip1.file.open" gives "menuStrip1" and "file.open", since both
                        // splits stop after two parts.
                        string[] valueTmp = value.Contains(".ModeIndex.") ? value.Split(new string[] { ".ModeIndex." }, 2, StringSplitOptions.None) : value.Split(new char[] { '.' }, 2);
                        value = valueTmp[0];
                        valueExtra = valueTmp[1];
                    }

                    // Every match is handled inside its own try, so an exception on one control
                    // skips only that control.
                    Control[] foundControls = this.SearchForControls(value);
                    if (foundControls != null && foundControls.Length > 0)
                        foreach (Control foundControl in foundControls)
                            try
                            {
                                //templateName中使用大小写敏感的type名称。
                                switch (controlType)
                                {
                                    // For Label, TextBox, MaskedBox, RadioButton, Button, TabPage,
                                    // TabControl, GroupBox and CheckBox, Text is replaced when the
                                    // found control is of that type or a subclass of it; any
                                    // suffix in the key is ignored.
                                    case "Label":
                                        if (foundControl is System.Windows.Forms.Label)
                                            (foundControl as System.Windows.Forms.Label).Text = list[control];
                                        break;
                                    case "TextBox":
                                        if (foundControl is System.Windows.Forms.TextBox)
                                            (foundControl as System.Windows.Forms.TextBox).Text = list[control];
                                        break;
                                    case "MaskedBox":
                                        if (foundControl is System.Windows.Forms.MaskedTextBox)
                                            (foundControl as System.Windows.Forms.MaskedTextBox).Text = list[control];
                                        break;
                                    case "DataGridView":
                                        // The column is looked up by name, so the key's suffix
                                        // must be a column Name, not its header text or position.
                                        if (foundControl is System.Windows.Forms.DataGridView && !string.IsNullOrEmpty(valueExtra))
                                            (foundControl as System.Windows.Forms.DataGridView).Columns[valueExtra].HeaderText = list[control];
                                        break;
                                    case "RadioButton":
                                        if (foundControl is System.Windows.Forms.RadioButton)
                                            (foundControl as System.Windows.Forms.RadioButton).Text = list[control];
                                        break;
                                    case "Button":
                                        if (foundControl is System.Windows.Forms.Button)
                                            (foundControl as System.Windows.Forms.Button).Text = list[control];
                                        break;
                                    case "TabPage":
                                        if (foundControl is System.Windows.Forms.TabPage)
                                            (foundControl as System.Windows.Forms.TabPage).Text = list[control];
                                        break;
                                    case "TabControl":
                                        if (foundControl is System.Windows.Forms.TabControl)
                                            (foundControl as System.Windows.Forms.TabControl).Text = list[control];
                                        break;
                                    case "GroupBox":
                                        if (foundControl is System.Windows.Forms.GroupBox)
                                            (foundControl as System.Windows.Forms.GroupBox).Text = list[control];
                                        break;
                                    case "CheckBox":
                                        if (foundControl is System.Windows.Forms.CheckBox)
                                            (foundControl as System.Windows.Forms.CheckBox).Text = list[control];
                                        break;
                                    case "MenuStrip":
                                        // The type comparison is exact: only BaseMenuStrip itself
                                        // is handled, not other MenuStrip subclasses, and only for
                                        // keys that carried a dot.
                                        if (foundControl.GetType() == typeof(BaseMenuStrip) && !string.IsNullOrEmpty(valueExtra))
                                        {
                                            System.Windows.Forms.MenuStrip rootMenu = (System.Windows.Forms.MenuStrip)foundControl;

                                            // The whole dictionary, not just this key, is then
                                            // passed down, so every menu key in it is tried
                                            // against this strip's items.
                                            rootMenu.Text = list[control];
                                            if (rootMenu.Items.Count > 0)
                                                TraslateSubMenu(rootMenu.Items, list);
                                        }
                                        break;
                                    case "ComboBox":
                                        if (foundControl.GetType() == typeof(BaseComboBox) && !string.IsNullOrEmpty(valueExtra))
                                        {
                                            // Only an exact BaseComboBox is handled. The suffix
                                            // must parse as a non-negative integer below the item
                                            // count: for "combo1.ModeIndex.2" on a combo with
                                            // three items, item 2 is replaced, while a suffix of
                                            // "x" or "5" leaves the items as they were.
                                            int modeIndex = -1;

                                            try
                                            {
                                                modeIndex = int.Parse(valueExtra);
                                            }
                                            catch { }
                                            if (modeIndex >= 0)
                                                if (modeIndex < (foundControl as System.Windows.Forms.ComboBox).Items.Count)
                                                    (foundControl as System.Windows.Forms.ComboBox).Items[modeIndex] = list[control];
                                        }
                                        break;
                                }
                            }
                            catch (System.Exception) { } //Ignore all errors
                }
            }
        }

        /// <summary>
        /// Walks the menu tree. For every key, the second dot-separated part is searched among
        /// toolMenus and all their sub-items, and each hit gets the key's text. Any hit with
        /// drop-down items is searched again with the full dictionary. A key with no dot has no
        /// second part and throws, and that exception reaches the caller's catch.
        /// </summary>
        private void TraslateSubMenu(ToolStripItemCollection toolMenus, Dictionary<string, string> list)
        {
            foreach (string item in list.Keys)
            {
                // Only the second segment is used: "menuStrip1.fileItem" searches for "fileItem",
                // and "menuStrip1.file.open" searches for "file".
                ToolStripItem[] menuItems = toolMenus.Find(item.Split('.')[1], true);
                if (menuItems != null && menuItems.Length > 0)
                    foreach (ToolStripItem menuItem in menuItems)
                    {
                        menuItem.Text = list[item];
                        if (((ToolStripMenuItem)menuItem).DropDownItems.Count > 0)
                            this.TraslateSubMenu(((ToolStripMenuItem)menuItem).DropDownItems, list);
                    }
            }
        }

        /// <summary>
        /// Does the reverse of loading: builds a dictionary of controlType's texts from
        /// controlArray. Keys are the control Name, or the Name plus a suffix for grid columns,
        /// combo items and menu items. Controls of other types add nothing, and the result is an
        /// empty dictionary, never null, when nothing matched.
        /// </summary>
        protected Dictionary<string, string> GetComponentParameterized(string controlType, Control[] controlArray)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();

            // Dictionary.Add throws on a repeated key; the catch then drops the rest of that
            // control's entries, and the loop goes on with the next control.
            foreach (Control control in controlArray)
            {
                string item = control.Name;
                try
                {
                    switch (controlType)
                    {
                        case "Label":
                            if (control is System.Windows.Forms.Label)
                                list.Add(item, (control as System.Windows.Forms.Label).Text);
                            break;
                        case "TextBox":
                            if (control is System.Windows.Forms.TextBox)
                                list.Add(item, (control as System.Windows.Forms.TextBox).Text);
                            break;
                        case "MaskedBox":
                            if (control is System.Windows.Forms.MaskedTextBox)
                                list.Add(item, (control as System.Windows.Forms.MaskedTextBox).Text);
                            break;
                        case "DataGridView":
                            if (control is System.Windows.Forms.DataGridView)
                            {
                                System.Windows.Forms.DataGridView grid = (System.Windows.Forms.DataGridView)control;

                                // The suffix is the column name, by which loading finds the
                                // column again; the value is its header text.
                                for (int columnIndex = 0; columnIndex < grid.Columns.Count; columnIndex++)
                                    list.Add(
                                        item + ".ModeIndex." + grid.Columns[columnIndex].Name,
                                        grid.Columns[columnIndex].HeaderText
                                        );
                            }
                            break;
                        case "RadioButton":
                            if (control is System.Windows.Forms.RadioButton)
                                list.Add(item, (control as System.Windows.Forms.RadioButton).Text);
                            break;
                        case "TabPage":
                            if (control is System.Windows.Forms.TabPage)
                                list.Add(item, (control as System.Windows.Forms.TabPage).Text);
                            break;
                        case "TabControl":
                            if (control is System.Windows.Forms.TabControl)
                                list.Add(item, (control as System.Windows.Forms.TabControl).Text);
                            break;
                        case "Button":
                            if (control is System.Windows.Forms.Button)
                                list.Add(item, (control as System.Windows.Forms.Button).Text);
                            break;
                        case "GroupBox":
                            if (control is System.Windows.Forms.GroupBox)
                                list.Add(item, (control as System.Windows.Forms.GroupBox).Text);
                            break;
                        case "CheckBox":
                            if (control is System.Windows.Forms.CheckBox)
                                list.Add(item, (control as System.Windows.Forms.CheckBox).Text);
                            break;
                        case "MenuStrip":
                            // Only an exact BaseMenuStrip is read, and the strip's own Text gets
                            // no entry; its items are listed under the strip's Name.
                            if (control.GetType() == typeof(BaseMenuStrip))
                            {
                                System.Windows.Forms.MenuStrip rootMenu = (System.Windows.Forms.MenuStrip)control;

                                if (rootMenu.Items.Count > 0)
                                    this.ListSubMenu(rootMenu.Name, rootMenu.Items, ref list);
                            }
                            break;
                        case "ComboBox":
                            // Unlike loading, any ComboBox qualifies here. Each item becomes
                            // "name.ModeIndex.i": a combo "c1" holding "A" and "B" adds
                            // "c1.ModeIndex.0" = "A" and "c1.ModeIndex.1" = "B".
                            if (control is System.Windows.Forms.ComboBox)
                            {
                                for (int i = 0; i < (control as System.Windows.Forms.ComboBox).Items.Count; i++)
                                {
                                    string value = item + ".ModeIndex." + i.ToString();

                                    list.Add(value, (control as System.Windows.Forms.ComboBox).Items[i].ToString());
                                }
                            }
                            break;
                    }
                }
                catch (Exception) { } //Ignore all errors
            }

            return list;
        }


        /// <summary>
        /// Adds one entry per ToolStripMenuItem in toolMenus and in all their drop-downs, keyed as
        /// baseName, a dot and the item's name. Other item kinds, such as separators, are skipped
        /// along with anything beneath them. Every level keeps the strip's name as baseName, so
        /// keys stay two-part.
        /// </summary>
        private void ListSubMenu(string baseName, ToolStripItemCollection toolMenus, ref Dictionary<string, string> list)
        {
            foreach (ToolStripItem toolMenu in toolMenus)
            {
                // Keeps the text after the first dot of the item's name, or the whole name when it
                // has none, because IndexOf gives -1 and Substring then starts at 0: "a.open"
                // gives "open", and "fileItem" stays "fileItem".
                string myType = toolMenu.Name.Substring(toolMenu.Name.IndexOf(".") + 1);

                if (toolMenu is System.Windows.Forms.ToolStripMenuItem)
                {
                    list.Add(baseName + "." + myType, toolMenu.Text);
                    if (((System.Windows.Forms.ToolStripMenuItem)toolMenu).DropDownItems.Count > 0)
                        this.ListSubMenu(baseName, ((System.Windows.Forms.ToolStripMenuItem)toolMenu).DropDownItems, ref list);
                }
            }
        }
        #endregion 与本地化相关的方法

        #endregion 方法实现
    }
}
