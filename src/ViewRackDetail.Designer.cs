namespace RackStock_DLL
{
    partial class ViewRackDetail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gradientPanel_Top = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.autoLabel_Desc = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_1 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gradientPanel_Bottom = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.BtnCancel_Cancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_Message = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gridGroupingControl_RackDet = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).BeginInit();
            this.gradientPanel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).BeginInit();
            this.gradientPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_RackDet)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel_Top
            // 
            this.gradientPanel_Top.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Top.Controls.Add(this.autoLabel_Desc);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_2);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_1);
            this.gradientPanel_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.gradientPanel_Top.Name = "gradientPanel_Top";
            this.gradientPanel_Top.Size = new System.Drawing.Size(845, 47);
            this.gradientPanel_Top.TabIndex = 0;
            // 
            // autoLabel_Desc
            // 
            this.autoLabel_Desc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.autoLabel_Desc.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Desc.Location = new System.Drawing.Point(406, 1);
            this.autoLabel_Desc.Name = "autoLabel_Desc";
            this.autoLabel_Desc.Size = new System.Drawing.Size(433, 26);
            this.autoLabel_Desc.TabIndex = 2;
            this.autoLabel_Desc.Text = "Viewing the saved rack detailes of particular document/transaction. Press \"Esc\" t" +
                "o close. \r\nIt includes batch serial details.";
            // 
            // autoLabel_2
            // 
            this.autoLabel_2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_2.Location = new System.Drawing.Point(231, 27);
            this.autoLabel_2.Name = "autoLabel_2";
            this.autoLabel_2.Size = new System.Drawing.Size(60, 13);
            this.autoLabel_2.TabIndex = 1;
            this.autoLabel_2.Text = "autoLabel1";
            this.autoLabel_2.Visible = false;
            // 
            // autoLabel_1
            // 
            this.autoLabel_1.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_1.Location = new System.Drawing.Point(11, 27);
            this.autoLabel_1.Name = "autoLabel_1";
            this.autoLabel_1.Size = new System.Drawing.Size(60, 13);
            this.autoLabel_1.TabIndex = 0;
            this.autoLabel_1.Text = "autoLabel1";
            // 
            // gradientPanel_Bottom
            // 
            this.gradientPanel_Bottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Bottom.Controls.Add(this.BtnCancel_Cancel);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel2);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel_Message);
            this.gradientPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gradientPanel_Bottom.Location = new System.Drawing.Point(0, 444);
            this.gradientPanel_Bottom.Name = "gradientPanel_Bottom";
            this.gradientPanel_Bottom.Size = new System.Drawing.Size(845, 29);
            this.gradientPanel_Bottom.TabIndex = 1;
            // 
            // BtnCancel_Cancel
            // 
            this.BtnCancel_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel_Cancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.BtnCancel_Cancel.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Metro;
            this.BtnCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.BtnCancel_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel_Cancel.Location = new System.Drawing.Point(764, 3);
            this.BtnCancel_Cancel.Name = "BtnCancel_Cancel";
            this.BtnCancel_Cancel.Size = new System.Drawing.Size(68, 21);
            this.BtnCancel_Cancel.TabIndex = 1;
            this.BtnCancel_Cancel.Text = "&Cancel";
            this.BtnCancel_Cancel.UseVisualStyle = true;
            // 
            // autoLabel2
            // 
            this.autoLabel2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel2.Location = new System.Drawing.Point(6, 7);
            this.autoLabel2.Name = "autoLabel2";
            this.autoLabel2.Size = new System.Drawing.Size(76, 13);
            this.autoLabel2.TabIndex = 9;
            this.autoLabel2.Text = "Last Message:";
            this.autoLabel2.Visible = false;
            // 
            // autoLabel_Message
            // 
            this.autoLabel_Message.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Message.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.autoLabel_Message.ForeColor = System.Drawing.Color.Red;
            this.autoLabel_Message.Location = new System.Drawing.Point(85, 7);
            this.autoLabel_Message.Name = "autoLabel_Message";
            this.autoLabel_Message.Size = new System.Drawing.Size(11, 13);
            this.autoLabel_Message.TabIndex = 8;
            this.autoLabel_Message.Text = "-";
            // 
            // gridGroupingControl_RackDet
            // 
            this.gridGroupingControl_RackDet.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl_RackDet.ColorStyles = Syncfusion.Windows.Forms.ColorStyles.Metro;
            this.gridGroupingControl_RackDet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroupingControl_RackDet.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Standard;
            this.gridGroupingControl_RackDet.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Metro;
            this.gridGroupingControl_RackDet.Location = new System.Drawing.Point(0, 47);
            this.gridGroupingControl_RackDet.Name = "gridGroupingControl_RackDet";
            this.gridGroupingControl_RackDet.Office2007ScrollBars = true;
            this.gridGroupingControl_RackDet.Size = new System.Drawing.Size(845, 397);
            this.gridGroupingControl_RackDet.TabIndex = 2;
            this.gridGroupingControl_RackDet.TableDescriptor.AllowNew = false;
            this.gridGroupingControl_RackDet.TableDescriptor.AllowRemove = false;
            this.gridGroupingControl_RackDet.Text = "gridGroupingControl_RackDet";
            this.gridGroupingControl_RackDet.TopLevelGroupOptions.CaptionText = "RecordCount: {RecordCount}";
            this.gridGroupingControl_RackDet.VersionInfo = "11.3040.0.30";
            // 
            // ViewRackDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel_Cancel;
            this.ClientSize = new System.Drawing.Size(845, 473);
            this.Controls.Add(this.gridGroupingControl_RackDet);
            this.Controls.Add(this.gradientPanel_Bottom);
            this.Controls.Add(this.gradientPanel_Top);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "ViewRackDetail";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View Rack(Batch/Serial) Detail";
            this.Load += new System.EventHandler(this.ViewRackDetail_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).EndInit();
            this.gradientPanel_Top.ResumeLayout(false);
            this.gradientPanel_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).EndInit();
            this.gradientPanel_Bottom.ResumeLayout(false);
            this.gradientPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_RackDet)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Top;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Bottom;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_1;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_2;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl_RackDet;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel2;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Message;
        internal Syncfusion.Windows.Forms.ButtonAdv BtnCancel_Cancel;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Desc;
    }
}
