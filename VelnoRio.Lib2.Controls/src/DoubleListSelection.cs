/*
 * Implements a two-list picker: Fill splits an array of ITextValue objects between a left list
 * (lbFrom, Selected false) and a right list (lbTo, Selected true), and buttons or double-clicks
 * move items across. Moves into lbTo go through CheckMaxItems, which caps lbTo's count and shows a
 * warning; moves back to lbFrom have no limit. The Items and SelectedItems getters write each
 * object's Selected flag back from its current list. OnResize splits the width between the two
 * lists around the button column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using VelnoRio.Lib2.Utilities;
namespace VelnoRio.Lib2.Controls
{
  public class DoubleListSelection : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Text that CheckMaxItems shows when the cap refuses a move.
    /// </summary>
    private string wrnMsg;

    /// <summary>
    /// Cap on lbTo's item count; any negative value disables it, while the default of zero refuses
    /// every move into lbTo.
    /// </summary>
    private int maxItems;
    /// <summary>
    /// Array given to Fill, kept so Items can report objects from both lists.
    /// </summary>
    private object[] items;
    private System.Windows.Forms.Panel pContainer;
    private System.Windows.Forms.Label lInfo;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button bAllFrom;
    private System.Windows.Forms.Button bSingleFrom;
    private System.Windows.Forms.Button bAllTo;
    private System.Windows.Forms.Button bSingleTo;
    private System.Windows.Forms.ListBox lbTo;
    private System.Windows.Forms.ListBox lbFrom;
    private System.ComponentModel.Container components = null;

    public DoubleListSelection()
    {
      // Chiamata richiesta da Progettazione Windows Form.
      InitializeComponent();

      // Both double-click handlers lead to the same MoveTo and MoveFrom paths as the single-item
      // buttons.
      lbFrom.DoubleClick += new EventHandler(lbFrom_DoubleClick);
      lbTo.DoubleClick += new EventHandler(lbTo_DoubleClick);
    }

    /// <summary> 
    /// Pulire le risorse in uso.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Codice generato da Progettazione Windows Form
    protected override void OnResize( EventArgs e)
    {
      base.OnResize (e);
      // An empty info label collapses to zero height.
      if ( lInfo.Text==null || lInfo.Text==String.Empty ) lInfo.Height = 0;
      int c = bAllFrom.Width;

      // Each list gets half of what is left after 16-pixel margins and the button column, e.g.
      // Width 400 and button width 40 give l = (400 - 72) / 2 = 164, buttons at x 180 and lbTo at
      // x 228.
      int  l = ( Width - ( 16 + 16 + c) )/2;

      lbFrom.Width = l;
      lbTo.Width   = l;
      lbTo.Location = new System.Drawing.Point( 16 + 8 + c + l , lbTo.Location.Y);
      bSingleTo.Location = new System.Drawing.Point(16 + l, bSingleTo.Location.Y);
      bAllFrom.Location = new System.Drawing.Point(16 + l, bAllFrom.Location.Y);
      bSingleFrom.Location = new System.Drawing.Point(16 + l, bSingleFrom.Location.Y);
      bAllTo.Location = new System.Drawing.Point(16 + l, bAllTo.Location.Y);


    }


    /// <summary> 
    /// Metodo richiesto per il supporto della finestra di progettazione. Non modificare
    /// il contenuto del metodo con l'editor di codice.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DoubleListSelection));
      this.pContainer = new System.Windows.Forms.Panel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.bAllFrom = new System.Windows.Forms.Button();
      this.bSingleFrom = new System.Windows.Forms.Button();
      this.bAllTo = new System.Windows.Forms.Button();
      this.bSingleTo = new System.Windows.Forms.Button();
      this.lbTo = new System.Windows.Forms.ListBox();
      this.lbFrom = new System.Windows.Forms.ListBox();
      this.lInfo = new System.Windows.Forms.Label();
      this.pContainer.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // pContainer
      // 
      this.pContainer.AccessibleDescription = resources.GetString("pContainer.AccessibleDescription");
      this.pContainer.AccessibleName = resources.GetString("pContainer.AccessibleName");
      this.pContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pContainer.Anchor")));
      this.pContainer.AutoScroll = ((bool)(resources.GetObject("pContainer.AutoScroll")));
      this.pContainer.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pContainer.AutoScrollMargin")));
      this.pContainer.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pContainer.AutoScrollMinSize")));
      this.pContainer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pContainer.BackgroundImage")));
      this.pContainer.Controls.Add(this.panel1);
      this.pContainer.Controls.Add(this.lInfo);
      this.pContainer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pContainer.Dock")));
      this.pContainer.Enabled = ((bool)(resources.GetObject("pContainer.Enabled")));
      this.pContainer.Font = ((System.Drawing.Font)(resources.GetObject("pContainer.Font")));
      this.pContainer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pContainer.ImeMode")));
      this.pContainer.Location = ((System.Drawing.Point)(resources.GetObject("pContainer.Location")));
      this.pContainer.Name = "pContainer";
      this.pContainer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pContainer.RightToLeft")));
      this.pContainer.Size = ((System.Drawing.Size)(resources.GetObject("pContainer.Size")));
      this.pContainer.TabIndex = ((int)(resources.GetObject("pContainer.TabIndex")));
      this.pContainer.Text = resources.GetString("pContainer.Text");
      this.pContainer.Visible = ((bool)(resources.GetObject("pContainer.Visible")));
      // 
      // panel1
      // 
      this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
      this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
      this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
      this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
      this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
      this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
      this.panel1.Controls.Add(this.bAllFrom);
      this.panel1.Controls.Add(this.bSingleFrom);
      this.panel1.Controls.Add(this.bAllTo);
      this.panel1.Controls.Add(this.bSingleTo);
      this.panel1.Controls.Add(this.lbTo);
      this.panel1.Controls.Add(this.lbFrom);
      this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
      this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
      this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
      this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
      this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
      this.panel1.Name = "panel1";
      this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
      this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
      this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
      this.panel1.Text = resources.GetString("panel1.Text");
      this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
      // 
      // bAllFrom
      // 
      this.bAllFrom.AccessibleDescription = resources.GetString("bAllFrom.AccessibleDescription");
      this.bAllFrom.AccessibleName = resources.GetString("bAllFrom.AccessibleName");
      this.bAllFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bAllFrom.Anchor")));
      this.bAllFrom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bAllFrom.BackgroundImage")));
      this.bAllFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bAllFrom.Dock")));
      this.bAllFrom.Enabled = ((bool)(resources.GetObject("bAllFrom.Enabled")));
      this.bAllFrom.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bAllFrom.FlatStyle")));
      this.bAllFrom.Font = ((System.Drawing.Font)(resources.GetObject("bAllFrom.Font")));
      this.bAllFrom.Image = ((System.Drawing.Image)(resources.GetObject("bAllFrom.Image")));
      this.bAllFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAllFrom.ImageAlign")));
      this.bAllFrom.ImageIndex = ((int)(resources.GetObject("bAllFrom.ImageIndex")));
      this.bAllFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bAllFrom.ImeMode")));
      this.bAllFrom.Location = ((System.Drawing.Point)(resources.GetObject("bAllFrom.Location")));
      this.bAllFrom.Name = "bAllFrom";
      this.bAllFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bAllFrom.RightToLeft")));
      this.bAllFrom.Size = ((System.Drawing.Size)(resources.GetObject("bAllFrom.Size")));
      this.bAllFrom.TabIndex = ((int)(resources.GetObject("bAllFrom.TabIndex")));
      this.bAllFrom.Text = resources.GetString("bAllFrom.Text");
      this.bAllFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAllFrom.TextAlign")));
      this.bAllFrom.Visible = ((bool)(resources.GetObject("bAllFrom.Visible")));
      this.bAllFrom.Click += new System.EventHandler(this.bAllFrom_Click);
      // 
      // bSingleFrom
      // 
      this.bSingleFrom.AccessibleDescription = resources.GetString("bSingleFrom.AccessibleDescription");
      this.bSingleFrom.AccessibleName = resources.GetString("bSingleFrom.AccessibleName");
      this.bSingleFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bSingleFrom.Anchor")));
      this.bSingleFrom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bSingleFrom.BackgroundImage")));
      this.bSingleFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bSingleFrom.Dock")));
      this.bSingleFrom.Enabled = ((bool)(resources.GetObject("bSingleFrom.Enabled")));
      this.bSingleFrom.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bSingleFrom.FlatStyle")));
      this.bSingleFrom.Font = ((System.Drawing.Font)(resources.GetObject("bSingleFrom.Font")));
      this.bSingleFrom.Image = ((System.Drawing.Image)(resources.GetObject("bSingleFrom.Image")));
      this.bSingleFrom.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSingleFrom.ImageAlign")));
      this.bSingleFrom.ImageIndex = ((int)(resources.GetObject("bSingleFrom.ImageIndex")));
      this.bSingleFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bSingleFrom.ImeMode")));
      this.bSingleFrom.Location = ((System.Drawing.Point)(resources.GetObject("bSingleFrom.Location")));
      this.bSingleFrom.Name = "bSingleFrom";
      this.bSingleFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bSingleFrom.RightToLeft")));
      this.bSingleFrom.Size = ((System.Drawing.Size)(resources.GetObject("bSingleFrom.Size")));
      this.bSingleFrom.TabIndex = ((int)(resources.GetObject("bSingleFrom.TabIndex")));
      this.bSingleFrom.Text = resources.GetString("bSingleFrom.Text");
      this.bSingleFrom.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSingleFrom.TextAlign")));
      this.bSingleFrom.Visible = ((bool)(resources.GetObject("bSingleFrom.Visible")));
      this.bSingleFrom.Click += new System.EventHandler(this.bSingleFrom_Click);
      // 
      // bAllTo
      // 
      this.bAllTo.AccessibleDescription = resources.GetString("bAllTo.AccessibleDescription");
      this.bAllTo.AccessibleName = resources.GetString("bAllTo.AccessibleName");
      this.bAllTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bAllTo.Anchor")));
      this.bAllTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bAllTo.BackgroundImage")));
      this.bAllTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bAllTo.Dock")));
      this.bAllTo.Enabled = ((bool)(resources.GetObject("bAllTo.Enabled")));
      this.bAllTo.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bAllTo.FlatStyle")));
      this.bAllTo.Font = ((System.Drawing.Font)(resources.GetObject("bAllTo.Font")));
      this.bAllTo.Image = ((System.Drawing.Image)(resources.GetObject("bAllTo.Image")));
      this.bAllTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAllTo.ImageAlign")));
      this.bAllTo.ImageIndex = ((int)(resources.GetObject("bAllTo.ImageIndex")));
      this.bAllTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bAllTo.ImeMode")));
      this.bAllTo.Location = ((System.Drawing.Point)(resources.GetObject("bAllTo.Location")));
      this.bAllTo.Name = "bAllTo";
      this.bAllTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bAllTo.RightToLeft")));
      this.bAllTo.Size = ((System.Drawing.Size)(resources.GetObject("bAllTo.Size")));
      this.bAllTo.TabIndex = ((int)(resources.GetObject("bAllTo.TabIndex")));
      this.bAllTo.Text = resources.GetString("bAllTo.Text");
      this.bAllTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bAllTo.TextAlign")));
      this.bAllTo.Visible = ((bool)(resources.GetObject("bAllTo.Visible")));
      this.bAllTo.Click += new System.EventHandler(this.bAllTo_Click);
      // 
      // bSingleTo
      // 
      this.bSingleTo.AccessibleDescription = resources.GetString("bSingleTo.AccessibleDescription");
      this.bSingleTo.AccessibleName = resources.GetString("bSingleTo.AccessibleName");
      this.bSingleTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bSingleTo.Anchor")));
      this.bSingleTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bSingleTo.BackgroundImage")));
      this.bSingleTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bSingleTo.Dock")));
      this.bSingleTo.Enabled = ((bool)(resources.GetObject("bSingleTo.Enabled")));
      this.bSingleTo.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bSingleTo.FlatStyle")));
      this.bSingleTo.Font = ((System.Drawing.Font)(resources.GetObject("bSingleTo.Font")));
      this.bSingleTo.Image = ((System.Drawing.Image)(resources.GetObject("bSingleTo.Image")));
      this.bSingleTo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSingleTo.ImageAlign")));
      this.bSingleTo.ImageIndex = ((int)(resources.GetObject("bSingleTo.ImageIndex")));
      this.bSingleTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bSingleTo.ImeMode")));
      this.bSingleTo.Location = ((System.Drawing.Point)(resources.GetObject("bSingleTo.Location")));
      this.bSingleTo.Name = "bSingleTo";
      this.bSingleTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bSingleTo.RightToLeft")));
      this.bSingleTo.Size = ((System.Drawing.Size)(resources.GetObject("bSingleTo.Size")));
      this.bSingleTo.TabIndex = ((int)(resources.GetObject("bSingleTo.TabIndex")));
      this.bSingleTo.Text = resources.GetString("bSingleTo.Text");
      this.bSingleTo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSingleTo.TextAlign")));
      this.bSingleTo.Visible = ((bool)(resources.GetObject("bSingleTo.Visible")));
      this.bSingleTo.Click += new System.EventHandler(this.bSingleTo_Click);
      // 
      // lbTo
      // 
      this.lbTo.AccessibleDescription = resources.GetString("lbTo.AccessibleDescription");
      this.lbTo.AccessibleName = resources.GetString("lbTo.AccessibleName");
      this.lbTo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbTo.Anchor")));
      this.lbTo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbTo.BackgroundImage")));
      this.lbTo.ColumnWidth = ((int)(resources.GetObject("lbTo.ColumnWidth")));
      this.lbTo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbTo.Dock")));
      this.lbTo.Enabled = ((bool)(resources.GetObject("lbTo.Enabled")));
      this.lbTo.Font = ((System.Drawing.Font)(resources.GetObject("lbTo.Font")));
      this.lbTo.HorizontalExtent = ((int)(resources.GetObject("lbTo.HorizontalExtent")));
      this.lbTo.HorizontalScrollbar = ((bool)(resources.GetObject("lbTo.HorizontalScrollbar")));
      this.lbTo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbTo.ImeMode")));
      this.lbTo.IntegralHeight = ((bool)(resources.GetObject("lbTo.IntegralHeight")));
      this.lbTo.ItemHeight = ((int)(resources.GetObject("lbTo.ItemHeight")));
      this.lbTo.Location = ((System.Drawing.Point)(resources.GetObject("lbTo.Location")));
      this.lbTo.Name = "lbTo";
      this.lbTo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbTo.RightToLeft")));
      this.lbTo.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbTo.ScrollAlwaysVisible")));
      this.lbTo.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
      this.lbTo.Size = ((System.Drawing.Size)(resources.GetObject("lbTo.Size")));
      this.lbTo.TabIndex = ((int)(resources.GetObject("lbTo.TabIndex")));
      this.lbTo.Visible = ((bool)(resources.GetObject("lbTo.Visible")));
      // 
      // lbFrom
      // 
      this.lbFrom.AccessibleDescription = resources.GetString("lbFrom.AccessibleDescription");
      this.lbFrom.AccessibleName = resources.GetString("lbFrom.AccessibleName");
      this.lbFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbFrom.Anchor")));
      this.lbFrom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbFrom.BackgroundImage")));
      this.lbFrom.ColumnWidth = ((int)(resources.GetObject("lbFrom.ColumnWidth")));
      this.lbFrom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbFrom.Dock")));
      this.lbFrom.Enabled = ((bool)(resources.GetObject("lbFrom.Enabled")));
      this.lbFrom.Font = ((System.Drawing.Font)(resources.GetObject("lbFrom.Font")));
      this.lbFrom.HorizontalExtent = ((int)(resources.GetObject("lbFrom.HorizontalExtent")));
      this.lbFrom.HorizontalScrollbar = ((bool)(resources.GetObject("lbFrom.HorizontalScrollbar")));
      this.lbFrom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbFrom.ImeMode")));
      this.lbFrom.IntegralHeight = ((bool)(resources.GetObject("lbFrom.IntegralHeight")));
      this.lbFrom.ItemHeight = ((int)(resources.GetObject("lbFrom.ItemHeight")));
      this.lbFrom.Location = ((System.Drawing.Point)(resources.GetObject("lbFrom.Location")));
      this.lbFrom.Name = "lbFrom";
      this.lbFrom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbFrom.RightToLeft")));
      this.lbFrom.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbFrom.ScrollAlwaysVisible")));
      this.lbFrom.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
      this.lbFrom.Size = ((System.Drawing.Size)(resources.GetObject("lbFrom.Size")));
      this.lbFrom.TabIndex = ((int)(resources.GetObject("lbFrom.TabIndex")));
      this.lbFrom.Visible = ((bool)(resources.GetObject("lbFrom.Visible")));
      // 
      // lInfo
      // 
      this.lInfo.AccessibleDescription = resources.GetString("lInfo.AccessibleDescription");
      this.lInfo.AccessibleName = resources.GetString("lInfo.AccessibleName");
      this.lInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lInfo.Anchor")));
      this.lInfo.AutoSize = ((bool)(resources.GetObject("lInfo.AutoSize")));
      this.lInfo.BackColor = System.Drawing.Color.Transparent;
      this.lInfo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lInfo.Dock")));
      this.lInfo.Enabled = ((bool)(resources.GetObject("lInfo.Enabled")));
      this.lInfo.Font = ((System.Drawing.Font)(resources.GetObject("lInfo.Font")));
      this.lInfo.Image = ((System.Drawing.Image)(resources.GetObject("lInfo.Image")));
      this.lInfo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lInfo.ImageAlign")));
      this.lInfo.ImageIndex = ((int)(resources.GetObject("lInfo.ImageIndex")));
      this.lInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lInfo.ImeMode")));
      this.lInfo.Location = ((System.Drawing.Point)(resources.GetObject("lInfo.Location")));
      this.lInfo.Name = "lInfo";
      this.lInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lInfo.RightToLeft")));
      this.lInfo.Size = ((System.Drawing.Size)(resources.GetObject("lInfo.Size")));
      this.lInfo.TabIndex = ((int)(resources.GetObject("lInfo.TabIndex")));
      this.lInfo.Text = resources.GetString("lInfo.Text");
      this.lInfo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lInfo.TextAlign")));
      this.lInfo.Visible = ((bool)(resources.GetObject("lInfo.Visible")));
      // 
      // DoubleListSelection
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.Controls.Add(this.pContainer);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.Name = "DoubleListSelection";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
      this.pContainer.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    
     public void Fill(object[] it)
    {
        // Both lists are cleared only when an earlier array was loaded.
        if (items != null)
        {
            items = null;
            lbFrom.Items.Clear();
            lbTo.Items.Clear();
        }

      
      items = it;

      if (items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          if (items[i] is ITextValue)
          {
            ITextValue itm = (ITextValue)items[i];
            if (!itm.Selected)
            {
              lbFrom.Items.Add(items[i]);
            }
            else
            {
              lbTo.Items.Add(items[i]);
            }
          }
          else
          {
            // Items already placed stay in the lists, and the field already holds the whole array.
            throw new ArgumentException("items must implement ITextValue", "items");
          }
        }
      }
    }

    private bool CheckMaxItems()
    {

      // With maxItems 3 and three items already in lbTo, the warning shows and the move is
      // refused.
      if ((lbTo.Items.Count >= maxItems) && (maxItems >= 0))
      {
        MessageBox.Show(wrnMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;

      }
      return true;

    }

    private void bSingleTo_Click(object sender, EventArgs e)
    {
      MoveTo();
    }

    private void MoveTo()
    {
      if (lbFrom.SelectedItems != null)
      {
        // SelectedItem is the first selected entry, and removing it from lbFrom drops it from the
        // selection, so the count falls each pass.
        while (lbFrom.SelectedItems.Count > 0)
        {
          // At the cap the loop stops, and the remaining selected items stay in lbFrom.
          if (!CheckMaxItems()) return;

          lbTo.Items.Add(lbFrom.SelectedItem);
          lbFrom.Items.Remove(lbFrom.SelectedItem);
        }
      }

    }


    private void bSingleFrom_Click(object sender, EventArgs e)
    {
      MoveFrom();
    }

    private void MoveFrom()
    {
      if (lbTo.SelectedItems != null)
      {
        // Same pattern as MoveTo, but without a cap check.
        while (lbTo.SelectedItems.Count > 0)
        {
          lbFrom.Items.Add(lbTo.SelectedItem);
          lbTo.Items.Remove(lbTo.SelectedItem);
        }
      }
    }

    private void bAllTo_Click(object sender, EventArgs e)
    {
      // Always taking index 0 keeps the moved items in their lbFrom order; at the cap the move
      // stops partway.
      while (lbFrom.Items.Count > 0)
      {
        if (!CheckMaxItems()) return;

        lbTo.Items.Add(lbFrom.Items[0]);
        lbFrom.Items.Remove(lbFrom.Items[0]);
      }

    }

    private void bAllFrom_Click(object sender, EventArgs e)
    {
      while (lbTo.Items.Count > 0)
      {
        lbFrom.Items.Add(lbTo.Items[0]);
        lbTo.Items.Remove(lbTo.Items[0]);
      }
    }

    [Browsable(false)]
    public object[] SelectedItems
    {
      get
      {
        // Sets Selected only on lbTo's items; flags on items in lbFrom are left unchanged.
        foreach (object o in lbTo.Items)
        {
          ITextValue tv = (ITextValue)o;
          tv.Selected = true;
        }

        // Returns a new array, so callers can change it without affecting lbTo.
        object[] tmp = new object[lbTo.Items.Count];
        lbTo.Items.CopyTo(tmp, 0);

        return tmp;
      }
    }

    [Browsable(false)]
    public object[] Items
    {
      get
      {
        // Resets every flag from lbTo membership, so items moved back to lbFrom become false.
        for (int i = 0; i < items.Length; i++)
        {
          if (lbTo.Items.Contains(items[i]))
          {
            ((ITextValue)items[i]).Selected = true;
          }
          else
          {
            ((ITextValue)items[i]).Selected = false;
          }
        }

        // Returns the same array given to Fill, not a copy.
        return items;
      }
    }

    [Category("Custom"),
    Browsable(true),
    Description("max number of iteme selected; if -1 there si no limits")]
    public int MaxSelectedItems
    {
      get
      {
        return maxItems;
      }
      set
      {
        maxItems = value;
      }
    }

    [Category("Custom"),
    Localizable(true),
    Browsable(true),
    Description("Warning message if selected items are more then admitted")]
    public string WarningMessage
    {
      get
      {
        return wrnMsg;
      }
      set
      {
        wrnMsg = value;
      }
    }

    [Category("Custom"),
    Localizable(true),
    Browsable(true),
    Description("Text above list panel")]
    public string TextInfo
    {
      get
      {
        return lInfo.Text;
      }
      set
      {
        lInfo.Text = value;
      }
    }
    [Category("Custom"),
    Description("Control Panel backcolor"),
    Browsable(true)]
    public Color PanelBackColor
    {
      get { return pContainer.BackColor; }
      set { pContainer.BackColor = value; }
    }
    private void lbFrom_DoubleClick(object sender, EventArgs e)
    {
      // MoveTo moves every selected item, not only the one double-clicked.
      if (lbFrom.SelectedItem != null)
        MoveTo();


    }

    private void lbTo_DoubleClick(object sender, EventArgs e)
    {
      if(lbTo.SelectedItem!=null)
       MoveFrom();
    }
  }
}
