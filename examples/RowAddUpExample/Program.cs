/*
 * Builds one FormTableRowAddUp from the command-line arguments, shows it modally and prints its
 * DialogResult and DestKeyVal once it closes.
 */
using System;
using System.Windows.Forms;
using SlimDbFunc;

namespace RowAddUpExample
{
    // Opens FormTableRowAddUp on the table Kinds: RowAddUpExample.exe <connection string> Add|Up [key]
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // A missing third argument gives key 0, and a non-numeric one makes int.Parse throw
            // before the form is built.
            int keyval = args.Length > 2 ? int.Parse(args[2]) : 0;
            FormTableRowAddUp form = new FormTableRowAddUp("he", "", null, "", args[0], "Kinds", "select * from Kinds", "Code",
                keyval, args[1], "סוג פריט");
            DialogResult result = form.ShowDialog();
            Console.WriteLine("DialogResult: " + result + ", DestKeyVal: " + form.DestKeyVal);
        }
    }
}
