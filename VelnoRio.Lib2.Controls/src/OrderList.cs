/*
 * Lets the user reorder an array of objects shown in a list box. Fill keeps the caller's array and
 * copies its elements into the list. The Up and Down buttons move the selected entry one slot by
 * removing and reinserting it. The Sort button sorts the array itself and rebuilds the list. Up
 * and Down change only the list box, so OrderItems must be called afterwards to write that order
 * back into the array.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Summary description for OrderList.
	/// </summary>
	public class OrderList : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The array last passed to Fill, or null before any Fill or after Fill gets null. Sorting
		/// reorders it in place, while button moves reach it only through OrderItems.
		/// </summary>
		private object[]			items;

		private System.Windows.Forms.Label lInfo;
		private System.Windows.Forms.ListBox lbItems;
		private System.Windows.Forms.Button bUp;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button bDown;
		private System.Windows.Forms.Button bSort;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public OrderList()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OrderList));
			this.lInfo = new System.Windows.Forms.Label();
			this.lbItems = new System.Windows.Forms.ListBox();
			this.bUp = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.bDown = new System.Windows.Forms.Button();
			this.bSort = new System.Windows.Forms.Button();
			this.SuspendLayout();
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
			// lbItems
			// 
			this.lbItems.AccessibleDescription = resources.GetString("lbItems.AccessibleDescription");
			this.lbItems.AccessibleName = resources.GetString("lbItems.AccessibleName");
			this.lbItems.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbItems.Anchor")));
			this.lbItems.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbItems.BackgroundImage")));
			this.lbItems.ColumnWidth = ((int)(resources.GetObject("lbItems.ColumnWidth")));
			this.lbItems.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbItems.Dock")));
			this.lbItems.Enabled = ((bool)(resources.GetObject("lbItems.Enabled")));
			this.lbItems.Font = ((System.Drawing.Font)(resources.GetObject("lbItems.Font")));
			this.lbItems.HorizontalExtent = ((int)(resources.GetObject("lbItems.HorizontalExtent")));
			this.lbItems.HorizontalScrollbar = ((bool)(resources.GetObject("lbItems.HorizontalScrollbar")));
			this.lbItems.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbItems.ImeMode")));
			this.lbItems.IntegralHeight = ((bool)(resources.GetObject("lbItems.IntegralHeight")));
			this.lbItems.ItemHeight = ((int)(resources.GetObject("lbItems.ItemHeight")));
			this.lbItems.Location = ((System.Drawing.Point)(resources.GetObject("lbItems.Location")));
			this.lbItems.Name = "lbItems";
			this.lbItems.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbItems.RightToLeft")));
			this.lbItems.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbItems.ScrollAlwaysVisible")));
			this.lbItems.Size = ((System.Drawing.Size)(resources.GetObject("lbItems.Size")));
			this.lbItems.TabIndex = ((int)(resources.GetObject("lbItems.TabIndex")));
			this.lbItems.Visible = ((bool)(resources.GetObject("lbItems.Visible")));
			// 
			// bUp
			// 
			this.bUp.AccessibleDescription = resources.GetString("bUp.AccessibleDescription");
			this.bUp.AccessibleName = resources.GetString("bUp.AccessibleName");
			this.bUp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bUp.Anchor")));
			this.bUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bUp.BackgroundImage")));
			this.bUp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bUp.Dock")));
			this.bUp.Enabled = ((bool)(resources.GetObject("bUp.Enabled")));
			this.bUp.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bUp.FlatStyle")));
			this.bUp.Font = ((System.Drawing.Font)(resources.GetObject("bUp.Font")));
			this.bUp.Image = ((System.Drawing.Image)(resources.GetObject("bUp.Image")));
			this.bUp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bUp.ImageAlign")));
			this.bUp.ImageIndex = ((int)(resources.GetObject("bUp.ImageIndex")));
			this.bUp.ImageList = this.imageList1;
			this.bUp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bUp.ImeMode")));
			this.bUp.Location = ((System.Drawing.Point)(resources.GetObject("bUp.Location")));
			this.bUp.Name = "bUp";
			this.bUp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bUp.RightToLeft")));
			this.bUp.Size = ((System.Drawing.Size)(resources.GetObject("bUp.Size")));
			this.bUp.TabIndex = ((int)(resources.GetObject("bUp.TabIndex")));
			this.bUp.Text = resources.GetString("bUp.Text");
			this.bUp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bUp.TextAlign")));
			this.bUp.Visible = ((bool)(resources.GetObject("bUp.Visible")));
			this.bUp.Click += new System.EventHandler(this.bUp_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// bDown
			// 
			this.bDown.AccessibleDescription = resources.GetString("bDown.AccessibleDescription");
			this.bDown.AccessibleName = resources.GetString("bDown.AccessibleName");
			this.bDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bDown.Anchor")));
			this.bDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bDown.BackgroundImage")));
			this.bDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bDown.Dock")));
			this.bDown.Enabled = ((bool)(resources.GetObject("bDown.Enabled")));
			this.bDown.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bDown.FlatStyle")));
			this.bDown.Font = ((System.Drawing.Font)(resources.GetObject("bDown.Font")));
			this.bDown.Image = ((System.Drawing.Image)(resources.GetObject("bDown.Image")));
			this.bDown.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bDown.ImageAlign")));
			this.bDown.ImageIndex = ((int)(resources.GetObject("bDown.ImageIndex")));
			this.bDown.ImageList = this.imageList1;
			this.bDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bDown.ImeMode")));
			this.bDown.Location = ((System.Drawing.Point)(resources.GetObject("bDown.Location")));
			this.bDown.Name = "bDown";
			this.bDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bDown.RightToLeft")));
			this.bDown.Size = ((System.Drawing.Size)(resources.GetObject("bDown.Size")));
			this.bDown.TabIndex = ((int)(resources.GetObject("bDown.TabIndex")));
			this.bDown.Text = resources.GetString("bDown.Text");
			this.bDown.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bDown.TextAlign")));
			this.bDown.Visible = ((bool)(resources.GetObject("bDown.Visible")));
			this.bDown.Click += new System.EventHandler(this.bDown_Click);
			// 
			// bSort
			// 
			this.bSort.AccessibleDescription = resources.GetString("bSort.AccessibleDescription");
			this.bSort.AccessibleName = resources.GetString("bSort.AccessibleName");
			this.bSort.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bSort.Anchor")));
			this.bSort.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bSort.BackgroundImage")));
			this.bSort.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bSort.Dock")));
			this.bSort.Enabled = ((bool)(resources.GetObject("bSort.Enabled")));
			this.bSort.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bSort.FlatStyle")));
			this.bSort.Font = ((System.Drawing.Font)(resources.GetObject("bSort.Font")));
			this.bSort.Image = ((System.Drawing.Image)(resources.GetObject("bSort.Image")));
			this.bSort.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSort.ImageAlign")));
			this.bSort.ImageIndex = ((int)(resources.GetObject("bSort.ImageIndex")));
			this.bSort.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bSort.ImeMode")));
			this.bSort.Location = ((System.Drawing.Point)(resources.GetObject("bSort.Location")));
			this.bSort.Name = "bSort";
			this.bSort.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bSort.RightToLeft")));
			this.bSort.Size = ((System.Drawing.Size)(resources.GetObject("bSort.Size")));
			this.bSort.TabIndex = ((int)(resources.GetObject("bSort.TabIndex")));
			this.bSort.Text = resources.GetString("bSort.Text");
			this.bSort.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bSort.TextAlign")));
			this.bSort.Visible = ((bool)(resources.GetObject("bSort.Visible")));
			this.bSort.Click += new System.EventHandler(this.bSort_Click);
			// 
			// OrderList
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.bSort);
			this.Controls.Add(this.bDown);
			this.Controls.Add(this.bUp);
			this.Controls.Add(this.lInfo);
			this.Controls.Add(this.lbItems);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "OrderList";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		#region Custom

		/// <summary>
		/// Show sort button.
		/// </summary>
		[Browsable(true), Category("Custom"), DefaultValue("true")]
		[Description("If True show sort button; sorting requires IComparer implementation")]
		public bool ShowSort
		{
			get { return showSort; }
			set { showSort = value; }
		}
		/// <summary>
		/// Defaults to true, so the Sort button appears after Fill unless this is cleared before
		/// that call.
		/// </summary>
		bool showSort=true;

		/// <summary>
		/// Text shown above listbox.
		/// </summary>
		[Browsable(true), Category("Custom")]
		[Description("Text shown above lists"), Localizable(true)]
		public string TextInfo
		{
			// Reads and writes the label above the list directly, so no separate copy of the text
			// is kept.
			get { return lInfo.Text; }
			set { lInfo.Text = value;}
		}

		/// <summary>
		/// Crea il contenuto dell'OrderList
		/// </summary>
		/// <param name="it"></param>
		public void Fill(object[] it)
		{
			// The Sort button's visibility is set only here, so a ShowSort change takes effect at
			// the next Fill.
			if (ShowSort) this.bSort.Visible = true;
			else this.bSort.Visible = false;

			// The array is kept by reference, so OrderItems and the sort button write the new
			// order straight into the caller's array.
			items = it;
			lbItems.Items.Clear();
			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					// The list was just cleared, so inserting at i keeps the array order; for
					// example, three items land at 0, 1 and 2.
					lbItems.Items.Insert(i, items[i]);
				}
			}
		}

		/// <summary>
		/// Aggiorna l'ordine degli elementi della lista
		/// </summary>
		public void OrderItems()
		{
			// This copies the list box order back into the array. It needs a prior Fill with a
			// non-null array, and at least items.Length entries in the list box.
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = lbItems.Items[i];
			}
		}

		/// <summary>
		/// Post item up
		/// </summary>
		private void bUp_Click(object sender, System.EventArgs e)
		{
			if (lbItems.SelectedItem != null)
			{
				int i = lbItems.SelectedIndex;
				// Index 0 is already the top, so it is left in place.
				if (i > 0)
				{
					object o = lbItems.SelectedItem;
					// The item is removed and reinserted one slot higher, then reselected so
					// repeated clicks keep moving it, for example from 3 to 2 to 1.
					lbItems.Items.RemoveAt(i); //Remove
					lbItems.Items.Insert(i - 1, o);
					lbItems.SelectedIndex = i - 1;
				}
			}
		}

		/// <summary>
		/// Post item dowm
		/// </summary>
		private void bDown_Click(object sender, System.EventArgs e)
		{
			if (lbItems.SelectedItem != null)
			{
				int i = lbItems.SelectedIndex;
				// The bottom bound comes from the array length. With four items, index 2 moves to
				// 3, while index 3 is already last and stays put.
				if (i < items.Length - 1)
				{
					object o = lbItems.SelectedItem;
					lbItems.Items.RemoveAt(i); //Remove
					lbItems.Items.Insert(i + 1, o);
					lbItems.SelectedIndex = i + 1;
				}
			}
		}

		/// <summary>
		/// Sort item
		/// </summary>
		private void bSort_Click(object sender, System.EventArgs e)
		{
			// Without a comparer, every element must implement IComparable or Array.Sort throws
			// InvalidOperationException. The list box is then rebuilt from the sorted array.
			if (items == null) return;
			Array.Sort<object>(items);
			// The layout of the list is suspended while it is emptied and refilled, and resumed
			// once every sorted item is back in place.
			this.lbItems.SuspendLayout();
			this.lbItems.Items.Clear();
			for (int i = 0; i < items.Length; i++)
			{
				lbItems.Items.Insert(i, items[i]);
			}
			this.lbItems.ResumeLayout();
		}
		#endregion
	}
}
