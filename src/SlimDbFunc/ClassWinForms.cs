/*
 * Sets a form up as a fixed dialog centred on its parent with no minimize or maximize boxes, and
 * fills a combo with the names of non-system known colours and selects one by name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SlimWinForms
{
    public class ClassWinForms
    {
        public void FormStyleDialog1(Form MyForm)
        {
            MyForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            MyForm.MinimizeBox = false;
            MyForm.MaximizeBox = false;
            MyForm.StartPosition = FormStartPosition.CenterParent;
        }

        public void FillComboWithColors(ComboBox MyCombo)
        {
            foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
            {
                if (!Color.FromKnownColor(kc).IsSystemColor) MyCombo.Items.Add(kc.ToString());
            }
        }

        public void SelectColorIndexFromName(ComboBox MyCombo, string ColorName)
        {
            // A name that is not in the list gives -1, which clears the selection.
            MyCombo.SelectedIndex = MyCombo.Items.IndexOf(ColorName);
        }
    }
}
