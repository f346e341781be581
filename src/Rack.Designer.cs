using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace RackStock_DLL
{ 
    public partial class Rack : Form
    {
        private GradientPanel gradientPanel_Top;
        private GradientPanel gradientPanel_Bottom;
        /// <summary>
        /// Set as AcceptButton, so Enter in the form runs the same validation as clicking Apply.
        /// </summary>
        internal ButtonAdv buttonAdv_Apply;
        /// <summary>
        /// Set as CancelButton with DialogResult Cancel, so Escape closes without running the Apply
        /// checks.
        /// </summary>
        internal ButtonAdv BtnCancel_Cancel;
        private AutoLabel autoLabel_1;
        private AutoLabel autoLabel_2;
        /// <summary>
        /// Docked Fill and added before the top and bottom panels, so it takes the space between
        /// them.
        /// </summary>
        private GridGroupingControl gridGroupingControl_Rack;
        private AutoLabel autoLabel2;
        /// <summary>
        /// Holds the red validation text; autoLabel2 is shown beside it only while a message is
        /// present.
        /// </summary>
        private AutoLabel autoLabel_Message;
        private AutoLabel autoLabel_4;
        private AutoLabel autoLabel_3;
        private AutoLabel autoLabel_Desc;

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
            // components holds only designer-created container items; the grid and panels are
            // released through the base Dispose.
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
            this.autoLabel_4 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_3 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_1 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gradientPanel_Bottom = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.autoLabel2 = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.autoLabel_Message = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.buttonAdv_Apply = new Syncfusion.Windows.Forms.ButtonAdv();
            this.BtnCancel_Cancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.gridGroupingControl_Rack = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).BeginInit();
            this.gradientPanel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).BeginInit();
            this.gradientPanel_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_Rack)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel_Top
            // 
            this.gradientPanel_Top.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248))))), System.Drawing.Color.White);
            this.gradientPanel_Top.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Top.Controls.Add(this.autoLabel_Desc);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_4);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_3);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_2);
            this.gradientPanel_Top.Controls.Add(this.autoLabel_1);
            this.gradientPanel_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientPanel_Top.Location = new System.Drawing.Point(0, 0);
            this.gradientPanel_Top.Name = "gradientPanel_Top";
            this.gradientPanel_Top.Size = new System.Drawing.Size(735, 47);
            this.gradientPanel_Top.TabIndex = 0;
            // 
            // autoLabel_Desc
            // 
            this.autoLabel_Desc.AutoSize = false;
            this.autoLabel_Desc.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_Desc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_Desc.Location = new System.Drawing.Point(375, 6);
            this.autoLabel_Desc.Name = "autoLabel_Desc";
            this.autoLabel_Desc.Size = new System.Drawing.Size(353, 34);
            this.autoLabel_Desc.TabIndex = 10;
            this.autoLabel_Desc.Text = "Enter the qty rack wise for inward transaction.Batch must be selected, if batch e" +
                "nabled.";
            // 
            // autoLabel_4
            // 
            this.autoLabel_4.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_4.Location = new System.Drawing.Point(92, 24);
            this.autoLabel_4.Name = "autoLabel_4";
            this.autoLabel_4.Size = new System.Drawing.Size(73, 13);
            this.autoLabel_4.TabIndex = 3;
            this.autoLabel_4.Text = "autoLabel 4";
            // 
            // autoLabel_3
            // 
            this.autoLabel_3.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_3.Location = new System.Drawing.Point(5, 24);
            this.autoLabel_3.Name = "autoLabel_3";
            this.autoLabel_3.Size = new System.Drawing.Size(78, 13);
            this.autoLabel_3.TabIndex = 2;
            this.autoLabel_3.Text = "Store / Stage :";
            // 
            // autoLabel_2
            // 
            this.autoLabel_2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel_2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoLabel_2.Location = new System.Drawing.Point(92, 6);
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
            this.gradientPanel_Bottom.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(228)))), ((int)(((byte)(248))))), System.Drawing.Color.White);
            this.gradientPanel_Bottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel2);
            this.gradientPanel_Bottom.Controls.Add(this.autoLabel_Message);
            this.gradientPanel_Bottom.Controls.Add(this.buttonAdv_Apply);
            this.gradientPanel_Bottom.Controls.Add(this.BtnCancel_Cancel);
            this.gradientPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gradientPanel_Bottom.Location = new System.Drawing.Point(0, 379);
            this.gradientPanel_Bottom.Name = "gradientPanel_Bottom";
            this.gradientPanel_Bottom.Size = new System.Drawing.Size(735, 29);
            this.gradientPanel_Bottom.TabIndex = 1;
            // 
            // autoLabel2
            // 
            this.autoLabel2.BackColor = System.Drawing.Color.Transparent;
            this.autoLabel2.Location = new System.Drawing.Point(6, 5);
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
            this.autoLabel_Message.Location = new System.Drawing.Point(85, 5);
            this.autoLabel_Message.Name = "autoLabel_Message";
            this.autoLabel_Message.Size = new System.Drawing.Size(11, 13);
            this.autoLabel_Message.TabIndex = 8;
            this.autoLabel_Message.Text = "-";
            // 
            // buttonAdv_Apply
            // 
            this.buttonAdv_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdv_Apply.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.buttonAdv_Apply.BeforeTouchSize = new System.Drawing.Size(68, 21);
            this.buttonAdv_Apply.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.FlatFlat;
            this.buttonAdv_Apply.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdv_Apply.ForeColor = System.Drawing.Color.Black;
            this.buttonAdv_Apply.IsBackStageButton = false;
            this.buttonAdv_Apply.Location = new System.Drawing.Point(585, 1);
            this.buttonAdv_Apply.Name = "buttonAdv_Apply";
            this.buttonAdv_Apply.Size = new System.Drawing.Size(68, 21);
            this.buttonAdv_Apply.TabIndex = 5;
            this.buttonAdv_Apply.Text = "&Apply";
            this.buttonAdv_Apply.UseVisualStyle = true;
            this.buttonAdv_Apply.Click += new System.EventHandler(this.buttonAdv_Apply_Click);
            // 
            // BtnCancel_Cancel
            // 
            this.BtnCancel_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel_Cancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.BtnCancel_Cancel.BeforeTouchSize = new System.Drawing.Size(68, 21);
            this.BtnCancel_Cancel.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.FlatFlat;
            this.BtnCancel_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel_Cancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel_Cancel.IsBackStageButton = false;
            this.BtnCancel_Cancel.Location = new System.Drawing.Point(662, 1);
            this.BtnCancel_Cancel.Name = "BtnCancel_Cancel";
            this.BtnCancel_Cancel.Size = new System.Drawing.Size(68, 21);
            this.BtnCancel_Cancel.TabIndex = 4;
            this.BtnCancel_Cancel.Text = "&Cancel";
            this.BtnCancel_Cancel.UseVisualStyle = true;
            // 
            // gridGroupingControl_Rack
            // 
            this.gridGroupingControl_Rack.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(10)))), ((int)(((byte)(36)))), ((int)(((byte)(106)))));
            this.gridGroupingControl_Rack.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl_Rack.ColorStyles = Syncfusion.Windows.Forms.ColorStyles.Metro;
            this.gridGroupingControl_Rack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridGroupingControl_Rack.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Default;
            this.gridGroupingControl_Rack.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Black;
            this.gridGroupingControl_Rack.Location = new System.Drawing.Point(0, 47);
            this.gridGroupingControl_Rack.Name = "gridGroupingControl_Rack";
            this.gridGroupingControl_Rack.Office2007ScrollBars = true;
            this.gridGroupingControl_Rack.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.Persist;
            this.gridGroupingControl_Rack.Size = new System.Drawing.Size(735, 332);
            this.gridGroupingControl_Rack.TabIndex = 1;
            this.gridGroupingControl_Rack.TableDescriptor.TableOptions.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Multiple)));
            this.gridGroupingControl_Rack.Text = "gridGroupingControl1";
            this.gridGroupingControl_Rack.TopLevelGroupOptions.CaptionText = "RecordCount: {RecordCount}";
            this.gridGroupingControl_Rack.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = true;
            this.gridGroupingControl_Rack.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl_Rack.UseRightToLeftCompatibleTextBox = true;
            this.gridGroupingControl_Rack.VersionInfo = "11.3040.0.30";
            this.gridGroupingControl_Rack.RecordValueChanged += new Syncfusion.Grouping.RecordValueChangedEventHandler(this.gridGroupingControl_Rack_RecordValueChanged);
            // 
            // Rack
            // 
            this.AcceptButton = this.buttonAdv_Apply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel_Cancel;
            this.ClientSize = new System.Drawing.Size(735, 408);
            this.Controls.Add(this.gridGroupingControl_Rack);
            this.Controls.Add(this.gradientPanel_Bottom);
            this.Controls.Add(this.gradientPanel_Top);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "Rack";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rack Stock Inward";
            this.Load += new System.EventHandler(this.Rack_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Top)).EndInit();
            this.gradientPanel_Top.ResumeLayout(false);
            this.gradientPanel_Top.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel_Bottom)).EndInit();
            this.gradientPanel_Bottom.ResumeLayout(false);
            this.gradientPanel_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl_Rack)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
