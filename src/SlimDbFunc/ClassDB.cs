/*
 * Moves values between the controls of a container and a SQL Server table. A direct child whose
 * Tag reads "<table>,<field>" is bound to that field, and all other children are skipped.
 * SetDefaultValuesToControls fills the bound controls from column defaults,
 * GetDbValuesToContainerControls fills them from the first row a condition selects, and
 * UpdateFieldsFromContainer writes them back as one UPDATE or INSERT. SetControlValue is the
 * shared way in: it turns each value into invariant-culture text and then into the control's own
 * form. AccessibleDescription serves both as a number format and as a fallback default, and
 * conditions are raw SQL fragments such as "where Code = 5".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

using SlimStrings;

namespace SlimDbFunc
{
    public class ClassDB
    {
        ClassStringFunc CSF = new ClassStringFunc();

        /// <summary>
        /// A SqlDataAdapter built from a connection string opens and closes its own connection
        /// around Fill.
        /// </summary>
        DataTable GetDataTable(string conStr, string selectStr)
        {
            DataTable DT = new DataTable();
            SqlDataAdapter DA = new SqlDataAdapter(selectStr, conStr);
            DA.Fill(DT);
            return DT;
        }

        // the field of a control tagged "<table>,<field>", else null
        string GetTagField(Control ctrl, string table)
        {
            string tag = ctrl.Tag as string;
            // The match ignores case and needs the comma, so for table Kinds a tag "kinds,Name"
            // binds while "KindsX,Name" does not.
            if (tag == null || !tag.StartsWith(table + ",", StringComparison.OrdinalIgnoreCase)) return null;
            return CSF.GetStringFromChar(tag, @",");
        }

        void SetControlValue(Control ctrl, object value)
        {
            // A null column arrives as DBNull and becomes empty text, which blanks a plain text
            // box and leaves a picker unchanged.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            double number;
            DateTime date;

            // This needs both a format and a numeric value: "2.5" with format "0.00" shows "2.50",
            // while a non-numeric value falls through to plain text.
            if (ctrl is TextBox && !string.IsNullOrEmpty(ctrl.AccessibleDescription)
                && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                ctrl.Text = number.ToString(ctrl.AccessibleDescription, CultureInfo.InvariantCulture);
            }
            else if (ctrl is DateTimePicker)
            {
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) ((DateTimePicker)ctrl).Value = date;
            }
            else if (ctrl is ComboBox)
            {
                int index = ((ComboBox)ctrl).FindStringExact(text);
                if (index >= 0) ((ComboBox)ctrl).SelectedIndex = index;
            }
            else
            {
                ctrl.Text = text;
            }
        }

        public void SetDefaultValuesToControls(Control MyContainer, string conStr, string table)
        {
            DataTable DT = GetDataTable(conStr, "select COLUMN_NAME, COLUMN_DEFAULT from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME='" + table + "'");

            foreach (Control ctrl in MyContainer.Controls)
            {
                string field = GetTagField(ctrl, table);
                if (field == null) continue;

                // AccessibleDescription is the fallback when the column has no default; a control
                // with neither is left alone below.
                string defValue = ctrl.AccessibleDescription;
                foreach (DataRow row in DT.Rows)
                {
                    // A later matching row overrides an earlier one.
                    if (string.Equals(row["COLUMN_NAME"].ToString(), field, StringComparison.OrdinalIgnoreCase) && row["COLUMN_DEFAULT"] != DBNull.Value)
                    {
                        // SQL Server writes ((0)) and (N'abc'), the stand-in (0) and 'abc'
                        defValue = row["COLUMN_DEFAULT"].ToString().Trim('(', ')');
                        if (defValue.StartsWith("N'")) defValue = defValue.Substring(1);
                        // For example, (N'it''s') trims to N'it''s', loses the N, then loses its
                        // outer quotes, and the doubled quote becomes one, giving it's.
                        if (defValue.StartsWith("'")) defValue = defValue.Substring(1, defValue.Length - 2).Replace("''", "'");
                    }
                }
                if (defValue != null) SetControlValue(ctrl, defValue);
            }
        }

        public void GetDbValuesToContainerControls(Control MyContainer, string conStr, string table, string condStr)
        {
            DataTable DT = GetDataTable(conStr, "select * from " + table + " " + condStr);
            // Only the first returned row is used; with no rows, the controls keep what they show.
            if (DT.Rows.Count == 0) return;

            foreach (Control ctrl in MyContainer.Controls)
            {
                string field = GetTagField(ctrl, table);
                if (field != null && DT.Columns.Contains(field)) SetControlValue(ctrl, DT.Rows[0][field]);
            }
        }

        public int GetLastValuePlusOne(string conStr, string table, string field, string condStr)
        {
            // condStr follows the table with no space, so it must start with one. A max over no
            // rows is NULL, which gives 1, while codes 3 and 7 give 8.
            object lastValue = GetDataTable(conStr, "select max(" + field + ") from " + table + condStr).Rows[0][0];
            return lastValue == DBNull.Value ? 1 : Convert.ToInt32(lastValue) + 1;
        }

        public bool CheckIfTableHasRowsByCondition(SqlConnection cn, string table, string cond)
        {
            SqlCommand cmd = new SqlCommand("select count(*) from " + table + " where " + cond, cn);
            // The caller's connection is opened here and closed even on failure, so cn must be
            // closed on entry; cond carries no "where".
            cn.Open();
            try
            {
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
            finally
            {
                cn.Close();
            }
        }

        public void UpdateFieldsFromContainer(Control MyContainer, string conStr, string table, bool ShowErrorMessage, string condStr, string action)
        {
            string fields = "", values = "", sets = "";

            foreach (Control ctrl in MyContainer.Controls)
            {
                string field = GetTagField(ctrl, table);
                if (field == null) continue;

                // Dates go out as culture-independent ISO text, and every other control gives its
                // Text, so the server converts numbers such as '12.50'.
                string value = ctrl is DateTimePicker
                    ? ((DateTimePicker)ctrl).Value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) : ctrl.Text;
                // Doubling the quotes writes Dan's as 'Dan''s'.
                value = "'" + value.Replace("'", "''") + "'";
                string comma = fields == "" ? "" : ",";
                fields += comma + field;
                values += comma + value;
                sets += comma + field + "=" + value;
            }

            string sqlStr = "update " + table + " set " + sets + " " + condStr;
            // Any action other than "Insert" gives an UPDATE limited by condStr, which must
            // include its own "where".
            if (action == "Insert") sqlStr = "insert into " + table + " (" + fields + ") values (" + values + ")";

            SqlConnection cn = new SqlConnection(conStr);
            try
            {
                cn.Open();
                new SqlCommand(sqlStr, cn).ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                // Without ShowErrorMessage the SqlException reaches the caller; with it, the
                // message is shown right to left and the method returns normally.
                if (!ShowErrorMessage) throw;
                MessageBox.Show(ex.Message, "שגיאה", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            finally
            {
                cn.Close();
            }
        }
    }
}
