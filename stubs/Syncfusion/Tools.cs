// Stand-in for Syncfusion Essential Windows Forms: buttons, labels, check boxes and gradient panels
// built on the plain System.Windows.Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms
{
    public enum ButtonAppearance { Classic, Office2003, Office2007, Office2010, Office2016, Metro, WindowsXP }
    public enum ButtonAdvBorderStyle { Flat, FlatFlat, Raised, Sunken, Etched, Bump, Metro, Rectangular }
    public enum OfficeScrollBars { None, Default, Standard, Office2007, Office2010, Metro }
    public enum GridVisualStyles { SystemTheme, Office2003, Office2007Blue, Office2007Black, Office2007Silver, Office2010Blue, Metro }
    public enum ColorStyles { None, Metro, NonIntense, Office2007Blue, Office2007Black, Office2007Silver }

    /// <summary>A Button; Click, DialogResult and AcceptButton/CancelButton work as usual.</summary>
    public class ButtonAdv : Button
    {
        public ButtonAppearance Appearance { get; set; }
        public ButtonAdvBorderStyle BorderStyleAdv { get; set; }
        public Size BeforeTouchSize { get; set; }
        public bool IsBackStageButton { get; set; }
        public bool UseVisualStyle { get; set; }
        public string ThemeName { get; set; }

        // Mono draws no text when the font is taller than the space inside the button's border
        // (the 21-pixel buttons of the dialogs), so the text is drawn across the whole button.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Type.GetType("Mono.Runtime") != null)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoClipping);
        }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>A Panel that paints its BackgroundColor brush behind its children.</summary>
    public class GradientPanel : Panel, ISupportInitialize
    {
        BrushInfo backgroundColor;

        public GradientPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public BrushInfo BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            BrushInfo b = backgroundColor;
            Rectangle r = ClientRectangle;
            if (b == null || r.Width <= 0 || r.Height <= 0) { base.OnPaintBackground(e); return; }
            float angle;
            switch (b.Style)
            {
                case GradientStyle.Horizontal: angle = 0f; break;
                case GradientStyle.Vertical: angle = 90f; break;
                case GradientStyle.ForwardDiagonal: angle = 45f; break;
                case GradientStyle.BackwardDiagonal: angle = 135f; break;
                default: angle = -1f; break;
            }
            if (angle < 0f || b.BackColor == b.GradientColor)
            {
                using (var brush = new SolidBrush(b.BackColor)) e.Graphics.FillRectangle(brush, r);
                return;
            }
            using (var brush = new LinearGradientBrush(r, b.BackColor, b.GradientColor, angle)) e.Graphics.FillRectangle(brush, r);
        }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
    }

    /// <summary>A Label that sizes itself to its text unless AutoSize is turned off.</summary>
    public class AutoLabel : Label
    {
        public AutoLabel() { AutoSize = true; }
    }

    /// <summary>A CheckBox; Checked and CheckStateChanged work as usual.</summary>
    public class CheckBoxAdv : CheckBox, ISupportInitialize
    {
        CheckState raisedState;

        // Some runtimes raise only CheckedChanged when Checked is set; CheckStateChanged is raised
        // here too, once per change of state.
        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            OnCheckStateChanged(e);
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            if (CheckState == raisedState) return;
            raisedState = CheckState;
            base.OnCheckStateChanged(e);
        }

        public Color MetroColor { get; set; }
        public bool ThemesEnabled { get; set; }
        public Size BeforeTouchSize { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
