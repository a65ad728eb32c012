namespace BatteryTestSoftware.MdiChild
{
    partial class FormCapacity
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.capacityChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.剩余容量ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.实际容量ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.容量百分比ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.capacityChart)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartArea1
            // 
            chartArea1.Name = "ChartArea1";
            this.capacityChart.ChartAreas.Add(chartArea1);
            this.capacityChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.capacityChart.Location = new System.Drawing.Point(0, 0);
            this.capacityChart.Margin = new System.Windows.Forms.Padding(1);
            this.capacityChart.Name = "capacityChart";
            series1.ChartArea = "ChartArea1";
            series1.Name = "Series1";
            this.capacityChart.Series.Add(series1);
            this.capacityChart.Size = new System.Drawing.Size(284, 262);
            this.capacityChart.TabIndex = 4;
            this.capacityChart.Text = "chart3";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.剩余容量ToolStripMenuItem,
            this.实际容量ToolStripMenuItem,
            this.容量百分比ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 70);
            // 
            // 剩余容量ToolStripMenuItem
            // 
            this.剩余容量ToolStripMenuItem.Checked = true;
            this.剩余容量ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.剩余容量ToolStripMenuItem.Name = "剩余容量ToolStripMenuItem";
            this.剩余容量ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.剩余容量ToolStripMenuItem.Text = "剩余容量";
            this.剩余容量ToolStripMenuItem.Click += new System.EventHandler(this.剩余容量ToolStripMenuItem_Click);
            // 
            // 实际容量ToolStripMenuItem
            // 
            this.实际容量ToolStripMenuItem.Name = "实际容量ToolStripMenuItem";
            this.实际容量ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.实际容量ToolStripMenuItem.Text = "实际容量";
            this.实际容量ToolStripMenuItem.Click += new System.EventHandler(this.实际容量ToolStripMenuItem_Click);
            // 
            // 容量百分比ToolStripMenuItem
            // 
            this.容量百分比ToolStripMenuItem.Name = "容量百分比ToolStripMenuItem";
            this.容量百分比ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.容量百分比ToolStripMenuItem.Text = "容量百分比";
            this.容量百分比ToolStripMenuItem.Click += new System.EventHandler(this.容量百分比ToolStripMenuItem_Click);
            // 
            // FormCapacity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.capacityChart);
            this.Name = "FormCapacity";
            this.Text = "容量";
            ((System.ComponentModel.ISupportInitialize)(this.capacityChart)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart capacityChart;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 剩余容量ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 实际容量ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 容量百分比ToolStripMenuItem;
    }
}
