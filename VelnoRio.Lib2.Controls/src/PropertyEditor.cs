using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Resources;

namespace VelnoRio.Lib2.Controls
{
    [Designer(typeof(PropertyEditorDesigner))]
    public class PropertyEditor : System.Windows.Forms.ListView
    {
         /// <summary>
         /// Column captions and the true, false and disabled texts are read from this class's
         /// resources in the constructor.
         /// </summary>
         private System.Resources.ResourceManager resources = new ResourceManager(typeof(PropertyEditor));

        //Usati per la dimensione dei controlli 
        private int   chValuePercent   = 20; 

        //Messaggi di errore per i validatori
        private string intErrMsg      = string.Empty;  
        private string floatErrMsg    = string.Empty;  
        private string genErrMsg      = string.Empty;  

        //Altre variabili utilizzati dalla classe
        private int   itemIndex       = -1;
        /// <summary>
        /// The row being edited. It is set by HandlesMouseClick, and the editor handlers,
        /// TextSetValue and WndProc all read it, so it must be set before any editor is shown.
        /// </summary>
        private ListViewItem li       = null;
        /// <summary>
        /// Set by RaiseOnError. The next Click only clears it and returns, so the click that
        /// follows an error message does not open a new editor.
        /// </summary>
        private bool  error           = false;
        /// <summary>
        /// X and Y are the last MouseDown position. Click carries no coordinates, so
        /// HandlesMouseClick uses these for the column hit test and for GetItemAt.
        /// </summary>
        private int   X;
        private int   Y;
        private int   lvY;
        private string subItemText;
        /// <summary>
        /// Column index found by the hit test. Only 1 (the value column) opens an editor, and it is
        /// also the subitem that gets written back.
        /// </summary>
        private int   subItemSelected;

        //Colonne della ListView
        private ColumnHeader chName;
        private ColumnHeader chValue;

        //Usata per i controlli TextBox, ComboBox, NumUpDown 
        //e DateTimePiker
        private TextBox          editBox = new TextBox();
        private NumericUpDown    nudBox  = new NumericUpDown();
        private ComboBox         boolBox = new ComboBox();
        private DateTimePicker   dateBox = new DateTimePicker();

        //VB6 - Uso per i messaggi (Si) e (No) in Textualizzazione del valore Booleano
        private string textTrue  = string.Empty ;
        private string textFalse = string.Empty ;
        private string textDisabled  = string.Empty ;

        private const int WM_PAINT = 0x000F; 

		// PInvoke declaration for SendMessage
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wPar, IntPtr lPar);

        #region Eventi e proprietà
        //Evento usato per uscire dal controllo
        public event EventHandler OnEsc;
        //Evento usato quando ci sono errori nell'inserimento di un valore in un item (non valido)
        public event EventHandler OnErrorValidate;
        //Evento usato quando viene modificato un valore
        public event EventHandler OnChangedValue;
        //evento usato per cancellare i controlli di inserimento dopo che si utilizza il tool (click su cornice, ridimensionamento)
        public event EventHandler OnBeginEdit;
        //evento usato per modificare i controlli di inserimento dopo la termine modalità edit
        public event EventHandler OnEndEdit;
        #endregion
      
        #region Costruttori e metodi
        /// <summary>
        /// Builds two columns with no header, one row per setting, and creates the four hidden
        /// in-place editors as child controls of the list.
        /// </summary>
        public PropertyEditor()
        {

            // Set text values from resource
            textTrue  = resources.GetString("pe.True");
            textFalse = resources.GetString("pe.False");
            textDisabled = resources.GetString("pe.Disabled");

            chName  = new ColumnHeader();
            chValue = new ColumnHeader();
       
            // Aggiunta delle colonne della ListView
            this.Columns.AddRange(new ColumnHeader[] { chName, chValue });

            //Change Properies value
            this.Dock             = DockStyle.None;
            this.FullRowSelect    = true;
            this.Name             = "listView1";
            this.Size             = new System.Drawing.Size(0, 0);
            this.TabIndex         = 0;
            this.View             = View.Details;
            this.MultiSelect      = false;
            this.HeaderStyle      = ColumnHeaderStyle.None;
            
            // Connect the event handlers.
            MouseDown += new MouseEventHandler(this.HandlesMouseDown);
            Click += new EventHandler(this.HandlesMouseClick);

            // Create the columnHeaders.
            chName.Text = resources.GetString("ch.Name");
            chName.Width = 100;
            chValue.Text = resources.GetString("ch.Value");
            chValue.Width = 100;

            //Setting handles to event of Edit controls
            //-----------------------------------
            //TextBox event handles
            editBox.Size = new Size(0, 0);
            editBox.Location = new System.Drawing.Point(0, 0);
            // Each editor is a child of the ListView, so its Location is in list client
            // coordinates, the same space as item Bounds.
            this.Controls.AddRange(new Control[] { editBox });
            this.editBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextKeyPress);
            // usato per uscire dal controllo di editing saltando a "fuori"
            this.editBox.LostFocus += new EventHandler(FocusOver);
            this.editBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            //-- Change Properies code
            editBox.BackColor       = System.Drawing.Color.LightYellow;
            editBox.BorderStyle     = System.Windows.Forms.BorderStyle.Fixed3D;
            this.editBox.Hide();
            this.editBox.Text       = "";
            
            //NumericUpDown event handles
            nudBox.Size = new Size(0, 0);
            nudBox.Location = new System.Drawing.Point(0, 0);
            this.Controls.AddRange(new Control[] { nudBox });
            // Validated, not ValueChanged, commits the number, so the value is stored only when
            // focus leaves the box and validation passes.
            this.nudBox.CausesValidation = true;
            this.nudBox.Validated += new EventHandler(NudChanged);
            this.nudBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NudKeyPress);
            this.nudBox.Leave +=new EventHandler(FocusOver);
            //-- Change Properies code
            nudBox.BackColor   = System.Drawing.Color.LightYellow;
            nudBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.nudBox.Hide();
            
            //ComboBox event handles
            boolBox.Size = new Size(0, 0);
            boolBox.Location = new System.Drawing.Point(0, 0);
            boolBox.CausesValidation = true;
            this.Controls.AddRange(new Control[] { boolBox });
            // SelectionChangeCommitted fires only on a user choice. Setting DataSource or Text
            // from code does not commit a value.
            this.boolBox.SelectionChangeCommitted+=new EventHandler(this.BoolSelected);
            this.boolBox.LostFocus += new System.EventHandler(this.FocusOver);
            this.boolBox.KeyPress += new KeyPressEventHandler(this.BoolKeyPress);
            //-- Change Properies code
            boolBox.BackColor = System.Drawing.Color.LightYellow;
            // DropDownList limits the choice to the entries of the list item, so SelectedValue is
            // always one of its values.
            boolBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.boolBox.Hide();
            
            //DateTimePiker event handles
            dateBox.Size = new Size(0, 0);
            dateBox.Location = new System.Drawing.Point(0, 0);
            this.Controls.AddRange(new Control[] { dateBox });
            this.dateBox.CausesValidation = true;
            this.dateBox.Validated += new EventHandler(DateChanged);
            this.dateBox.Leave += new EventHandler(FocusOver);
            //-- Change Properies code
            dateBox.BackColor = System.Drawing.Color.LightYellow;
            dateBox.Hide();
            //------------------------------------
        }

        //Utilizzato per aggiungere più PropertyEditorItem alla lista
        public void Fill(PropertyEditorItem[] pes)
        {
            foreach (PropertyEditorItem pe in pes)
            {
                this.Add(pe);
            }//foreach PropertyEditorItem pe
        }
        
        //Utilizzato per aggiungere un PropertyEditorItem alla lista
        public void Add(PropertyEditorItem pe)
        {
            ListViewItem item = new ListViewItem(pe.Text);
            switch (pe.Type)
            {
                case PropertyEditorItem.BaseType.List:
                    PropertyEditorListItem list = (PropertyEditorListItem)pe.Value;
                    item.SubItems.Add(list.Text);
                    break;
                case PropertyEditorItem.BaseType.Text:
                    PropertyEditorTextItem text = (PropertyEditorTextItem)pe.Value;
                    item.SubItems.Add(text.Val);
                    break;
                case PropertyEditorItem.BaseType.Numeric:
                    PropertyEditorNumericItem nud = (PropertyEditorNumericItem)pe.Value;
                    item.SubItems.Add(nud.Val.ToString());
                    break;
                case PropertyEditorItem.BaseType.Disabled:
                    PropertyEditorDisabledItem dis = (PropertyEditorDisabledItem)pe.Value;
                    item.SubItems.Add(dis.Val);
                    break;
                case PropertyEditorItem.BaseType.DateTime:
                    PropertyEditorDateTimeItem dt = (PropertyEditorDateTimeItem)pe.Value;
                    // Dates are shown with the item's own format string, the same string the
                    // DateTimePicker gets as CustomFormat when editing.
                    item.SubItems.Add(dt.Val.ToString(dt.Format));
                    break;
                case PropertyEditorItem.BaseType.TimeSpanInput:
                    PropertyEditoTimeSpanItem ts = (PropertyEditoTimeSpanItem)pe.Value;
                    TimeSpan t = ts.Val;
                    // Hours come from TotalHours, so they are not wrapped at 24. For example, 1
                    // day 2 h 5 min 9 s shows as "26:05:09", or "26:05" without seconds.
                    if(ts.SecondsVisible) item.SubItems.Add(string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds));
                    else item.SubItems.Add(string.Format("{0:00}:{1:00}", (int)t.TotalHours, t.Minutes));
                    break;
            }//switch(pe.Type)
            item.Tag = pe;
            item.ImageIndex = pe.IconIndex;
            this.Items.Add(item);
        }
        
        //Metodo utilizzato per impostare lo stato "nascosto" dei controlli di 
        //inserimento dati utilizzati dal componente
        private void HideAll()
        {
            boolBox.Hide();
            editBox.Hide();
            nudBox.Hide();
            dateBox.Hide();
        }

        /// <summary>
        /// Two parts are read as hours:minutes and three as hours:minutes:seconds. For example,
        /// "01:30" becomes 1 h 30 min and "10:00:15" becomes 10 h 15 s. A non-numeric part makes
        /// Convert.ToInt32 throw. A single part makes parse[1] throw, so callers check the text
        /// against the item's RegExp first.
        /// </summary>
        private TimeSpan TimeSpanParse(string text)
        {
            string[] parse = text.Split(':');
            
            if (parse.Length == 2)
                return new TimeSpan(0, Convert.ToInt32(parse[0]), Convert.ToInt32(parse[1]), 0);
            else
                return new TimeSpan(0, Convert.ToInt32(parse[0]), Convert.ToInt32(parse[1]), Convert.ToInt32(parse[2]));
        }
        #endregion

        #region Properies
        //Restituisce un array di PropertyEditorItem che contiene gli item dopo le modifiche fatte dall'utente
        [Browsable(false)]
        public PropertyEditorItem[] EditedItems
        {
            get
            {
                PropertyEditorItem[] array = new PropertyEditorItem[this.Items.Count];
                for (int i = 0; i < this.Items.Count; i++)
                {
                    array[i] = (PropertyEditorItem)Items[i].Tag;
                }//for int i
                return array;
            }//get
        }//EditedItem
        #endregion

        #region Eventi generati dai controlli di inserimento
        //Gestore dell'evento Click del listBox
        public void HandlesMouseClick(object sender, EventArgs e)
        {
            WriteDebug("MouseClick");

            //Questo if serve ad evitare che l'evento sia ripetuto definitivamente
            if (error)//se viene gestito il messaggio di errore esce e resetta il flag
            {
                this.error = false;
                return;
            }//if error

            //Cose da fare quando si seleziona un "Item"
            int X1 = X;
            int width1 = 0;
            int width2 = this.Columns[0].Width;

            // Test the position of the mouse to determine the new control's parent.
            int SubItemsSelected;
            for (SubItemsSelected = 0; SubItemsSelected < this.Columns.Count; SubItemsSelected++)
            {
                // A click exactly on a column edge matches no range.
                if (X1 > width1 && X1 < width2)
                {
                    //siamo all'interno dell ' header scelto ( SubItems[0] o SubItems[1])
                    this.subItemSelected = SubItemsSelected;
                    break;//esce dal for
                }
                else
                {
                    width1 = width2;
                    width2 = width2 + (SubItemsSelected + 1 < this.Columns.Count ? this.Columns[SubItemsSelected + 1].Width : 0);
                }
            }//for i
            //scelto un SubItems[1], quindi abilitato per editing
            if (this.subItemSelected != 1)
            {
            // Clicks on the name column open nothing. subItemSelected keeps its earlier value when
            // no column matched.
            return;//esce dalla macro
            }//if not SubItemsSelected

            //memorizza l'index del Item selezionato
            this.li = this.GetItemAt(this.X, this.Y);
            this.itemIndex = li.Index;
            
            //scelto un SubItems[1], quindi abilitato per editing
            HideAll();
            
            //Cose da fare per attivare il controllo di editing
            //Recupero il contenuto del listview nella cella selezionata
            //Provvede ad abilitare l'editing in funzione del tipo di item
            PropertyEditorItem pe = (PropertyEditorItem)li.Tag;

            //verficare il contenuro della cella di editing
            this.subItemText = li.SubItems[subItemSelected].Text;
            
            //Se item è Disabled esce senza fare nulla
            if (pe.IsDisabled) return;
            
            switch (pe.Type)
            {
                case PropertyEditorItem.BaseType.List:
                    PropertyEditorListItem list = (PropertyEditorListItem)pe.Value;
                    // Binds the list entries by their Text and Value members. BoolSetValue reads
                    // SelectedValue back as a string.
                    this.boolBox.DataSource = list.Items;
                    this.boolBox.DisplayMember = "Text";
                    this.boolBox.ValueMember = "Value";
                    this.boolBox.Size = new Size(chValue.Width, (li.Bounds.Bottom - li.Bounds.Top));
                    int hgtBox;
                    // The editor may be taller than the row. Half the extra height moves it up so
                    // it stays centred. For example, a 21 px box on a 17 px row gives hgtBox 4 and
                    // a 2 px shift. A box shorter than the row is not shifted.
                    if (boolBox.Size.Height - li.Bounds.Height < 0)
                    {
                        hgtBox = 0;
                    }
                    else
                    {
                        hgtBox = boolBox.Size.Height - li.Bounds.Height;
                    }
                    boolBox.Location = new System.Drawing.Point(width1, li.Bounds.Y - (hgtBox / 2));
                    boolBox.Show();
                    boolBox.Text = this.subItemText;
                    boolBox.SelectAll();
                    boolBox.Focus();  
                    break;
                case PropertyEditorItem.BaseType.Numeric:
                    PropertyEditorNumericItem nud = (PropertyEditorNumericItem)pe.Value;
                    nudBox.Size = new Size(chValue.Width, (li.Bounds.Bottom - li.Bounds.Top));
                    int hgtNudBox;
                    if (nudBox.Size.Height - li.Bounds.Height < 0)
                    {
                        hgtNudBox = 0;
                    }
                    else
                    {
                        hgtNudBox = nudBox.Size.Height - li.Bounds.Height;
                    }
                    nudBox.Location = new System.Drawing.Point(width1, li.Bounds.Y - (hgtNudBox / 2));
                    // The item's step, decimal places and limits are copied on every open, because
                    // the one NumericUpDown is shared by all numeric rows.
                    nudBox.Increment = nud.Increment;
                    nudBox.DecimalPlaces = nud.DecimalPlaces;
                    nudBox.Minimum = nud.Minimum;
                    nudBox.Maximum = nud.Maximum;
                    nudBox.CausesValidation = true;
                    nudBox.Show();
                    // NumericUpDown throws when Value is outside Minimum..Maximum. A shown text
                    // out of range raises the error instead, and the box is shown without its
                    // value set or focus.
                    if (Convert.ToDecimal(this.subItemText) > nud.Maximum || Convert.ToDecimal(this.subItemText) < nud.Minimum)
                    {
                        this.RaiseOnError();
                    }
                    else
                    {
                        nudBox.Value = Convert.ToDecimal(this.subItemText);
                        nudBox.Focus();
                    }//if contenuto del subitems[1] entro il range
                    break;
                case PropertyEditorItem.BaseType.DateTime:
                    PropertyEditorDateTimeItem date = (PropertyEditorDateTimeItem)pe.Value;
                    dateBox.Size = new Size(chValue.Width, (li.Bounds.Bottom - li.Bounds.Top));
                    int hgtDateBox;
                    if (dateBox.Size.Height - li.Bounds.Height < 0)
                    {
                        hgtDateBox = 0;
                    }
                    else
                    {
                        hgtDateBox = dateBox.Size.Height - li.Bounds.Height;
                    }
                    dateBox.Location = new System.Drawing.Point(width1, li.Bounds.Y - (hgtDateBox / 2));
                    dateBox.Format = DateTimePickerFormat.Custom;
                    dateBox.CustomFormat = date.Format;
                    dateBox.Show();
                    // Date, numeric and list editors take the item's stored value. The text editor
                    // takes the cell text.
                    dateBox.Value = date.Val;
                    dateBox.Focus();  
                    break;
                case PropertyEditorItem.BaseType.Text: case PropertyEditorItem.BaseType.TimeSpanInput:
                    // Turned back on at each open, because ESC switches it off to skip validation.
                    editBox.CausesValidation = true;
                    editBox.Size = new Size(chValue.Width, (li.Bounds.Bottom - li.Bounds.Top));
                    int hgtTextBox;
                    if (editBox.Size.Height - li.Bounds.Height < 0)
                    {
                        hgtTextBox = 0;
                    }
                    else
                    {
                        hgtTextBox = editBox.Size.Height - li.Bounds.Height;
                    }
                    editBox.Location = new System.Drawing.Point(width1, li.Bounds.Y - (hgtTextBox / 2));
                    this.editBox.Show();
                    this.editBox.Text = subItemText;
                    this.editBox.SelectAll();
                    if (pe.Value is PropertyEditorTextItem)
                    {
                        PropertyEditorTextItem text = (PropertyEditorTextItem)pe.Value;
                        editBox.MaxLength = text.MaxLength;
                    }
                    else if (pe.Value is PropertyEditoTimeSpanItem)
                    {
                        // Eight characters fit the longest "hh:mm:ss" form.
                        editBox.MaxLength = 8;
                    }
                    editBox.Focus();
                    break;
            }
            //Evento di cancellazione controlli di editing
            if (OnBeginEdit!=null)
                OnBeginEdit(this, new EventArgs());
        }

        //------------------------------------
        public void HandlesMouseDown(object sender, MouseEventArgs e)
        {
            WriteDebug("MouseDown");

            ListViewItem li = this.GetItemAt(e.X, e.Y);
            this.X = e.X;
            this.Y = e.Y;
            if (li != null)
            {
                this.lvY = li.Bounds.Top;
            }//if li
        }
        //------------------------------------
	
	    //Evento di HOVER  positioning
        private void FocusOver(object sender, EventArgs e)
        {
            WriteDebug("FocusOver");
            HideAll();
            this.Focus();
            //Raising
            if (OnEndEdit != null)
                OnEndEdit(this, new EventArgs());
        }
        #endregion

        #region Eventi degli editControl 1) TEXTBOX
        //Event KeyPress of TextBox control
        private void TextKeyPress(object sender, KeyPressEventArgs e)
        {
            PropertyEditorItem pe = (PropertyEditorItem)li.Tag;

            if (e.KeyChar == 13)//ENTER PRESSED
            {
                if (TextSetValue(pe))
                {
                    this.editBox.Hide();
                    // Moving focus to the list also fires Validating on the box, which runs
                    // TextSetValue a second time and raises OnChangedValue.
                    this.Focus();
                }
            }//if enter pressed
            else if (e.KeyChar == 27)//ESC PRESSED
            {
                // Turning off validation before focus moves keeps TextValidating from storing the
                // cancelled text.
                this.editBox.CausesValidation = false;
                this.editBox.Hide();
                this.Focus();
                this.RaiseOnEsc();
            }//if ESC pressed
            else if (e.KeyChar == 8 || e.KeyChar == 37 || e.KeyChar == 39)// BACKSPACE, (%) or (') PRESSED
            {}
            else if (e.KeyChar == 3)//CTRL + C PRESSED
            {}
            else if (pe.Value is PropertyEditorTextItem)
            {
                PropertyEditorTextItem text = (PropertyEditorTextItem)pe.Value;
                if (text.IsNumeric)
                {
                    string cnvStr = Convert.ToString(e.KeyChar);
                    // Each typed character is tested on its own, not the whole text.
                    if (!text.RegExpNum.IsMatch(cnvStr))
                    {
                        // Handled drops the character from the box.
                        e.Handled = true;
                    }//if cnvStr
                }//if text.IsNumeric
            }//if editBox.KeyPress
        }//TextKeyPress
        
        //Event Validating of TextBox control
        private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WriteDebug("TextValidating");
            PropertyEditorItem pe = (PropertyEditorItem)li.Tag;
            if (this.TextSetValue(pe))
            {
                //Raising
                this.RaiseOnChangedValue();
            }
            else//if not TextSetValue(pe)
            {
                if (this.itemIndex > -1 && this.itemIndex < this.Items.Count)
                {
                    this.Items[this.itemIndex].Selected = true;
                    this.editBox.Show();
                    this.editBox.Focus();
                }//if li.Index
            }//if not TextSetValue(pe)
        }//TextValidating
        
        //Method for inserting a tbc string value into PropertyEditorItem
        private bool TextSetValue(PropertyEditorItem pe)
        {
            if (pe.Value is PropertyEditorTextItem)
            {
                PropertyEditorTextItem text = (PropertyEditorTextItem)pe.Value;
                // Empty text is accepted only when the item allows null. It then skips every other
                // check and stores the empty string.
                if (editBox.Text.Length <= 0 && !text.IsNull)
                {
                    //Raising error event in view of (field can't be NULL)
                    this.RaiseOnError();
                    return false;
                }
                else if (editBox.Text.Length > 0 && !text.RegExp.IsMatch(this.editBox.Text, 0))
                {
                    //Raising error event in view of (input invalid charcter)        
                    this.RaiseOnError();
                    return false;
                }
                else if (text.IsNumeric)
                {
                    try
                    {
                        if (text.IsDecimal)
                        {
                            decimal val = decimal.Parse(editBox.Text);
                            if (val < text.MinValD|| val > text.MaxValD)
                            {
                                //Raising error event in view of (min or max) value error
                                this.RaiseOnError();
                                return false;
                            }//if val > text.MinVal||val < text.MinVal
                        }//if text.IsDecimal
                        else
                        {
                            double val = double.Parse(editBox.Text);
                            if (val < text.MinVal || val > text.MaxVal)
                            {
                                //Raising error event in view of (min or max) value error
                                this.RaiseOnError();
                                return false;
                            }//if val>text.MinVal||val<text.MinVal
                        }//if text.IsDecimal else
                    }
                    catch
                    {
                        //Raising error event in view of (NOT NUMERIC) value error
                        this.RaiseOnError();
                        return false;
                    }//try-catch
                }//if text.IsNumeric
                //set item value
                text.Val = editBox.Text;
                //set subitem Text
                this.li.SubItems[subItemSelected].Text = editBox.Text; 
            }
            else if (pe.Value is PropertyEditoTimeSpanItem)
            {
                PropertyEditoTimeSpanItem time = (PropertyEditoTimeSpanItem)pe.Value;
                // A duration may never be empty, whatever the item says.
                if (editBox.Text.Length <= 0)
                {
                    //Raising error event in view of (field can't be NULL)
                    this.RaiseOnError();
                    return false;
                }
                else if (!time.RegExp.IsMatch(this.editBox.Text, 0))
                {
                    //Raising error event in view of (input invalid charcter)        
                    this.RaiseOnError();
                    return false;
                }
                else
                {
                    TimeSpan value = TimeSpanParse(editBox.Text);
                    // Out-of-range durations are clamped, not rejected. For example, "30:00" with
                    // MaxValue 24 h stores 24 h and shows "24:00".
                    if (TimeSpan.Compare(value, time.MinValue) < 0) time.Val = time.MinValue;
                    else if (TimeSpan.Compare(value, time.MaxValue) > 0) time.Val = time.MaxValue;
                    else time.Val = TimeSpanParse(editBox.Text);
                    if(time.SecondsVisible)
                        li.SubItems[subItemSelected].Text = string.Format("{0:00}:{1:00}:{2:00}", (int)time.Val.TotalHours, time.Val.Minutes, time.Val.Seconds);
                    else
                        li.SubItems[subItemSelected].Text = string.Format("{0:00}:{1:00}", (int)time.Val.TotalHours, time.Val.Minutes);
                }
            }
            return true;
        }//TextSetValue
        #endregion

        #region NUMERIC text box
        //Event ValueChanged of NumericUpDown control
        private void NudChanged(object sender, EventArgs e)
        {
            decimal val = nudBox.Value;
            PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndex].Tag;
            pe.ChangeValue(val);
            this.li.SubItems[subItemSelected].Text = val.ToString();
            //Raising
            this.RaiseOnChangedValue();
        }//NudChanged

        //Event KeyPress of NumericUpDown control
        private void NudKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)//ESC PRESSED
            {
                this.nudBox.CausesValidation = false;
                this.nudBox.Hide();
                return;
            }//if ESC pressed

            if (e.KeyChar == 13)//ENTER PRESSED
            {
                decimal val = nudBox.Value;
                this.li.SubItems[subItemSelected].Text = val.ToString();
                this.nudBox.Hide();
            }//if enter pressed
        }//NudKeyPress
        #endregion

        #region DATE TIME piker
        //Event ValueChanged of DateTimePicker control
        private void DateChanged(object sender, EventArgs e)
        {
            DateTime val = dateBox.Value;
            PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndex].Tag;
            pe.ChangeValue(val);
            this.li.SubItems[subItemSelected].Text = val.ToString(((DateTimePicker)sender).CustomFormat);
            //Raising
            this.RaiseOnChangedValue();
        }//DateChanged
        #endregion

        #region BOOL MANAGING (combo box) 
        //Event KeyPress of ComboBox control
        private void BoolKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)//ESC PRESSED
            {
                this.boolBox.Hide();
                return;
            }//if ESC pressed

            if (e.KeyChar == 13)//ENTER PRESSED
            {
                this.BoolSetValue();
                this.boolBox.Hide();
            }//if enter pressed
        }//BoolKeyPress

        //Event SelectionChangeCommitted of ComboBox control 
        private void BoolSelected(object sender, EventArgs e)
        {
            this.BoolSetValue();
            //Raising
            this.RaiseOnChangedValue();
        }//BoolSelected
        
        //Method for inserting a selected item value into PropertyEditorItem
        private void BoolSetValue()
        {
            string val = (string)this.boolBox.SelectedValue;
            if (val != null)
            {
                PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndex].Tag;
                pe.ChangeValue(val);
                PropertyEditorListItem bol = (PropertyEditorListItem)pe.Value;
                this.Items[itemIndex].SubItems[subItemSelected].Text = bol.Text;
            }//if val
        }//BoolSetValue
        #endregion
        
        #region Proprietà e metodi PropertyEditor (altri)
        //Change icon of specified item (Column0)
        public void ChangeIconIndex(int iconIndx, int itemIndx)
        {
            if (itemIndx > -1) this.Items[itemIndx].ImageIndex = iconIndx;
        }
        
        //Mette lo stato disabilitato ad un item del ListView (o non disabilitato)
        public void IsDisableItem(int itemIndx, bool isDisable)
        {
            IsDisableItem(itemIndx, isDisable, -1, -1);
            
        }
        
        //Mette lo stato disabilitato ad un item del ListView (o non disabilitato)
        public void IsDisableItem(int itemIndx, bool isDisable, int iconDisable, int iconEnabled)
        {
            string subItemText = string.Empty;
            if (itemIndx > -1)
            {
                PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndx].Tag;
                pe.IsDisabled = isDisable;
                if (isDisable)
                {
                    this.Items[itemIndx].SubItems[1].Text = textDisabled;
                    if (iconDisable > -1) this.Items[itemIndx].ImageIndex = iconDisable;
                }
                else//if not isDisable
                {
                    //Contenuto Text = valore di Property (rintraccia valore)
                    switch (pe.Type)
                    {
                        case PropertyEditorItem.BaseType.Numeric:
                            subItemText = Convert.ToString(((PropertyEditorNumericItem)pe.Value).Val);
                            break;
                        case PropertyEditorItem.BaseType.Text:
                            subItemText = ((PropertyEditorTextItem)pe.Value).Val;
                            break;
                        case PropertyEditorItem.BaseType.List:
                            subItemText = ((PropertyEditorListItem)pe.Value).Text;
                            break;
                        case PropertyEditorItem.BaseType.Disabled:
                            subItemText = ((PropertyEditorDisabledItem)pe.Value).Val;
                            break;
                        case PropertyEditorItem.BaseType.TimeSpanInput:
                             // Durations use TimeSpan.ToString here, not the hh:mm form Add and
                             // ChangeValue use.
                             subItemText = ((PropertyEditoTimeSpanItem)pe.Value).Val.ToString();
                             break;
                        case PropertyEditorItem.BaseType.DateTime:
                            PropertyEditorDateTimeItem dpe = (PropertyEditorDateTimeItem)pe.Value;
                            subItemText=dpe.Val.ToString(dpe.Format);
                            break;
                    }
                    this.Items[itemIndx].SubItems[1].Text = subItemText; 
                    if (iconDisable > -1) this.Items[itemIndx].ImageIndex = iconEnabled;
                }
            }
        }//IsDisableItem

        public void ChangeText(string text, int itemIndx)
        {
            this.Items[itemIndx].SubItems[0].Text = text;
        }//ChangeText

        //Cambia un PropertyEditorItem
        public void ChangeListItem(int pos, PropertyEditorItem pe)
        {
            this.Items[pos].Tag = pe;
        }//ChangeListItem

        //Cambia il PropertyEditorListItem all'interno di un item di classe PropertyEditorItem 
        public void ChangeListValueIndex(int listIndx, int itemIndx)
        {
            if (itemIndx > -1)
            {
                PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndx].Tag;

                switch (pe.Type)
                {
                    case PropertyEditorItem.BaseType.List:
                        PropertyEditorListItem lst = pe.Value as PropertyEditorListItem;
                        PropertyEditorSingleListItem singledValue = lst.Items[listIndx] as PropertyEditorSingleListItem;
                        lst.Val = singledValue.Value;
                        if (!pe.IsDisabled) Items[itemIndx].SubItems[1].Text = singledValue.Text;
                        break;
                }
            }
        }//ChangeListValueIndex
        
        //Cambia il contenuto del PropertyEditorItem
        public void ChangeValue(object val, int itemIndx)
        {
            string subItemText = string.Empty;
            if (itemIndx > -1)
            {
                PropertyEditorItem pe = (PropertyEditorItem)this.Items[itemIndx].Tag;
                //Cambio del valore oggetto PropertyEditorItem  
                switch (pe.Type)
                {
                    case PropertyEditorItem.BaseType.Numeric:
                        ((PropertyEditorNumericItem)pe.Value).Val = Convert.ToDecimal(val);
                        subItemText = Convert.ToString(val);
                        break;
                    case PropertyEditorItem.BaseType.Text:
                        ((PropertyEditorTextItem)pe.Value).Val = Convert.ToString(val);
                        subItemText = Convert.ToString(val);
                        break;
                    case PropertyEditorItem.BaseType.List:
                        ((PropertyEditorListItem)pe.Value).Val = Convert.ToString(val);
                        // List rows show the raw value here, not an entry's Text.
                        subItemText = Convert.ToString(val);
                        break;
                    case PropertyEditorItem.BaseType.Disabled:
                        ((PropertyEditorDisabledItem)pe.Value).Val = Convert.ToString(val);
                        subItemText = Convert.ToString(val);
                        break;
                    case PropertyEditorItem.BaseType.TimeSpanInput:
                        PropertyEditoTimeSpanItem timeSpanItem = (PropertyEditoTimeSpanItem)pe.Value;
                        TimeSpan t = (TimeSpan)val;
                        timeSpanItem.Val = t;
                        if (timeSpanItem.SecondsVisible)
                            subItemText = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
                        else
                            subItemText = string.Format("{0:00}:{1:00}", (int)t.TotalHours, t.Minutes);
                        break;
                    case PropertyEditorItem.BaseType.DateTime:
                        PropertyEditorDateTimeItem dateTimeItem = (PropertyEditorDateTimeItem)pe.Value;
                        DateTime dt = (DateTime)val;
                        dateTimeItem.Val = dt;
                        subItemText = dt.ToString(dateTimeItem.Format);
                        break;
                }
                //Cambio del valore Text 
                if (!pe.IsDisabled)
                {
                    this.Items[itemIndx].SubItems[1].Text = subItemText; 
                }
                
            }//if itemIndx
        }//ChangeValue

        //Rimuove tutti gli items dal listview
        public void ClearAllItems()
        {
            while (this.Items.Count > 0) this.Items[0].Remove();
        }//ClearAllItems
        
        #region Proprietà esposte

        /// <summary>
        /// Shown for rows set disabled through IsDisableItem.
        /// </summary>
        [Description("Testo per indicare un controllo disabilitato")]
        [Category("Edit"), DefaultValue("Disabled"), Localizable(true), Browsable(true)]
        public string TextDisabled
        {
            get { return textDisabled; }
            set { textDisabled = value; }
        }

        
        [Category("Edit"), Browsable(true), Description("Dimensione percentuale seconda colonna")]
        public int ColumnValuePerCentWidth
        {
            get { return chValuePercent; }
            // Resizes the columns at once, using the current width.
            set 
            { 
                chValuePercent = value;
                this.ResizeColumns();
            }
        }

        //Cambia il colore di background dei controlli di inserimento
        [Category("Edit"), Browsable(true), Description("Sfondo dei controlli ")]
        public Color EditBoxBackColor
        {
            get { return editBox.BackColor; }
            // The date picker keeps its own color.
            set
            {
                editBox.BackColor = value;
                nudBox.BackColor = value;
                boolBox.BackColor = value;
            }//set
        }//EditBoxBackColor

        [Description("Bordo dei controlli")]
        [Category("Edit")]
        public BorderStyle EditBoxBorderStyle
        {
            get { return editBox.BorderStyle; }
            set 
            { 
                editBox.BorderStyle = value; 
                nudBox.BorderStyle = value;
            }
        }

        [Description("Testo prima colonna")]
        [Category("Edit"), DefaultValue("Name"), Localizable(true), Browsable(true)]
        public string ColumnNameText { get { return chName.Text; } set { chName.Text = value; } }
           
        [Description("Testo seconda colonna")]
        [Category("Edit"), DefaultValue("Value"), Localizable(true), Browsable(true)]
        public string ColumnValueText { get { return chValue.Text; } set { chValue.Text = value; } }
                
        [Category("Edit"), DefaultValue("Yes"), Localizable(true), Browsable(true), Description("Testo valore booleano Vero")]
        public string TextTrue { get { return this.textTrue; } set { this.textTrue = value; } }
        
        [Category("Edit"), DefaultValue("No"), Localizable(true), Browsable(true), Description("Testo valore booleano False")]
        public string TextFalse { get { return this.textFalse; } set { this.textFalse = value; } }
	    
        #endregion

        #region Handle modifica dimensioni e form del controllo
        //Gestisce la perdita delle misure records del campo di edit dovuto al prob di ridimensionamento
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeColumns();
        }

        private void ResizeColumns()
        {
            // For example, width 500 at 20 percent gives the value column 100 and the name column
            // 500-100-40 = 360. The 40 px are left for the vertical scroll bar.
            int huge_width = this.Width;
            this.Columns[1].Width = (int)((huge_width * ((float)chValuePercent / 100)));
            this.Columns[0].Width = (this.Width - this.Columns[1].Width) - 40; //Tolto 40 per vedere bene la barra di scorrimeno verticale
        }

        /// <summary>
        /// On each paint the visible editor is moved back over its row's value cell, so it follows
        /// scrolling. With a header shown, the editors hide when the row passes under the header.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_PAINT && this.View == View.Details)
            {
               //Ridimensiona il campo di edit in funzione dell\'item
               if (editBox.Visible || boolBox.Visible || nudBox.Visible || dateBox.Visible)
                    {
                        Rectangle p = this.li.Bounds;
                        // The cell starts at the row's X plus the name column width and is as wide
                        // as the value column.
                        Rectangle bounds = new Rectangle(p.X + this.chName.Width, this.li.Bounds.Y, this.chValue.Width, this.li.Bounds.Height);
                        
                        if (this.HeaderStyle != ColumnHeaderStyle.None && bounds.Top < this.Font.Height)
                        {
                            this.HideAll();
                        }//if this.HeaderStyle
                        //Mantiene la posizione corretta dei controlli
                        if (editBox.Visible)
                        {
                            editBox.Bounds = bounds;
                        }
                        else if (boolBox.Visible)
                        {
                            boolBox.Bounds = bounds;
                        }
                        else if (nudBox.Visible)
                        {
                            nudBox.Bounds = bounds;
                        }
                        else if (dateBox.Visible)
                        {
                            dateBox.Bounds = bounds;
                        }
                    }
            }
            base.WndProc(ref m);
        }//WndProc
        #endregion

        #endregion

        #region Eventi sollevati dal controllo
        //Solleva evento di selezione
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            WriteDebug("OnIndexChanged");
            if (this.SelectedItems.Count > 0)
            {
                PropertyEditorItem pe = (PropertyEditorItem)this.SelectedItems[0].Tag;

                base.OnSelectedIndexChanged(new PropertyEditorItemEventArgs(pe,-1));
            }//if SelectedItems.Count
        }//OnSelectedIndexChanged

        //Usarto interno da Click che allerta quando un valore è cambiato
        private void RaiseOnChangedValue()
        {
            this.WriteDebug("ChangedValue");
            // Does nothing until a row has been opened for editing.
            if (itemIndex > -1)
            {
                ListViewItem li = this.Items[this.itemIndex];
                PropertyEditorItem pe = (PropertyEditorItem)li.Tag;
                if (OnChangedValue != null)
                    OnChangedValue(this, new PropertyEditorItemEventArgs(pe, itemIndex));
            }//if intItemIndex
        }//RaiseValueChanged
        
        //Usarto interno da Click che allerta quando si è avuto un errore
        private void RaiseOnError()
        {
            this.WriteDebug("OnError");
            if (this.itemIndex > -1 && itemIndex < Items.Count)
            {
                ListViewItem li = this.Items[this.itemIndex];
                PropertyEditorItem pe = (PropertyEditorItem)li.Tag;
                this.error = true;
                if (OnErrorValidate != null)
                    OnErrorValidate(this, new PropertyEditorItemEventArgs(pe, itemIndex));
            }//if intItemIndex
        }//RaiseOnError

        //Usarto interno da NumericEdit click che facilita il recupero del focus
        private void RaiseOnEsc()
        {
            this.WriteDebug("ESC pressed");
            if (this.itemIndex > -1)
            {
                ListViewItem li = this.Items[this.itemIndex];
                PropertyEditorItem pe = (PropertyEditorItem)li.Tag;
                if (OnEsc != null)
                    OnEsc(this, new PropertyEditorItemEventArgs(pe, itemIndex));
            }//if intItemIndex
        }//RaiseOnEsc
        #endregion

        #region Debug method
        //write a debug method with FocusListView
        private void WriteDebug(string text)
        {
            if (this.SelectedItems.Count > 0)
            {
                string debug = SelectedItems[0] + "(";
            }
        }//WriteDebug
        #endregion

        private void editBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

    }//class PropertyEditor
}//namespace ZENMETIX.Lib2.Controls 
