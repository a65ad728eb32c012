/*
 * Base MDI child form that holds one battery test record and redraws it on a one-second timer.
 * SetTestData stores the record and calls the overridable FillData. StartMonitor and StopMonitor
 * run and halt the timer, whose ticks call RefreshData. Subclasses override FillData, RefreshData
 * and GetChartImage, which do nothing or return null here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BatteryTestSoftware.MdiChild
{
    class FormTestBase : BatteryTestSoftware.FormBase
    {
        protected DataModel.BatteryTest mTestData;
        private System.Windows.Forms.Timer mTimer = new Timer();
        public FormTestBase()
        {
            InitializeComponent();

            // Interval is in milliseconds, so RefreshData runs about once per second while
            // started.
            mTimer.Interval = 1000;
            mTimer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// The test is stored even when null, replacing any earlier one. In that case FillData is
        /// skipped and false is returned.
        /// </summary>
        public bool SetTestData(DataModel.BatteryTest test)
        {
            mTestData = test;
            if(null == mTestData)
            {
                return false;
            }
            this.FillData();

            return true;
        }

        public void StartMonitor()
        {
            this.mTimer.Start();
        }

        public void StopMonitor()
        {
            this.mTimer.Stop();
        }

        /// <summary>
        /// Callers must handle null from forms that provide no chart.
        /// </summary>
        public virtual byte[] GetChartImage()
        {
            return null;
        }



        protected virtual void FillData()
        {
        }

        protected virtual void RefreshData()
        {

        }



        /// <summary>
        /// 定时器回调
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            RefreshData();
        }



        private void FormTestBase_Shown(object sender, EventArgs e)
        {
            // Shown fires only once, so focus is given when the form first appears.
            this.Activate();
        }



        #region Windows窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer was never added to components, so it is disposed here separately.
            if (disposing)
            {
                // A form closed while monitoring stops refreshing.
                mTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormTestBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "FormTestBase";
            this.ShowIcon = false;
            this.Text = "FormTestBase";
            this.Shown += new System.EventHandler(this.FormTestBase_Shown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
