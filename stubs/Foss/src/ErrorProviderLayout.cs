// Stand-in for the maker's Foss.FUIS library (error icon layout), which cannot be had here.
using System.Windows.Forms;

namespace Foss.FUIS
{
    public static class ErrorProviderLayout
    {
        /// <summary>Places the error icon inside the right edge of each control; later calls add further controls.</summary>
        public static void SetInternalLayout(ErrorProvider errorProvider, params Control[] controls)
        {
            int padding = -(errorProvider.Icon.Width + 2);
            foreach (Control control in controls)
            {
                errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(control, padding);
            }
        }
    }
}
