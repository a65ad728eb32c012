namespace BatteryTestSoftware.MdiChild
{
    partial class FormCurrent
    {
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
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            this.currentChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.currentChart)).BeginInit();
            this.SuspendLayout();
            // 
            // chartArea1
            // 
            chartArea1.AxisX.LabelAutoFitMaxFontSize = 7;
            chartArea1.AxisX.LabelAutoFitMinFontSize = 7;
            chartArea1.AxisY.LabelAutoFitMaxFontSize = 7;
            chartArea1.AxisY.LabelAutoFitMinFontSize = 7;
            chartArea1.Name = "ChartArea1";
            this.currentChart.ChartAreas.Add(chartArea1);
            this.currentChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentChart.Location = new System.Drawing.Point(0, 0);
            this.currentChart.Margin = new System.Windows.Forms.Padding(1);
            this.currentChart.Name = "currentChart";
            this.currentChart.Size = new System.Drawing.Size(284, 262);
            this.currentChart.TabIndex = 1;
            this.currentChart.Text = "chart1";
            // 
            // FormCurrent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.currentChart);
            this.Name = "FormCurrent";
            this.Text = "电流";
            ((System.ComponentModel.ISupportInitialize)(this.currentChart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart currentChart;
    }
}
