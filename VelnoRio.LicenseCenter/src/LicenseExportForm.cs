using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using VelnoRio.Lib2.Controls;
using Vallerio.AppSettings;

namespace VelnoRio.LicenseCenter
{
	/// <summary>
	/// Lists licenses with check boxes and either writes the checked ones into an archive with a
	/// manifest, or extracts the checked entries of an opened archive into the local license
	/// folders. The constructor used fixes the mode.
	/// </summary>
	public class LicenseExportForm : VelnoRio.Lib2.Controls.BaseZENMETIXForm
	{
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bUnselect;
		private System.Windows.Forms.Button bSelectAll;
		private System.Windows.Forms.Button bEsc;
		private System.Windows.Forms.ListView lvLic;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.SaveFileDialog dSave;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Set only in export mode. Import mode uses zHelper and manifest instead, so each fill
		/// method reads just the fields its constructor set.
		/// </summary>
		private Dictionary<string, DataLogger> loggers;
		#region ListviewsorterDeclaration
		// The class method used to sort the list items
		private class ListViewColumnSorter : IComparer
		{
			/// <summary>
			/// Class constructor.  Initializes various elements
			/// </summary>
			public ListViewColumnSorter()
			{
				// Initialize the column to '0'
				this.ColumnToSort = 0;

				// Initialize the sort order to 'ascending'
				this.OrderOfSort = System.Windows.Forms.SortOrder.Ascending;

				// Initialize the CaseInsensitiveComparer object
				this.ObjectCompare = new CaseInsensitiveComparer();
			}

			/// <summary>
			/// This method is inherited from the IComparer interface.
			/// This is the method that finally does the comparison.
			/// </summary>
			/// <param name="x">Object to be compared</param>
			/// <param name="y">Object to be compared</param>
			/// <returns>The result of the comparison. 0 if equal, -1 or 1 if either is greater</returns>
			public int Compare(Object x, Object y)
			{
				// The comparison uses the text of the sort column's sub-item; an item without that
				// sub-item compares as empty text.
				int compareResult;

				// Cast the objects to be compared to ListViewItem objects
				ListViewItem listviewX = (ListViewItem)x;
				ListViewItem listviewY = (ListViewItem)y;

				// Compare the two items
				string textX = ColumnToSort < listviewX.SubItems.Count ? listviewX.SubItems[ColumnToSort].Text : string.Empty;
				string textY = ColumnToSort < listviewY.SubItems.Count ? listviewY.SubItems[ColumnToSort].Text : string.Empty;
				compareResult = this.ObjectCompare.Compare(textX, textY);

				// Calculate correct return value based on object comparison
				if (OrderOfSort == SortOrder.Ascending)
				{
					// Ascending sort is selected, return normal result of compare operation
					return compareResult;
				}
				else if (OrderOfSort == SortOrder.Descending)
				{
					// Descending sort is selected, return negative result of compare operation
					return (-compareResult);
				}
				else
				{
					// Return '0' to indicate they are equal
					return 0;
				}
			}

			/// <summary>
			/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
			/// </summary>
			public int SortColumn
			{
				set { this.ColumnToSort = value; }

				get { return this.ColumnToSort; }
			}

			/// <summary>
			/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
			/// </summary>
			public SortOrder Order
			{
				set { this.OrderOfSort = value; }

				get { return this.OrderOfSort; }
			}

			private int ColumnToSort;
			private SortOrder OrderOfSort;
			private CaseInsensitiveComparer ObjectCompare;
		}//End class ListviewColumnSorter
		#endregion
		private ListViewColumnSorter lvwColumnSorter;
		private ImportExportZipHelper zHelper;
		private ArchiveManifest manifest;
		#region UserScriptArea
		/// <summary>
		/// Export mode: shows one row per license of each logger, with the logger serial number in
		/// the first column. Rows start unchecked.
		/// </summary>
		public LicenseExportForm(Dictionary<string, DataLogger> loggers)
		{
			InitializeComponent();
			this.loggers = loggers;
			mode = Modes.Export;
			SetUI();
			FillExport();
		}


		/// <summary>
		/// Import mode: shows one row per license listed in the manifest. Rows start checked, so
		/// all of them are imported unless the user unchecks some.
		/// </summary>
		public LicenseExportForm(ImportExportZipHelper zHelper, ArchiveManifest manifest)
		{
			InitializeComponent();
			this.zHelper = zHelper;
			this.manifest = manifest;
			mode = Modes.Import;
			SetUI();
			FillImport();
		}


		private void SetUI()
		{
			switch (mode)
			{
				case Modes.Import:
					// The image indices point into imageList1: 3 is the download icon and 4 is the
					// upload icon.
					this.bOk.ImageIndex = 3;
					this.bOk.Text = Properties.Resources.FormExport_Import;
					this.infoLabel1.InfomationText = Properties.Resources.FormExport_ImportInfo;
					this.Text = Properties.Resources.FormImport_Title;
					break;
				case Modes.Export:
					this.bSelectAll.Visible = true;
					this.bUnselect.Visible = true;
					this.bOk.ImageIndex = 4;
					this.bOk.Text = Properties.Resources.FormExport_Export;
					this.infoLabel1.InfomationText = Properties.Resources.FormExport_ExportInfo;
					this.Text = Properties.Resources.FormExport_Title;
					break;
				default: break;
			}
		}

		private void FillImport()
		{
			this.lvLic.BeginUpdate();
			try
			{
				// Setting ListViewItemSorter makes the list sort by column 0, ascending, as items
				// are added.
				this.lvwColumnSorter = new ListViewColumnSorter();
				this.lvLic.ListViewItemSorter = this.lvwColumnSorter;
				
				ListViewItem lvItem;
				foreach (License lic in manifest.Licenses)
				{
					lvItem = new ListViewItem(lic.DataLoggerName);
					lvItem.ImageIndex = 0;
					lvItem.SubItems.Add(lic.ProductKey);
					lvItem.Tag = lic;
					// This must be set before the item is added, so the row shows up already
					// checked.
					lvItem.Checked = true;
					this.lvLic.Items.Add(lvItem);
				}
			}
			catch (Exception ex)
			{
				// A failure partway through leaves the rows added so far in the list. EndUpdate in
				// the finally block still runs.
				MessageBox.Show(Properties.Resources.GeneralError + ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.lvLic.EndUpdate();
			}
		}

		private void FillExport()
		{
			this.lvLic.BeginUpdate();
			try
			{
				this.lvwColumnSorter = new ListViewColumnSorter();
				this.lvLic.ListViewItemSorter = this.lvwColumnSorter;
				ListViewItem lvItem;
				foreach (DataLogger logger in loggers.Values)
				{
					foreach (License lic in logger.Licenses)
					{
						lvItem = new ListViewItem(logger.SerialNumber);
						lvItem.ImageIndex = 0;
						lvItem.SubItems.Add(lic.ProductKey);
						lvItem.Tag = lic;
						this.lvLic.Items.Add(lvItem);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Properties.Resources.GeneralError + ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.lvLic.EndUpdate();
			}
		}

		private void bSelectAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvLic.Items)
			{
				item.Checked = true;
			}
		}

		private void bUnselect_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in lvLic.Items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Clicking the current sort column reverses the order. Clicking another column sorts by it
		/// in ascending order.
		/// </summary>
		private void lvLic_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if (e.Column == lvwColumnSorter.SortColumn)
			{
				// Reverse the current sort direction for this column.
				if (lvwColumnSorter.Order == SortOrder.Ascending)
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.lvLic.Sort();
		}

		/// <summary>
		/// Esporta o importa le licenze marcate
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bOk_Click(object sender, EventArgs e)
		{
			switch (mode)
			{
				case Modes.Export:
					// After a successful run, the form stays open only to show per-row results. OK
					// is disabled and the check boxes are hidden, so the action can't be repeated.
					if (ExportFiles())
					{
						this.bOk.Enabled = false;
						this.bEsc.Text = Properties.Resources.FormExport_Close;
						this.bEsc.Image = Properties.Resources.Close.ToBitmap();
						this.lvLic.CheckBoxes = false;
					}
					break;
				case Modes.Import:
					if (ImportFiles())
					{
						this.bOk.Enabled = false;
						this.bEsc.Text = Properties.Resources.FormExport_Close;
						this.bEsc.Image = Properties.Resources.Close.ToBitmap();
						this.lvLic.CheckBoxes = false;
						//ho importato anche il config check
						if ((!string.IsNullOrEmpty(this.manifest.Code)) && (!ApplicationSettings.Instance.LicenseCodes.Contains(this.manifest.Code)))
						{
							//memorizzo il config check
							ApplicationSettings.Instance.LicenseCodes.Add(this.manifest.Code);
							ApplicationSettings.Instance.Write();
						}
					}
					break;
				default: break;
			}
			
		}

		private bool ExportFiles()
		{
			bool retval = false;
			string thePath = string.Empty;
			// Suggests ProductName.lsilic as the default file name.
			this.dSave.FileName = Application.ProductName + ".lsilic";
			if (this.dSave.ShowDialog() == DialogResult.OK)
			{
				try
				{
					ArchiveManifest mf = new ArchiveManifest();
					thePath = this.dSave.FileName;
					//creo l'helper per la manipolazione dei dati nell'archivio zip
					zHelper = new ImportExportZipHelper(ImportExportZipHelper.ZipActionEnum.Add, this.dSave.OpenFile());
					//trasferisco tutte le licenze checkate
					License lic;
					foreach (ListViewItem lvi in this.lvLic.CheckedItems)
					{
						lic = lvi.Tag as License;
						if (lic != null)
						{
							try
							{
								// The license file is added using its product key as the second
								// argument. On import, entries are read back under
								// ProductKey/LicenseFile.
								zHelper.AddFile(lic.FullName, lic.ProductKey);
								// Image 1 marks success and image 2 marks failure. Either way a
								// third sub-item is added for the status column.
								lvi.ImageIndex = 1;
								lvi.SubItems.Add(Properties.Resources.FormExport_Added);
								lvLic.Refresh();
								// aggiungo la licenza nel manifest
								mf.Licenses.Add(lic);
							}
							catch (Exception ex)
							{
								lvi.ImageIndex = 2;
								lvi.SubItems.Add(ex.Message);
								lvLic.Refresh();
							}
						}
					}
					//creo il file manifest che va messo nella root
					string manifestFileName = Path.Combine(ApplicationPathHelper.Path.ApplicationTempFolder, "MANIFEST.TXT");
					ComplexSettings.Write(manifestFileName, mf);
					zHelper.AddFile(manifestFileName, string.Empty);
					// The archive is closed only on success. If an exception occurs, the stream
					// opened by dSave.OpenFile is not closed here.
					zHelper.Close();
					MessageBox.Show(Properties.Resources.FormExport_ExportOK + thePath, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					retval = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show(Properties.Resources.FormExport_ExportERR + ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			//release della risorsa
			dSave.Dispose();
			return retval;
		}

		private bool ImportFiles()
		{
			bool retval = false;
			try
			{
				string theName = string.Empty;
				List<ListViewItem> lvil = new List<ListViewItem>();
				License lic;
				ListViewItem lvi, newItem;
				foreach (ListViewItem item in this.lvLic.CheckedItems)
				{
					lic = item.Tag as License;
					if (lic != null)
					{
						try
						{
							// An empty name means the license folder is missing, or the entry's
							// LicenseFile would resolve outside it. Such rows are skipped with no
							// status shown.
							theName = ApplicationPathHelper.Path.GetLicenseLocalFullName(lic);
							if (!string.IsNullOrEmpty(theName))
							{
								// The archive entry path is ProductKey/LicenseFile, which matches
								// the layout that ExportFiles writes.
								zHelper.GetFile(System.IO.Path.Combine(lic.ProductKey, lic.LicenseFile), theName);
								// Clones are collected because the list is cleared and rebuilt
								// from lvil, so the original items can't be reused.
								lvi = (ListViewItem)item.Clone();
								lvi.ImageIndex = 1;
								lvi.SubItems.Add(Properties.Resources.FormImport_Added);
								lvil.Add(lvi);
							}
						}
						catch (Exception ex)
						{
							newItem = (ListViewItem)item.Clone();
							newItem.ImageIndex = 2;
							newItem.SubItems.Add(ex.Message);
							lvil.Add(newItem);
						}
					}
					// This runs inside the loop over CheckedItems, and it clears the collection
					// that loop is enumerating.
					this.lvLic.Items.Clear();
					foreach (ListViewItem added in lvil)
					{
						this.lvLic.Items.Add(added);
					}
				}
				zHelper.Close();
				MessageBox.Show(Properties.Resources.FormImprot_ImportOK, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				retval = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(Properties.Resources.FormExport_ExportERR + ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return retval;
		}
		#endregion
		#region WindowsScriptArea
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region IContainer
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseExportForm));
			this.bOk = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.bUnselect = new System.Windows.Forms.Button();
			this.bSelectAll = new System.Windows.Forms.Button();
			this.bEsc = new System.Windows.Forms.Button();
			this.lvLic = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.dSave = new System.Windows.Forms.SaveFileDialog();
			this.pContainer.SuspendLayout();
			this.pData.SuspendLayout();
			this.pTop.SuspendLayout();
			this.pBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pContainer
			// 
			resources.ApplyResources(this.pContainer, "pContainer");
			// 
			// pData
			// 
			this.pData.Controls.Add(this.lvLic);
			resources.ApplyResources(this.pData, "pData");
			// 
			// pTop
			// 
			resources.ApplyResources(this.pTop, "pTop");
			// 
			// infoLabel1
			// 
			resources.ApplyResources(this.infoLabel1, "infoLabel1");
			// 
			// pBottom
			// 
			this.pBottom.Controls.Add(this.bOk);
			this.pBottom.Controls.Add(this.bUnselect);
			this.pBottom.Controls.Add(this.bSelectAll);
			this.pBottom.Controls.Add(this.bEsc);
			resources.ApplyResources(this.pBottom, "pBottom");
			// 
			// bOk
			// 
			resources.ApplyResources(this.bOk, "bOk");
			this.bOk.ImageList = this.imageList1;
			this.bOk.Name = "bOk";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "currentfileinfo.ico");
			this.imageList1.Images.SetKeyName(1, "CurrentFileInfo.bmp");
			this.imageList1.Images.SetKeyName(2, "ObsoleteFileInfo.bmp");
			this.imageList1.Images.SetKeyName(3, "download2.ico");
			this.imageList1.Images.SetKeyName(4, "upload.ico");
			// 
			// bUnselect
			// 
			resources.ApplyResources(this.bUnselect, "bUnselect");
			this.bUnselect.Name = "bUnselect";
			this.bUnselect.UseVisualStyleBackColor = true;
			this.bUnselect.Click += new System.EventHandler(this.bUnselect_Click);
			// 
			// bSelectAll
			// 
			resources.ApplyResources(this.bSelectAll, "bSelectAll");
			this.bSelectAll.Name = "bSelectAll";
			this.bSelectAll.UseVisualStyleBackColor = true;
			this.bSelectAll.Click += new System.EventHandler(this.bSelectAll_Click);
			// 
			// bEsc
			// 
			resources.ApplyResources(this.bEsc, "bEsc");
			this.bEsc.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bEsc.Name = "bEsc";
			this.bEsc.UseVisualStyleBackColor = true;
			// 
			// lvLic
			// 
			this.lvLic.CheckBoxes = true;
			this.lvLic.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			resources.ApplyResources(this.lvLic, "lvLic");
			this.lvLic.FullRowSelect = true;
			this.lvLic.Name = "lvLic";
			this.lvLic.SmallImageList = this.imageList1;
			this.lvLic.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvLic.UseCompatibleStateImageBehavior = false;
			this.lvLic.View = System.Windows.Forms.View.Details;
			this.lvLic.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvLic_ColumnClick);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// dSave
			// 
			this.dSave.DefaultExt = "lsilic";
			resources.ApplyResources(this.dSave, "dSave");
			// 
			// LicenseExportForm
			// 
			this.AcceptButton = this.bOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bEsc;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseExportForm";
			this.TopMost = true;
			this.pContainer.ResumeLayout(false);
			this.pData.ResumeLayout(false);
			this.pTop.ResumeLayout(false);
			this.pBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		private enum Modes
		{
			Export,
			Import,
		}
		private Modes mode;









		#endregion
	}
}
