namespace Lannorel.Domain.MotionCard.Common
{
    partial class IotableEditItem
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            UserController.Instance.Login -= UserController_Login;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TbxIOName = new System.Windows.Forms.TextBox();
            this.LabIOCardInfo = new System.Windows.Forms.Label();
            this.ButIODispAndAciton = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.CboIOType = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TbxIOName
            // 
            this.TbxIOName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TbxIOName.Location = new System.Drawing.Point(246, 3);
            this.TbxIOName.Name = "TbxIOName";
            this.TbxIOName.Size = new System.Drawing.Size(117, 21);
            this.TbxIOName.TabIndex = 1;
            this.TbxIOName.TextChanged += new System.EventHandler(this.TbxIOName_TextChanged);
            // 
            // LabIOCardInfo
            // 
            this.LabIOCardInfo.AutoSize = true;
            this.LabIOCardInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LabIOCardInfo.Location = new System.Drawing.Point(3, 0);
            this.LabIOCardInfo.Name = "LabIOCardInfo";
            this.LabIOCardInfo.Size = new System.Drawing.Size(117, 27);
            this.LabIOCardInfo.TabIndex = 0;
            this.LabIOCardInfo.Text = "IO卡,1,IN";
            this.LabIOCardInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ButIODispAndAciton
            // 
            this.ButIODispAndAciton.BackColor = System.Drawing.Color.Red;
            this.ButIODispAndAciton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ButIODispAndAciton.Location = new System.Drawing.Point(367, 1);
            this.ButIODispAndAciton.Margin = new System.Windows.Forms.Padding(1);
            this.ButIODispAndAciton.Name = "ButIODispAndAciton";
            this.ButIODispAndAciton.Size = new System.Drawing.Size(60, 25);
            this.ButIODispAndAciton.TabIndex = 2;
            this.ButIODispAndAciton.Text = "高电平";
            this.ButIODispAndAciton.UseVisualStyleBackColor = false;
            this.ButIODispAndAciton.Click += new System.EventHandler(this.ButIODispAndAciton_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(126, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(54, 20);
            this.comboBox1.TabIndex = 3;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // CboIOType
            // 
            this.CboIOType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CboIOType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboIOType.FormattingEnabled = true;
            this.CboIOType.Items.AddRange(new object[] {
            "启动",
            "暂停",
            "继续",
            "停止",
            "损坏"});
            this.CboIOType.Location = new System.Drawing.Point(186, 3);
            this.CboIOType.Name = "CboIOType";
            this.CboIOType.Size = new System.Drawing.Size(54, 20);
            this.CboIOType.TabIndex = 3;
            this.CboIOType.SelectedIndexChanged += new System.EventHandler(this.CboIOType_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel1.Controls.Add(this.ButIODispAndAciton, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.LabIOCardInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.TbxIOName, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBox1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.CboIOType, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(428, 27);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // IotableEditItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IotableEditItem";
            this.Size = new System.Drawing.Size(428, 27);
            this.Load += new System.EventHandler(this.IotableEditItem_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        public System.Windows.Forms.TextBox TbxIOName;
        private System.Windows.Forms.Label LabIOCardInfo;
        private System.Windows.Forms.Button ButIODispAndAciton;
        public System.Windows.Forms.ComboBox comboBox1;
        public System.Windows.Forms.ComboBox CboIOType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
