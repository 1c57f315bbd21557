namespace TCVisionDemo
{
    partial class CarmraPage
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.cxFlatTextBox5 = new CxFlatUI.CxFlatTextBox();
            this.cbImageSel = new CxFlatUI.CxFlatComboBox();
            this.panelImage = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.proPictureBox1 = new TCVisionDemo.ProPictureBox();
            this.panelTop.SuspendLayout();
            this.panelImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.proPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.cxFlatTextBox5);
            this.panelTop.Controls.Add(this.cbImageSel);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1053, 62);
            this.panelTop.TabIndex = 0;
            // 
            // cxFlatTextBox5
            // 
            this.cxFlatTextBox5.Enabled = false;
            this.cxFlatTextBox5.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.cxFlatTextBox5.Hint = "";
            this.cxFlatTextBox5.Location = new System.Drawing.Point(40, 15);
            this.cxFlatTextBox5.MaxLength = 32767;
            this.cxFlatTextBox5.Multiline = false;
            this.cxFlatTextBox5.Name = "cxFlatTextBox5";
            this.cxFlatTextBox5.PasswordChar = '\0';
            this.cxFlatTextBox5.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.cxFlatTextBox5.SelectedText = "";
            this.cxFlatTextBox5.SelectionLength = 0;
            this.cxFlatTextBox5.SelectionStart = 0;
            this.cxFlatTextBox5.Size = new System.Drawing.Size(104, 38);
            this.cxFlatTextBox5.TabIndex = 14;
            this.cxFlatTextBox5.TabStop = false;
            this.cxFlatTextBox5.Text = "图像选择：";
            this.cxFlatTextBox5.UseSystemPasswordChar = false;
            // 
            // cbImageSel
            // 
            this.cbImageSel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbImageSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageSel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbImageSel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.cbImageSel.FormattingEnabled = true;
            this.cbImageSel.ItemHeight = 30;
            this.cbImageSel.Location = new System.Drawing.Point(162, 16);
            this.cbImageSel.Name = "cbImageSel";
            this.cbImageSel.Size = new System.Drawing.Size(341, 36);
            this.cbImageSel.TabIndex = 13;
            this.cbImageSel.SelectedIndexChanged += new System.EventHandler(this.cbImageSel_SelectedIndexChanged);
            // 
            // panelImage
            // 
            this.panelImage.Controls.Add(this.label2);
            this.panelImage.Controls.Add(this.label1);
            this.panelImage.Controls.Add(this.proPictureBox1);
            this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelImage.Location = new System.Drawing.Point(0, 62);
            this.panelImage.Margin = new System.Windows.Forms.Padding(0);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(1053, 552);
            this.panelImage.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(879, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(169, 23);
            this.label2.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(879, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 23);
            this.label1.TabIndex = 1;
            // 
            // proPictureBox1
            // 
            this.proPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proPictureBox1.Image = global::TCVisionDemo.Properties.Resources.edge;
            this.proPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.proPictureBox1.Name = "proPictureBox1";
            this.proPictureBox1.Size = new System.Drawing.Size(1053, 552);
            this.proPictureBox1.TabIndex = 0;
            this.proPictureBox1.TabStop = false;
            this.proPictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureImage_MouseDown);
            this.proPictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureImage_MouseMove);
            this.proPictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureImage_MouseUp);
            // 
            // CarmraPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelImage);
            this.Controls.Add(this.panelTop);
            this.Name = "CarmraPage";
            this.Size = new System.Drawing.Size(1053, 614);
            this.Load += new System.EventHandler(this.CarmraPage_Load);
            this.panelTop.ResumeLayout(false);
            this.panelImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.proPictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
