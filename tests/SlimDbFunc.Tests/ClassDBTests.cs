/*
 * Runs ClassDB against the SqlServerStandIn server shared through the StandIn collection. Each
 * test first rebuilds its table, then writes and reads through tagged controls in a Panel and
 * checks either the controls or the exception.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using SlimDbFunc;
using Xunit;

namespace SlimDbFunc.Tests
{
    // The rules under the dialog's jobs, where a fault could hide in ClassDB.
    [Collection("StandIn")]
    public class ClassDBTests
    {
        readonly StandInFixture DB;
        readonly ClassDB CDB = new ClassDB();

        public ClassDBTests(StandInFixture db)
        {
            DB = db;
        }

        /// <summary>
        /// A plain Panel is enough because ClassDB walks only the container's direct children.
        /// </summary>
        static Panel Container(params Control[] controls)
        {
            Panel panel = new Panel();
            panel.Controls.AddRange(controls);
            return panel;
        }

        [Fact]
        public void QuoteInsideATextValueIsWrittenAndReadBack()
        {
            DB.NewKinds();
            Panel panel = Container(new TextBox { Tag = "Kinds,Name", Text = "Dan's" });

            CDB.UpdateFieldsFromContainer(panel, DB.ConStr, "Kinds", false, "", "Insert");
            // Clearing the box means only the read below can make it hold Dan's again.
            panel.Controls[0].Text = "";
            // The condition doubles the quote, as SQL requires.
            CDB.GetDbValuesToContainerControls(panel, DB.ConStr, "Kinds", "where Name = 'Dan''s'");

            Assert.Equal("Dan's", panel.Controls[0].Text);
        }

        [Fact]
        public void DefaultsWrittenAsSqlServerOrAsTheStandInWritesThem()
        {
            // the stand-in gives ((0)) and ('it''s') as SQL Server does, and (5) as SQLite does
            DB.Exec("drop table if exists Defs; create table Defs (A int default (((0))), B nvarchar(9) default (('it''s')), "
                + "C float default ((5)), D float)");
            // A and C have formats, so their defaults 0 and 5 show as 0 and 5.00. B has no format
            // and shows it's. D has no column default, so its own format text 0.00 is used and
            // then formatted.
            Panel panel = Container(new TextBox { Tag = "Defs,A", AccessibleDescription = "0" }, new TextBox { Tag = "Defs,B" },
                new TextBox { Tag = "Defs,C", AccessibleDescription = "0.00" }, new TextBox { Tag = "Defs,D", AccessibleDescription = "0.00" });

            CDB.SetDefaultValuesToControls(panel, DB.ConStr, "Defs");

            Assert.Equal(new[] { "0", "it's", "5.00", "0.00" }, new[] { panel.Controls[0].Text, panel.Controls[1].Text,
                panel.Controls[2].Text, panel.Controls[3].Text });
        }

        [Fact]
        public void FirstKeyOfAnEmptyTableIsOne()
        {
            DB.NewKinds();

            Assert.Equal(1, CDB.GetLastValuePlusOne(DB.ConStr, "Kinds", "Code", ""));
        }

        [Fact]
        public void DatabaseErrorIsThrownOrShown()
        {
            DB.NewKinds();
            Panel panel = Container(new TextBox { Tag = "Kinds,NoSuchColumn", Text = "x" });

            // The unknown column makes the INSERT fail on both calls; only the second call, with
            // ShowErrorMessage, should show an error box.
            Assert.Throws<SqlException>(() => CDB.UpdateFieldsFromContainer(panel, DB.ConStr, "Kinds", false, "", "Insert"));
            Assert.Equal("שגיאה", FormTableRowAddUpTests.CloseMessageBox(
                () => CDB.UpdateFieldsFromContainer(panel, DB.ConStr, "Kinds", true, "", "Insert")));
        }
    }
}
