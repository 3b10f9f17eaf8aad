/*
 * Builds an add-or-edit dialog for one row of a database table, with its fields made from the
 * columns that a select query returns. The constructor runs that query and, for each shown column,
 * puts a label and an input into groupBox1, tagging each input "table,column". When the form
 * loads, initForm fills in default values, loads the existing row for "Up" and sets the key field.
 * The OK button checks for a duplicate key when adding and then passes groupBox1 to ClassDB to
 * insert or update. MainCode and MainCodeField, if set before Load, add a second match condition
 * to every query.
 */
using System;
using System.Data;
using System.Globalization;

using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;

using SlimControls;
using SlimGrid;
using SlimStrings;
using SlimWinForms;

namespace SlimDbFunc
{
    public partial class FormTableRowAddUp : Form
    {
        #region Class variables
        /// <summary>
        /// Its connection string is set in the constructor before CreateFieldsControlsFromTable
        /// fills the schema table through it.
        /// </summary>
        SqlConnection CN = new SqlConnection();
        ClassGrids CG;
        ClassDB CDB = new ClassDB();
        ClassWinForms CWF = new ClassWinForms();
        ClassControlString CCS = new ClassControlString();
        ClassStringFunc CSF=new ClassStringFunc();
        string ConStr = "";

        /// <summary>
        /// Expected to be "Add" or "Up". Any other value loads no row and makes the OK button
        /// neither insert nor update, but it still returns OK.
        /// </summary>
        string MyAction = "";
        string MyTable = "";
        /// <summary>
        /// Only the columns of this query's result (names and types) decide which inputs are built.
        /// The fetched rows are not read.
        /// </summary>
        string SelectStr = "";
        string KeyField = "";
        /// <summary>
        /// Identifies the row to load and update in "Up" mode, and is handed back through
        /// DestKeyVal.
        /// </summary>
        int KeyValue = 0;

        /// <summary>
        /// Colour swatch under the "Color" combo. Its back colour follows the combo's selected
        /// item.
        /// </summary>
        Label LabelColorDisplay;

        /// <summary>
        /// When MainCode is not -1, every select, key lookup and update also matches
        /// MainCodeField=MainCode. Both must be set before the form loads, because initForm reads
        /// them.
        /// </summary>
        public string MainCodeField = "";
        public short MainCode = -1;

        /// <summary>
        /// Set to KeyValue when OK is pressed. In "Add" mode this is the constructor's keyval, not
        /// the key typed in the box.
        /// </summary>
        public int DestKeyVal { get; set; }
        #endregion

        /// <summary>
        /// Lang and the three logo arguments are only passed on to ClassGrids.
        /// </summary>
        public FormTableRowAddUp(string Lang, string logotext, byte[] logoimagedata, string logooption, string constr,
           string table,string selectStr, string keyfield, int keyval, string action, string kindname)
        {
            InitializeComponent();            
            ConStr = constr; CN.ConnectionString = ConStr;
            CWF.FormStyleDialog1(this);
            MyTable = table;SelectStr = selectStr;
            KeyField = keyfield;KeyValue = keyval;MyAction = action;            
            labelKindName.Text = kindname;
            this.Text = "הוספה/עדכון " + kindname;
            // The inputs are built here, before Load, so initForm and the ClassDB calls can find
            // them in groupBox1. The form also grows taller by one label height for each shown
            // column.
            CreateFieldsControlsFromTable(MyTable, groupBox1);
            CG=new ClassGrids(Lang, logotext, logoimagedata, logooption);
        }

        void initForm()
        {
            // Defaults go in first, so in "Up" mode the stored values loaded below overwrite them.
            CDB.SetDefaultValuesToControls(groupBox1, ConStr,MyTable);

            if (MainCode != -1)
            {
                // The hidden label is tagged in the same "table,column" form as the generated
                // inputs, and its text carries the MainCode value.
                label_MainCode.Tag = MyTable + "," + MainCodeField;
                label_MainCode.Text = MainCode.ToString();
            }

            if (MyAction == "Add")
            {
                labelAction.Text = "הוספה";
            }

            if (MyAction == "Up")
            {
                labelAction.Text = "עדכון";
                // Example: KeyField "Code", KeyValue 5, MainCodeField "Kind" and MainCode 2 give
                // "where (Code=5) And (Kind=2)".
                string condStr = "where (" + KeyField + "=" + KeyValue + ")";

                if (MainCode != -1)
                {
                    condStr = condStr + " And (" + MainCodeField + "=" + MainCode + ")";
                }

                CDB.GetDbValuesToContainerControls(groupBox1, ConStr, MyTable, condStr);
            }
             
            // Runs last, so the generated key for "Add" replaces any default value put in the key
            // box.
            SetKeyFieldVal(groupBox1);
        }
        #region Add Controls to groupbox
        /// <summary>
        /// The MyTable parameter hides the field of the same name. The constructor passes the same
        /// value.
        /// </summary>
        void CreateFieldsControlsFromTable(string MyTable, Control MyContainer)
        {
            DataTable DT = new DataTable();

            SqlDataAdapter DA = new SqlDataAdapter(SelectStr, CN);
            DA.Fill(DT);

            string RecName = "";
            string RecType = "";
            string RecNoEdit="";

            CN.Open();

            // The vertical position of the next row. It starts at 20 px and moves down after each
            // shown column.
            int YCoord = 20;
            // Labels are right-aligned against the container's right edge, and each input sits
            // directly to the left of its label, to suit the right-to-left layout.
            int LabelWidth = MyContainer.Width;

            // The arrays are indexed by column position, so skipped columns leave null slots.
            Label[] lbl = new Label[DT.Columns.Count];
            Control[] ctrl = new Control[DT.Columns.Count];
            ComboBox[] combo = new ComboBox[DT.Columns.Count];

            for (int i = 0; i < DT.Columns.Count; i++)
            {
                RecName = DT.Columns[i].ColumnName;
                RecNoEdit = "";

                // Example: "NoEdit_Price" gives RecNoEdit "Price", and the column is skipped. A
                // column named exactly "NoEdit_" is not longer than 7 characters, so it is still
                // shown.
                if (RecName.Length > 7)
                {
                    if (RecName.Substring(0, 7) == "NoEdit_")
                    {
                        RecNoEdit = RecName.Substring(7, RecName.Length - 7);
                    }
                }
                
                // RECNUM is skipped whatever its case, as is any column marked NoEdit_.
                if (RecName.ToUpper() != "RECNUM" && RecNoEdit == "")
                {
                    lbl[i] = new Label();
                    lbl[i].Name = "lbl_" + RecName;
                    lbl[i].Text = CCS.GetColDisplay(RecName) + "  ";
                    lbl[i].TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                    lbl[i].Top = YCoord;
                    lbl[i].Left = LabelWidth - lbl[i].Width;
                    lbl[i].Visible = true;
                    MyContainer.Controls.Add(lbl[i]);

                    // Type.ToString gives the full type name, for example "System.Int32", which is
                    // what the cases below match.
                    RecType = DT.Columns[i].DataType.ToString();

                    switch (RecType)
                    {
                        case "System.String":
                            // Only a column named exactly "Color" (same case) gets the colour
                            // combo. Any other string column gets a 200 px text box.
                            if (RecName != "Color")
                            {
                                ctrl[i] = new TextBox();   //TextBox
                                ctrl[i].Name = "txtbox_" + RecName;
                                TextBox txtboxSt = (TextBox)ctrl[i];
                                txtboxSt.RightToLeft = RightToLeft.Yes;
                                txtboxSt.TextAlign = HorizontalAlignment.Left;
                                txtboxSt.Width = 200;
                            }
                            else if (RecName == "Color")
                            {
                                combo[i] = new ComboBox();      //combobox
                                combo[i].Name = "combo_color_" + RecName;
                                ComboBox cmboboxClrs = combo[i];
                                cmboboxClrs.Width = 200;
                                // Owner drawing lets cmbboxClr_DrawItem paint a swatch next to
                                // each colour name.
                                cmboboxClrs.DrawMode = DrawMode.OwnerDrawFixed;
                                CWF.FillComboWithColors(cmboboxClrs);
                                CWF.SelectColorIndexFromName(cmboboxClrs, "White");
                                combo[i].DrawItem += new DrawItemEventHandler(cmbboxClr_DrawItem);
                                combo[i].SelectedIndexChanged += new EventHandler(cmbboxColor_SelectedIndexChanged);

                                // The swatch is 10 px high and as wide as the combo. It is placed
                                // under the combo once the combo's position is known.
                                LabelColorDisplay = new Label();
                                LabelColorDisplay.Name="lblColorDisplay_"+RecName;
                                LabelColorDisplay.Width=combo[i].Width;
                                LabelColorDisplay.Height=10;
                                LabelColorDisplay.Visible=true;
                            }
                            break;

                        case "System.Int16":
                        case "System.Int32":
                        case "System.Int64":
                            ctrl[i] = new TextBox();   //TextBox
                            ctrl[i].Name = "txtbox_" + RecName;
                            TextBox txtboxNo = (TextBox)ctrl[i];
                            txtboxNo.AccessibleDescription = "0";
                            txtboxNo.RightToLeft = RightToLeft.No;
                            txtboxNo.TextAlign = HorizontalAlignment.Right;
                            txtboxNo.Width = 60;
                            break;

                        case "System.Double":
                        case "System.Float":
                            ctrl[i] = new TextBox();   //TextBox
                            ctrl[i].Name = "txtbox_" + RecName;
                            TextBox txtboxFl = (TextBox)ctrl[i];
                            txtboxFl.AccessibleDescription = "0.00";
                            txtboxFl.RightToLeft = RightToLeft.No;
                            txtboxFl.TextAlign = HorizontalAlignment.Right;
                            txtboxFl.Width = 90;
                            break;

                        case "System.DateTime":
                            ctrl[i] = new DateTimePicker();    //DateTimePicker
                            ctrl[i].Name = "dtpicker_" + RecName;
                            DateTimePicker DTPDate = (DateTimePicker)ctrl[i];
                            DTPDate.RightToLeft = RightToLeft.No;
                            DTPDate.Value = DateTime.Now;
                            DTPDate.Format = DateTimePickerFormat.Short;
                            DTPDate.Width = 110;
                            break;

                        // Other column types, such as System.Decimal, get a 100 px right-to-left
                        // text box.
                        default:
                            ctrl[i] = new TextBox();   //TextBox
                            ctrl[i].Name = "txtbox_" + RecName;
                            TextBox txtboxDe = (TextBox)ctrl[i];
                            txtboxDe.RightToLeft = RightToLeft.Yes;
                            txtboxDe.TextAlign = HorizontalAlignment.Right;
                            txtboxDe.Width = 100;
                            break;
                    }

                    if (RecName != "Color")
                    {
                            // The key lookups below compare KeyField with the column name that
                            // GetStringFromChar takes from this tag.
                            ctrl[i].Tag = MyTable + "," + RecName;
                            ctrl[i].Top = YCoord;
                            // Example: a 305 px container and a label of the default 100 px width
                            // put the label at Left 205, so a 200 px text box lands at Left 5.
                            ctrl[i].Left = lbl[i].Left - ctrl[i].Width;
                            ctrl[i].Visible = true;
                            MyContainer.Controls.Add(ctrl[i]);
                    }
                    else if (RecName == "Color")
                    {
                        combo[i].Tag = MyTable + "," + RecName;
                        combo[i].Top = YCoord;
                        combo[i].Left = lbl[i].Left - combo[i].Width;
                        combo[i].Visible = true;
                        MyContainer.Controls.Add(combo[i]);

                        LabelColorDisplay.Top=combo[i].Top+combo[i].Height;
                        LabelColorDisplay.Left=combo[i].Left;
                        LabelColorDisplay.Visible=true;
                        MyContainer.Controls.Add(LabelColorDisplay);
                        // The Color row adds the 10 px swatch plus 30 px of spacing before the
                        // usual step. With a 23 px label that is 68 px in all.
                        YCoord = YCoord + LabelColorDisplay.Height + 30;
                    }

                    YCoord = YCoord + lbl[i].Height +5;
                    // The group box fills the space between the two panels, so growing the form
                    // gives it room for each new row.
                    this.Height = this.Height + lbl[i].Height;
                }
            }

            if (CN.State == ConnectionState.Open) CN.Close();

        }
        #endregion

        /// <summary>
        /// Draws each colour name in black with a swatch 110 px to its right. An index of -1 (no
        /// item) draws nothing.
        /// </summary>
        void cmbboxClr_DrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;

            if (e.Index >= 0)
            {
                string n = ((ComboBox)sender).Items[e.Index].ToString();
                Font f = new Font("Arial", 9, FontStyle.Regular);
                // Color.FromName gives a transparent colour for a name it does not know, so the
                // swatch would show nothing.
                Color c = Color.FromName(n);
                Brush b = new SolidBrush(c);

                g.DrawString(n, f, Brushes.Black, r.X, r.Top);
                g.FillRectangle(b, r.X+110, r.Y+5, r.Width - 10, r.Height-10);
            }
        }

        void cmbboxColor_SelectedIndexChanged(Object sender, EventArgs e){
            ComboBox SenderCombo=(ComboBox)sender;
            string colorname=SenderCombo.SelectedItem.ToString();
            LabelColorDisplay.BackColor=Color.FromName(colorname);
        }
        #region Set Key Field
        /// <summary>
        /// Finds the first TextBox whose tagged column equals KeyField, ignoring case. In "Add"
        /// mode it fills in the next free key. Otherwise it disables the box, because the update
        /// matches the row by the original KeyValue.
        /// </summary>
        void SetKeyFieldVal(Control MyContainer)
        {
            foreach (Control field in MyContainer.Controls)
            {
                if (field is TextBox)
                {
                    TextBox txbField = (TextBox)field;
                    if (txbField.Tag != null)
                    {
                        string fulltag = txbField.Tag.ToString();
                        string fieldname = CSF.GetStringFromChar(fulltag, @",");
                        if (fieldname.ToUpper() == KeyField.ToUpper())
                        {
                            if (MyAction == "Add")
                            {
                                string condStr="";
                                if (MainCode != -1)
                                {
                                    // GetLastValuePlusOne takes a whole clause here, for example "
                                    // Where Kind=2", unlike CheckIfKeyValExists, which appends "
                                    // And ..." after the key test.
                                    condStr = condStr + " Where " + MainCodeField + "=" + MainCode;
                                }
                                int lastval=CDB.GetLastValuePlusOne(ConStr,MyTable, KeyField,condStr);
                                txbField.Text = lastval.ToString();
                            }
                            else
                            {
                                txbField.Enabled = false;
                            }
                            break;
                        }
                    }
                }
            }   
        }
        /// <summary>
        /// Returns true only in "Add" mode, when the key box holds an integer and a row with that
        /// key (and MainCode) already exists. Text that is not an integer stops the search and
        /// returns false.
        /// </summary>
        bool CheckIfKeyValExists(Control MyContainer)
        {
            bool result = false;
            SqlConnection cnct = new SqlConnection(ConStr);
            foreach (Control field in MyContainer.Controls)
            {
                if (field is TextBox)
                {
                    TextBox txbField = (TextBox)field;
                    if (txbField.Tag != null)
                    {
                        string fulltag = txbField.Tag.ToString();
                        string fieldname = CSF.GetStringFromChar(fulltag, @",");
                        if (fieldname.ToUpper() == KeyField.ToUpper())
                        {
                            if (MyAction == "Add")
                            {
                                string condStr = "";

                                if (MainCode != -1)
                                {
                                    condStr = condStr + " And " + MainCodeField + "=" + MainCode;
                                }

                                long keyNumber;
                                if (!long.TryParse(txbField.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out keyNumber))
                                {
                                    break;
                                }

                                // Example: key text "12" and MainCode 2 give "Code=12 And Kind=2".
                                // Formatting with the invariant culture writes the number without
                                // group separators.
                                if (CDB.CheckIfTableHasRowsByCondition(cnct, MyTable, KeyField + "=" + keyNumber.ToString(CultureInfo.InvariantCulture) + condStr) == true)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region Set Button Events
        private void button2_Click(object sender, EventArgs e)
        {
            // Closing without setting DialogResult gives a modal caller Cancel.
            Close();
        }
        private void button1_Click(object sender, EventArgs e)
        {
            if (MyAction == "Add")
            {
                // On a duplicate key the dialog stays open, so the user can change the key and
                // press OK again.
                if (CheckIfKeyValExists(groupBox1) == true)
                {
                    MessageBox.Show("ערך מפתח קיים ! נסה/י לשנות ערך מפתח.", "ערך מפתח", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    return;
                }
                else
                {
                    // An insert needs no condition. ClassDB takes the values from the tagged
                    // controls in groupBox1.
                    CDB.UpdateFieldsFromContainer(groupBox1, ConStr, MyTable, true, "", "Insert");
                }
            }
            else if (MyAction == "Up")
            {
                // Same condition that initForm used, so the row updated is the row that was
                // loaded.
                string condStr = "where (" + KeyField + "=" + KeyValue + ")";

                if (MainCode != -1)
                {
                    condStr = condStr + " And (" + MainCodeField + "=" + MainCode + ")";
                }

                CDB.UpdateFieldsFromContainer(groupBox1, ConStr, MyTable, true, condStr, "Update");
            }

            this.DestKeyVal = KeyValue;
            // Setting DialogResult closes a modal form and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }
        private void FormTableRowAddUp_Load(object sender, EventArgs e)
        {
            // Runs initForm on Load, after the constructor has built every input.
            initForm();
        }
        #endregion
    }
}
