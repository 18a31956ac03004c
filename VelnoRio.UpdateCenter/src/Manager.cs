/*
 * Drives the update list window. FindUpdates reads the communication settings, shows a modal
 * SearchForm handed this manager, and then has Fill rebuild the list view from the shared
 * UpdateCenterManager's products. EditSettings writes edited settings and repeats FindUpdates.
 * Each SearchCompleted from that manager sends a reload message to the monitor's window if the
 * monitor process runs.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
using VelnoRio.UpdateCenter.Library;
using VelnoRio.Lib2.ProductBase;
using VelnoRio.SupportCenter.Communication;
using log4net;

namespace VelnoRio.UpdateCenter
{
    public class Manager : IDisposable
    {
        UpdateCenterManager ucm;
        UpdatesForm main;

        [DllImport( "user32.dll" )]
        public static extern int SendMessage( System.IntPtr hWnd , uint Msg , uint wParam , int lParam );
        [DllImport( "User32.dll" )]
        private static extern System.IntPtr FindWindow( string ClassName , string WindowName );
        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private object lockObject = new object();

        public Manager( UpdatesForm main )
        {
            this.main = main;
            ucm = new UpdateCenterManager();
            ucm.SearchCompleted += ucm_SearchCompleted;
            lockObject = new object();
        }

        /// <summary>
        /// The list stays disabled under a wait cursor while the dialog is open. The finally block
        /// re-enables it, resets the cursor and refills it even when reading settings or the dialog
        /// failed, after the error has been shown.
        /// </summary>
        public void FindUpdates()
        {
            log.Info( "Finding updates..." );
            main.lvProducts.Enabled = false;
            main.Cursor = Cursors.WaitCursor;
			SearchForm sf = null;
            try
            {
                ucm.ReadCommSettings();
                sf = new SearchForm( this );
                sf.ShowDialog();
            }
            catch ( Exception ex )
            {
				MessageBox.Show(Properties.Resources.EXIT_Error + Environment.NewLine + ex.Message,
					Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
				// sf is still null when ReadCommSettings throws, so only a dialog that was created
				// is disposed.
				if (sf != null)
				{
					sf.Dispose();
				}

                main.lvProducts.Enabled = true;
                main.Cursor = Cursors.Default;
                Fill();
            }
        }

        /// <summary>
        /// Riempie l'elenco di prodotti
        /// </summary>
        public void Fill()
        {
            main.ShowInfoLabel();

			// Redrawing is suspended while the rows are rebuilt. EndUpdate is in finally, so the
			// list redraws even if an error escapes the loop.
			main.lvProducts.BeginUpdate();
			try
			{
				main.lvProducts.Items.Clear();

				ListViewItem item = null;

				foreach ( InstalledProduct p in ucm.Products )
				{
					// Products whose Exists is false get a row only when the ShowMissingPrograms
					// setting is on.
					if ( Properties.Settings.Default.ShowMissingPrograms || p.Exists )
					{
						item = main.lvProducts.Items.Add( new ListViewItem( p.Name ) );

						// An exception from any one row marks that product as Error with the
						// exception's message. The finally still stores the product in the row's
						// Tag, so every row carries its InstalledProduct.
						try
						{
							if ( p.Exists )
							{

								// Columns follow this order: installed version, offered version,
								// download size, upgrade level.
								item.SubItems.Add( p.ZENMETIXProductInfo.Version );

								switch ( p.UpdateStatus )
								{
									case UpdateStatuses.UpdatableToLastVersion:
									case UpdateStatuses.Updatable:
										// Updatable products show AvailableVersions[1]. If that
										// entry is empty, control falls to the Error icon below
										// and the row gets no update columns.
										if ( !p.AvailableVersions[ 1 ].IsEmpty )
										{
											item.SubItems.Add( p.AvailableVersions[ 1 ].ReleaseVersion.ToString() );
											item.SubItems.Add( VersionUrl.GetDimension( p.AvailableVersions[ 1 ].UrlsToArray[ 0 ].Dimension ) );
                                            // Only Marginal is shown as marginal; every other
                                            // level is shown as necessary.
                                            switch ( p.AvailableVersions[ 1 ].UpgradeLevel )
										    {
                                                case VelnoRio.Lib2.ProductBase.UpgradeLevelEnum.Marginal:
                                                    item.SubItems.Add(Properties.Resources.MarginalEnum);
                                                    break;
                                                default:
                                                    item.SubItems.Add(Properties.Resources.NecessaryEnum);
                                                    break;
                                            }
											item.ImageIndex = (int)UpdatesForm.IconIndexes.ToUpdate;
                                            item.SubItems[ 1 ].ForeColor = System.Drawing.Color.Red;
											break;
										}
										item.ImageIndex = (int)UpdatesForm.IconIndexes.Error;
										break;
									case UpdateStatuses.NotUpdatable:
										item.ImageIndex = (int)UpdatesForm.IconIndexes.NotUpdatable;
										// NotUpdatable rows show the version at index 0, when not
										// empty, in the offered-version column.
										if ( !p.AvailableVersions[ 0 ].IsEmpty )
										{
											item.SubItems.Add( p.AvailableVersions[ 0 ].ReleaseVersion.ToString() );
										}
										break;
									case UpdateStatuses.Error:
										item.ImageIndex = (int)UpdatesForm.IconIndexes.Error;
										break;
									default:
										item.ImageIndex = (int)UpdatesForm.IconIndexes.Updated;
										break;
								}
							}
							else
							{
								// This changes the product object itself, not only the row,
								// setting it to Error with the Uninstalled message.
								p.UpdateStatus = UpdateStatuses.Error;
								p.ErrorMessage = Properties.Resources.Uninstalled;
								item.ImageIndex = (int)UpdatesForm.IconIndexes.Error;
							}
						}
						catch ( Exception ex )
						{
							p.UpdateStatus = UpdateStatuses.Error;
							p.ErrorMessage = ex.Message;
							item.ImageIndex = (int)UpdatesForm.IconIndexes.Error;
						}
						finally
						{
							item.Tag = p;
						}
					}
				}

                // The first row is selected so the form has a current product; an empty list
                // selects nothing.
                if (main.lvProducts.Items.Count > 0)
                {
                    main.lvProducts.Items[0].Selected = true;
                }
            }
            catch
            {
                throw;
            }
			finally
			{
				main.lvProducts.EndUpdate();
			}
        }

        /// <summary>
        /// Settings are re-read first so the dialog gets current values. Only on OK are they
        /// written and a new search run.
        /// </summary>
        public void EditSettings()
        {
            ucm.ReadCommSettings();
            // 
            SettingsForm sf = new SettingsForm( ucm.ComSettings );
            if ( sf.ShowDialog() == DialogResult.OK )
            {
                log.Info("Writing new settings");
                ucm.WriteCommSettings();
                FindUpdates();
            }
            sf.Dispose();
        }

        /// <summary>
        /// The message goes to a window found by its exact title, not to the process's main window.
        /// Win32 SendMessage waits until that window has handled it, and any failure is swallowed.
        /// </summary>
        public void SendMessage( uint msg )
        {
            try
            {
                Process proc = GetUpdateCenterProcess();
                if ( proc != null )
                {
                    IntPtr ptrWnd = FindWindow( null , "ZENMETIX.UpdateCenterMonitorForm" );
                    if ( !ptrWnd.Equals( IntPtr.Zero ) )
					{
						SendMessage( ptrWnd , msg , 0 , 0 );
					}
                }
            }
            catch
            {
                // monitor no actuve.. 
            }
        }

        /// <summary>
        /// Only the first process with the monitor's name counts; a missing or exited one gives
        /// null.
        /// </summary>
        public Process GetUpdateCenterProcess()
        {
            Process[] procs = Process.GetProcessesByName( ApplicationPathHelper.MonitorProcessName );
            if ( procs.Length > 0 && procs[ 0 ] != null && !procs[ 0 ].HasExited )
                return procs[ 0 ];
            else
                return null;
        }

        /// <summary>
        /// Every completed search asks the monitor to reload, whatever the search found.
        /// </summary>
        private void ucm_SearchCompleted( object sender , EventArgs e )
        {
            SendMessage( ( uint )ucm.RELOAD_MESSAGE );
        }

        public UpdateCenterManager UpdateCenterCurrentManager
        {
            get
            {
                return ucm;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                if ( ucm != null )
                {
                    ucm.SearchCompleted -= ucm_SearchCompleted;
                }
            }
            catch
            { 
            }
        }

        #endregion
    }
}
