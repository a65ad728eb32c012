/*
 * A dialog that edits a test's TestInfo, building one label and one editor row per entry of Fields
 * through reflection. Enum members get a drop-down list and all other members a text box.
 * SetTestData must be called before ShowDialog: it keeps the test and fills the editors. OK parses
 * every editor, writes the values back into the test's Info and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using BatteryTestSoftware.common;
using DataModel;

namespace BatteryTestSoftware
{
    /// <summary>
    /// 测试信息：每个TestInfo成员一个标签和一个编辑框，确定后写回测试
    /// </summary>
    class FormTestInfo : FormBase
    {
        /// <summary>
        /// TestInfo members in the order shown, with their labels.
        /// </summary>
        private static readonly string[,] Fields = {
            { "BatteryStorageName", "蓄电池组名称" }, { "Branch", "分公司" }, { "Brand", "厂家" },
            { "ProductionDate", "出厂日期" }, { "InputUsedDate", "投入日期" }, { "BatteryCount", "单体数量" },
            { "VoltageType", "电压类型(V)" }, { "NominalCapacity", "额定容量(AH)" }, { "HourRate", "小时率" },
            { "Device", "设备" }, { "Test", "测试类型" }, { "Stop", "停止原因" },
            { "StartTime", "开始时间" }, { "StopTime", "结束时间" }, { "TestTime", "测试时长" },
            { "TestCurrent", "测试电流(A)" }, { "TestCapacity", "测试容量(AH)" },
            { "StorageVoltageLowLimit", "组端电压下限(V)" }, { "BatteryVoltageLowLimit", "单体电压下限(V)" },
            { "BatteryVoltageLowCount", "单体下限数量" }, { "Manager", "测试人" }, { "Phone", "电话" }, { "Remark", "备注" } };

        /// <summary>
        /// The test given to SetTestData; OK writes the parsed values into its Info.
        /// </summary>
        private BatteryTest mTestData;
        /// <summary>
        /// One editor per Fields row, keyed by the TestInfo property it edits. It is filled in
        /// InitializeComponent.
        /// </summary>
        private Dictionary<PropertyInfo, Control> mEditors = new Dictionary<PropertyInfo, Control>();

        public FormTestInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the editors from the test's TestInfo; an unset date shows empty.
        /// </summary>
        public void SetTestData(ref BatteryTest test)
        {
            mTestData = test;
            foreach (KeyValuePair<PropertyInfo, Control> pair in mEditors)
            {
                object value = pair.Key.GetValue(test.Info);
                if (pair.Value is ComboBox)
                {
                    ((ComboBox)pair.Value).SelectedIndex = Convert.ToInt32(value);
                }
                else if (value is DateTime && ((DateTime)value).Year == 1)
                {
                    // Year 1 is DateTime.MinValue, the unset date. Parse turns an empty box back
                    // into MinValue, so an unset date survives a round trip.
                    pair.Value.Text = "";
                }
                else
                {
                    pair.Value.Text = Convert.ToString(value);
                }
            }
        }

        private static string GetEnumText(object value)
        {
            if (value is DataEnum.DeviceType)
            {
                return Constants.GetDeviceTypeStr((DataEnum.DeviceType)value);
            }
            if (value is DataEnum.TestType)
            {
                return Constants.GetTestTypeStr((DataEnum.TestType)value);
            }
            // Any value that is neither a device type nor a test type is treated as a stop type.
            return Constants.GetStopTypeStr((DataEnum.StopType)value);
        }

        private static object Parse(Type type, string text)
        {
            if (type == typeof(DateTime))
            {
                // A blank date gives MinValue, the same unset value WH_DateTime stores as all
                // zero.
                return text.Trim().Length == 0 ? DateTime.MinValue : DateTime.Parse(text);
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(text);
            }
            // Other member types go through Convert.ChangeType. For example, "48" for an int
            // member gives 48.
            return Convert.ChangeType(text, type);
        }

        /// <summary>
        /// Every value is read first, so a value that does not parse leaves the test unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            Dictionary<PropertyInfo, object> values = new Dictionary<PropertyInfo, object>();
            try
            {
                foreach (KeyValuePair<PropertyInfo, Control> pair in mEditors)
                {
                    if (pair.Value is ComboBox)
                    {
                        // This is the inverse of SetTestData: the selected index becomes the enum
                        // value with that number.
                        values[pair.Key] = Enum.ToObject(pair.Key.PropertyType, ((ComboBox)pair.Value).SelectedIndex);
                    }
                    else
                    {
                        values[pair.Key] = Parse(pair.Key.PropertyType, pair.Value.Text);
                    }
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show(Constants.GetMessageString("Message_InvalidValue"));
                return;
            }

            foreach (KeyValuePair<PropertyInfo, object> pair in values)
            {
                pair.Key.SetValue(mTestData.Info, pair.Value);
            }
            // Setting DialogResult closes the modal dialog. Cancel closes it through its own
            // DialogResult without writing anything.
            this.DialogResult = DialogResult.OK;
        }

        #region 窗体设计器生成的代码

        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Every name in Fields must be a public TestInfo property, since GetProperty is used
        /// without a null check. In the right-to-left flow Cancel is added first, so it sits at the
        /// far right with OK to its left.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = Fields.GetLength(0);
            for (int i = 0; i < Fields.GetLength(0); i++)
            {
                PropertyInfo property = typeof(TestInfo).GetProperty(Fields[i, 0]);
                Control editor;
                if (property.PropertyType.IsEnum)
                {
                    ComboBox comboBox = new ComboBox();
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    foreach (object value in Enum.GetValues(property.PropertyType))
                    {
                        comboBox.Items.Add(GetEnumText(value));
                    }
                    editor = comboBox;
                }
                else
                {
                    editor = new TextBox();
                }
                editor.Dock = DockStyle.Fill;
                editor.Name = property.Name;
                Label label = new Label();
                label.Anchor = AnchorStyles.Left;
                label.AutoSize = true;
                label.Text = Fields[i, 1];
                this.tableLayoutPanel1.Controls.Add(label, 0, i);
                this.tableLayoutPanel1.Controls.Add(editor, 1, i);
                mEditors.Add(property, editor);
            }
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOK);
            this.flowLayoutPanel1.Dock = DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(384, 32);
            // 
            // buttonOK
            // 
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "取消";
            // 
            // FormTestInfo
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 640);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTestInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "测试信息";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
