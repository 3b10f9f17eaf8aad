/*
 * Drives FormTableRowAddUp as a user would. Each test rebuilds Kinds on the shared
 * SqlServerStandIn server and opens the dialog modally. From its Shown event the test reads and
 * edits controls found by name and clicks button1 or button2, then checks the DialogResult and the
 * rows in the database. Boxes the dialog opens are closed by a WinForms timer that polls
 * Application.OpenForms. StandInCollection ties these tests and ClassDBTests to one
 * StandInFixture, so they share one server and xUnit does not run them in parallel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDbFunc;
using Xunit;

namespace SlimDbFunc.Tests
{
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture> { }

    [Collection("StandIn")]
    public class FormTableRowAddUpTests
    {
        readonly StandInFixture DB;

        public FormTableRowAddUpTests(StandInFixture db)
        {
            DB = db;
        }

        /// <summary>
        /// Every form here uses table Kinds, key field Code and language "he"; selectStr lets a
        /// test pass a select that leaves columns out, as the MainCode test does.
        /// </summary>
        FormTableRowAddUp NewForm(string action, int keyval = 0, string selectStr = "select * from Kinds")
        {
            return new FormTableRowAddUp("he", "", null, "", DB.ConStr, "Kinds", selectStr, "Code", keyval, action, "סוג");
        }

        // Shows the dialog modally and runs act once it is shown, with a finder for its controls.
        static DialogResult Show(FormTableRowAddUp form, Action<Func<string, Control>> act)
        {
            // Shown is raised once the form is displayed and the modal loop is running, so act can
            // click a button that closes the form, after which ShowDialog returns. Find also
            // searches nested controls, and [0] throws if the name is absent.
            form.Shown += (s, e) => act(name => form.Controls.Find(name, true)[0]);
            return form.ShowDialog();
        }

        // Runs show, closes the message box it opens, and returns that box's caption.
        public static string CloseMessageBox(Action show)
        {
            string caption = null;
            // A Forms timer ticks on the UI thread through whatever message loop is running, so it
            // keeps polling every 100 ms while show() blocks.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    // The first visible open form that is not a FormTableRowAddUp is taken; if
                    // none turns up, caption stays null.
                    if (box is FormTableRowAddUp || !box.Visible) continue;
                    caption = box.Text;
                    timer.Stop();
                    box.Close();
                    return;
                }
            };
            timer.Start();
            show();
            timer.Stop();
            return caption;
        }

        static void Click(Func<string, Control> find, string button)
        {
            ((Button)find(button)).PerformClick();
        }

        [Fact]
        public void AddBuildsFieldsShowsDefaultsProposesNextKeyAndInserts()
        {
            // The highest Code is 7, so the expected proposed key is 8: one past the maximum, not
            // the row count.
            DB.NewKinds("(3, 'a', 1, 'Red', '2024-05-01T00:00:00', 0)", "(7, 'b', 1, 'Red', '2024-05-01T00:00:00', 0)");
            FormTableRowAddUp form = NewForm("Add");

            DialogResult result = Show(form, find =>
            {
                // The test expects no box for RECNUM, a picker for the datetime column Since, and
                // the column defaults new and 0, with Price formatted as 0.00.
                Assert.Empty(form.Controls.Find("txtbox_RECNUM", true));
                Assert.IsType<DateTimePicker>(find("dtpicker_Since"));
                Assert.Equal("new", find("txtbox_Name").Text);
                Assert.Equal("0.00", find("txtbox_Price").Text);
                Assert.Equal("8", find("txtbox_Code").Text);
                find("txtbox_Name").Text = "Table";
                find("txtbox_Price").Text = "12.50";
                Click(find, "button1");
            });

            Assert.Equal(DialogResult.OK, result);
            var row = DB.Query("select Name, Price from Kinds where Code = 8").Rows[0];
            Assert.Equal("Table", row["Name"]);
            // Price is a float column, so the typed 12.50 comes back as the double 12.5.
            Assert.Equal(12.5, row["Price"]);
        }

        [Fact]
        public void AddWithExistingKeyShowsMessageAndWritesNothing()
        {
            DB.NewKinds("(3, 'a', 1, 'Red', '2024-05-01T00:00:00', 0)");
            string caption = null;

            Show(NewForm("Add"), find =>
            {
                find("txtbox_Code").Text = "3";
                // The existing key 3 should raise a box instead of writing; button2 then cancels,
                // so ShowDialog returns and only the seeded row remains.
                caption = CloseMessageBox(() => Click(find, "button1"));
                Click(find, "button2");
            });

            Assert.Equal("ערך מפתח", caption);
            Assert.Equal(1, DB.Query("select * from Kinds").Rows.Count);
        }

        [Fact]
        public void UpLoadsTheRowDisablesTheKeyAndWritesTheChange()
        {
            DB.NewKinds("(5, 'Chair', 2.5, 'Red', '2024-05-01T00:00:00', 0)", "(6, 'Bed', 1, 'Blue', '2024-05-01T00:00:00', 0)");
            FormTableRowAddUp form = NewForm("Up", 5);

            DialogResult result = Show(form, find =>
            {
                // The stored 2.5 shows as 2.50, and the check on Code 6 later confirms that the
                // update touched only the row with key 5.
                Assert.Equal("2.50", find("txtbox_Price").Text);
                Assert.Equal(new DateTime(2024, 5, 1), ((DateTimePicker)find("dtpicker_Since")).Value.Date);
                Assert.Equal("Red", find("combo_color_Color").Text);
                Assert.False(find("txtbox_Code").Enabled);
                find("txtbox_Name").Text = "Desk";
                Click(find, "button1");
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(5, form.DestKeyVal);
            Assert.Equal("Desk", DB.Query("select Name from Kinds where Code = 5").Rows[0][0]);
            Assert.Equal("Bed", DB.Query("select Name from Kinds where Code = 6").Rows[0][0]);
        }

        [Fact]
        public void MainCodeLimitsTheKeyTheRowAddedAndTheRowUpdated()
        {
            // Under MainCode 1 the highest Code is 1, so the expected key is 2 rather than 10,
            // which Code 9 under MainCode 2 would give.
            DB.NewKinds("(1, 'a', 1, 'Red', '2024-05-01T00:00:00', 1)", "(1, 'b', 1, 'Red', '2024-05-01T00:00:00', 2)",
                "(9, 'c', 1, 'Red', '2024-05-01T00:00:00', 2)");
            const string selectStr = "select Code, Name, Price, Color, Since from Kinds";
            FormTableRowAddUp add = NewForm("Add", 0, selectStr);
            add.MainCodeField = "MainCode";
            add.MainCode = 1;
            Show(add, find =>
            {
                Assert.Equal("2", find("txtbox_Code").Text);
                Click(find, "button1");
            });
            FormTableRowAddUp up = NewForm("Up", 1, selectStr);
            up.MainCodeField = "MainCode";
            up.MainCode = 2;
            Show(up, find =>
            {
                Assert.Equal("b", find("txtbox_Name").Text);
                find("txtbox_Name").Text = "changed";
                Click(find, "button1");
            });

            // MainCode is smallint, which SqlServerStandIn sends as a 2-byte integer, hence the
            // short.
            Assert.Equal((short)1, DB.Query("select MainCode from Kinds where Code = 2").Rows[0][0]);
            Assert.Equal("a", DB.Query("select Name from Kinds where Code = 1 and MainCode = 1").Rows[0][0]);
            Assert.Equal("changed", DB.Query("select Name from Kinds where Code = 1 and MainCode = 2").Rows[0][0]);
        }

        [Fact]
        public void ChoosingAColourPaintsTheStripAndStoresItsName()
        {
            DB.NewKinds();

            Show(NewForm("Add"), find =>
            {
                ComboBox combo = (ComboBox)find("combo_color_Color");
                Assert.Equal("White", combo.Text);
                combo.SelectedItem = "Gold";
                // ToArgb compares only the colour value, whatever name each Color carries.
                Assert.Equal(Color.Gold.ToArgb(), find("lblColorDisplay_Color").BackColor.ToArgb());
                Click(find, "button1");
            });

            Assert.Equal("Gold", DB.Query("select Color from Kinds").Rows[0][0]);
        }

        [Fact]
        public void CancelWritesNothing()
        {
            DB.NewKinds();

            DialogResult result = Show(NewForm("Add"), find =>
            {
                find("txtbox_Name").Text = "Lamp";
                Click(find, "button2");
            });

            Assert.Equal(DialogResult.Cancel, result);
            // Even though Name was typed into before cancelling, Kinds must still be empty.
            Assert.Equal(0, DB.Query("select * from Kinds").Rows.Count);
        }
    }
}
