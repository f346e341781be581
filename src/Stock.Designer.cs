namespace RackStock_DLL
{
    partial class Stock
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gradientPanel_Top = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.autoLabel_Desc = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_4 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_3 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_1 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gradientPanel_Bottom = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.checkBoxAdv_SelectAll = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
            this.buttonAdv_Apply = new Syncfusion.Windows.Forms.ButtonAdv();
            this.BtnCancel_Cancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_Message = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gridGroupingControl_Stock = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).BeginInit();
            this.gradientPanel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).BeginInit();
            this.gradientPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_SelectAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_Stock)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel_Top
            // 
            this.gradientPanel_Top.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Top.Controls.Add(this.autoLabel_Desc);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_4);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_3);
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
            this.autoLabel_Desc.AutoSize = false;
            this.autoLabel_Desc.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Desc.Location = new System.Drawing.Point(426, 6);
            this.autoLabel_Desc.Name = "autoLabel_Desc";
            this.autoLabel_Desc.Size = new System.Drawing.Size(410, 34);
            this.autoLabel_Desc.TabIndex = 11;
            this.autoLabel_Desc.Text = "Displaying rack wise,batch wise,serial wise current stock for all type of outward transaction.ToRack must be selected if applicable. ";
            // 
            // autoLabel_4
            // 
            this.autoLabel_4.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_4.Location = new System.Drawing.Point(119, 25);
            this.autoLabel_4.Name = "autoLabel_4";
            this.autoLabel_4.Size = new System.Drawing.Size(74, 13);
            this.autoLabel_4.TabIndex = 7;
            this.autoLabel_4.Text = "autoLabel 4";
            // 
            // autoLabel_3
            // 
            this.autoLabel_3.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_3.Location = new System.Drawing.Point(6, 25);
            this.autoLabel_3.Name = "autoLabel_3";
            this.autoLabel_3.Size = new System.Drawing.Size(78, 13);
            this.autoLabel_3.TabIndex = 6;
            this.autoLabel_3.Text = "Store / Stage :";
            // 
            // autoLabel_2
            // 
            this.autoLabel_2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_2.Location = new System.Drawing.Point(119, 6);
            this.autoLabel_2.Name = "autoLabel_2";
            this.autoLabel_2.Size = new System.Drawing.Size(70, 13);
            this.autoLabel_2.TabIndex = 1;
            this.autoLabel_2.Text = "autoLabel1";
            // 
            // autoLabel_1
            // 
            this.autoLabel_1.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_1.Location = new System.Drawing.Point(6, 6);
            this.autoLabel_1.Name = "autoLabel_1";
            this.autoLabel_1.Size = new System.Drawing.Size(60, 13);
            this.autoLabel_1.TabIndex = 0;
            this.autoLabel_1.Text = "autoLabel1";
            // 
            // gradientPanel_Bottom
            // 
            this.gradientPanel_Bottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.FromArgb(216, 228, 248), System.Drawing.Color.White);
            this.gradientPanel_Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Bottom.Controls.Add(this.checkBoxAdv_SelectAll);
            this.gradientPanel_Bottom.Controls.Add(this.buttonAdv_Apply);
            this.gradientPanel_Bottom.Controls.Add(this.BtnCancel_Cancel);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel2);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel_Message);
            this.gradientPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gradientPanel_Bottom.Location = new System.Drawing.Point(0, 444);
            this.gradientPanel_Bottom.Name = "gradientPanel_Bottom";
            this.gradientPanel_Bottom.Size = new System.Drawing.Size(845, 29);
            this.gradientPanel_Bottom.TabIndex = 1;
            // 
            // checkBoxAdv_SelectAll
            // 
            this.checkBoxAdv_SelectAll.Location = new System.Drawing.Point(562, 3);
            this.checkBoxAdv_SelectAll.MetroColor = System.Drawing.Color.Empty;
            this.checkBoxAdv_SelectAll.Name = "checkBoxAdv_SelectAll";
            this.checkBoxAdv_SelectAll.Size = new System.Drawing.Size(111, 21);
            this.checkBoxAdv_SelectAll.TabIndex = 12;
            this.checkBoxAdv_SelectAll.Text = "Select All(Ctrl+A)";
            this.checkBoxAdv_SelectAll.CheckStateChanged += new System.EventHandler(this.checkBoxAdv_SelectAll_CheckStateChanged);
            // 
            // buttonAdv_Apply
            // 
            this.buttonAdv_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdv_Apply.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.buttonAdv_Apply.BeforeTouchSize = new System.Drawing.Size(68, 22);
            this.buttonAdv_Apply.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Etched;
            this.buttonAdv_Apply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdv_Apply.ForeColor = System.Drawing.Color.Black;
            this.buttonAdv_Apply.Location = new System.Drawing.Point(685, 2);
            this.buttonAdv_Apply.Name = "buttonAdv_Apply";
            this.buttonAdv_Apply.Size = new System.Drawing.Size(68, 22);
            this.buttonAdv_Apply.TabIndex = 11;
            this.buttonAdv_Apply.Text = "&Apply";
            this.buttonAdv_Apply.ThemeName = "Office2007";
            this.buttonAdv_Apply.UseVisualStyle = true;
            this.buttonAdv_Apply.Click += new System.EventHandler(this.buttonAdv_Apply_Click);
            // 
            // BtnCancel_Cancel
            // 
            this.BtnCancel_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel_Cancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.BtnCancel_Cancel.BeforeTouchSize = new System.Drawing.Size(68, 22);
            this.BtnCancel_Cancel.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Etched;
            this.BtnCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel_Cancel.Location = new System.Drawing.Point(763, 2);
            this.BtnCancel_Cancel.Name = "BtnCancel_Cancel";
            this.BtnCancel_Cancel.Size = new System.Drawing.Size(68, 22);
            this.BtnCancel_Cancel.TabIndex = 10;
            this.BtnCancel_Cancel.Text = "&Cancel";
            this.BtnCancel_Cancel.ThemeName = "Office2007";
            this.BtnCancel_Cancel.UseVisualStyle = true;
            // 
            // autoLabel2
            // 
            this.autoLabel2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel2.Location = new System.Drawing.Point(6, 2);
            this.autoLabel2.Name = "autoLabel2";
            this.autoLabel2.Size = new System.Drawing.Size(76, 13);
            this.autoLabel2.TabIndex = 9;
            this.autoLabel2.Text = "Last Message:";
            this.autoLabel2.Visible = false;
            // 
            // autoLabel_Message
            // 
            this.autoLabel_Message.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Message.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Message.ForeColor = System.Drawing.Color.Red;
            this.autoLabel_Message.Location = new System.Drawing.Point(85, 2);
            this.autoLabel_Message.Name = "autoLabel_Message";
            this.autoLabel_Message.Size = new System.Drawing.Size(11, 13);
            this.autoLabel_Message.TabIndex = 8;
            this.autoLabel_Message.Text = "-";
            // 
            // gridGroupingControl_Stock
            // 
            this.gridGroupingControl_Stock.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(64, 0, 120, 215);
            this.gridGroupingControl_Stock.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl_Stock.ColorStyles = Syncfusion.Windows.Forms.ColorStyles.Office2007Blue;
            this.gridGroupingControl_Stock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroupingControl_Stock.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Office2007;
            this.gridGroupingControl_Stock.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
            this.gridGroupingControl_Stock.Location = new System.Drawing.Point(0, 47);
            this.gridGroupingControl_Stock.Name = "gridGroupingControl_Stock";
            this.gridGroupingControl_Stock.Office2007ScrollBars = true;
            this.gridGroupingControl_Stock.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
            this.gridGroupingControl_Stock.Size = new System.Drawing.Size(845, 397);
            this.gridGroupingControl_Stock.TabIndex = 1;
            this.gridGroupingControl_Stock.TableDescriptor.AllowNew = false;
            this.gridGroupingControl_Stock.TableDescriptor.AllowRemove = false;
            this.gridGroupingControl_Stock.Text = "gridGroupingControl1";
            this.gridGroupingControl_Stock.TopLevelGroupOptions.CaptionText = "RecordCount: {RecordCount}";
            this.gridGroupingControl_Stock.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = false;
            this.gridGroupingControl_Stock.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl_Stock.UseRightToLeftCompatibleTextBox = true;
            this.gridGroupingControl_Stock.VersionInfo = "11.3040.0.30";
            this.gridGroupingControl_Stock.RecordValueChanged += new Syncfusion.Grouping.RecordValueChangedEventHandler(this.gridGroupingControl_Stock_RecordValueChanged);
            this.gridGroupingControl_Stock.TableControlCurrentCellKeyDown += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableControlKeyEventHandler(this.gridGroupingControl_Stock_TableControlCurrentCellKeyDown);
            // 
            // Stock
            // 
            this.AcceptButton = this.buttonAdv_Apply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel_Cancel;
            this.ClientSize = new System.Drawing.Size(845, 473);
            this.Controls.Add(this.gridGroupingControl_Stock);
            this.Controls.Add(this.gradientPanel_Bottom);
            this.Controls.Add(this.gradientPanel_Top);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "Stock";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rack Stock Outward";
            this.Load += new System.EventHandler(this.Stock_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Stock_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).EndInit();
            this.gradientPanel_Top.ResumeLayout(false);
            this.gradientPanel_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).EndInit();
            this.gradientPanel_Bottom.ResumeLayout(false);
            this.gradientPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxAdv_SelectAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_Stock)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Top;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel_Bottom;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_1;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_2;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl_Stock;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel2;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Message;
        internal Syncfusion.Windows.Forms.ButtonAdv buttonAdv_Apply;
        internal Syncfusion.Windows.Forms.ButtonAdv BtnCancel_Cancel;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_4;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_3;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabel_Desc;
        private Syncfusion.Windows.Forms.Tools.CheckBoxAdv checkBoxAdv_SelectAll;
    }
}
