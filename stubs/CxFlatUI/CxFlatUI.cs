// Stand-in for the CxFlatUI control library, which NuGet does not serve: the controls and
// members that CarmraPage uses, as plain WinForms controls.
using System.Windows.Forms;

namespace CxFlatUI
{
    // The designer sets DrawMode.OwnerDrawFixed, so the box draws its own items.
    public class CxFlatComboBox : ComboBox
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter);
            base.OnDrawItem(e);
        }
    }

    public class CxFlatTextBox : TextBox
    {
        public string Hint { get; set; }
    }
}
