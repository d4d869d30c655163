/*
 * Implements the recorded-program list screen: a record list with a column header, sort and
 * view-mode buttons, disk-space indicators and an optional side TV player. The constructor wires
 * data access, the header and a start-time sorter without loading records. OnViewActivated
 * restores side-player visibility and the painter, then queues the actual list load on the UI
 * message loop. Commands, menu items and clicks route to play, delete, filter and sort helpers;
 * these reload the list between BeginUpdate/EndUpdate and then call recordChanged, which writes
 * the empty-list message onto curRecordItemPainter_. Reserve-stop events arrive through
 * EventReceiver and are marshalled back with BeginInvoke to reload the list while keeping the
 * selection.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.Util;

namespace daldenia.PSXDTV.Record
{
	/// <summary>
	/// レコード一覧ビューを表します。
	/// </summary>
	[ToolboxItem(false)]
	class RecordListView : DTVView
	{
		/// <summary>
		/// Key whose entry in recordInfoBar_ toggleFilter relabels between search and close-search;
		/// it must match the Blue entry in that array for the relabel to take effect.
		/// </summary>
		private const RCKeys SEARCH_KEY = RCKeys.Blue;

		private IContainer components = null;
		private PSInputInfoBar inputInfoBar;
		private PSButton sortButton;
		private PSImageButton thumbModeButton;
		private PSImageButton listModeButton;
		private PSLabel psLabel3;
		private PSClockLabel psClockLabel1;
		private PSMappedLayoutPanel baseLayout;
		private PSImageCheckButton toggleViewAreaButton;
		private RecordList recordList;
		private SideTVPlayer sideTVPlayer;
		private PSHddSpaceBar hddSpaceBar;
		private HddRemainTimeLabel hddRemainTimeLabel;
		private PSHeader recordHeader;

		/// <summary>
		/// Static, so the mode chosen in any instance is reapplied by setViewMode on the next
		/// activation of any instance; it starts as Thumbnail, the enum's zero value.
		/// </summary>
		private static ViewMode viewMode_;

		/// <summary>
		/// Assigned only by the constructor that takes an app; every command, dialog and player
		/// helper below reads it.
		/// </summary>
		private IDTVApp app_;

		/// <summary>
		/// 録画データベースにアクセスするための API です。
		/// </summary>
		private DTVDataAccess dataAccess_;

		/// <summary>
		/// Mutable per-instance copy: toggleFilter rewrites the text of the SEARCH_KEY entry in
		/// place and re-sends the whole array to the bar.
		/// </summary>
		private InputInfoData[] recordInfoBar_ = new InputInfoData[]
		{
			new InputInfoData( RCKeys.Back, Properties.Resources.InputInfo_Back ),
			new InputInfoData( RCKeys.Ok, Properties.Resources.InputInfoRecord_Play ),
			new InputInfoData( RCKeys.Info, Properties.Resources.InputInfoRecord_RecordInfo ),
			new InputInfoData( RCKeys.Blue, Properties.Resources.InputInfoRecord_Search ),
			new InputInfoData( RCKeys.Yellow, Properties.Resources.InputInfoRecord_Sort ),
			new InputInfoData( RCKeys.Red, Properties.Resources.InputInfo_ToggleSidePlayer ),
			new InputInfoData( RCKeys.Menu, Properties.Resources.InputInfo_Menu ),			
		};

		/// <summary>
		/// Replaced by toggleFilter with a different resource name, so its ShowSideArea must be
		/// re-synced with toggleViewAreaButton each time it is recreated.
		/// </summary>
		private ViewBackgroundPainter bkgndPainter_;

		/// <summary>
		/// InnerMapOffset captured at construction (the designer's right inset of 200);
		/// toggleSidePlayer restores it when the side player is shown and uses Padding.Empty when
		/// hidden.
		/// </summary>
		private Padding viewAreaPadding_;

		/// <summary>
		/// 初めに表示されたときに <c>true</c>、それ以外では <c>false</c> です。
		/// </summary>
		private bool isFirstActivate = true;

		/// <summary>
		/// Painter currently installed in recordList; recordChanged writes its NotifyMessage, so
		/// setViewMode must have run before any reload.
		/// </summary>
		private RecordItemPainter curRecordItemPainter_;

		/// <summary>
		/// レコード一覧ビューを初期化します。
		/// </summary>
		public RecordListView()
			: base( ViewOptions.SidePlayer | ViewOptions.NotifyManager )
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// アプリケーション API を指定してレコード一覧ビューを初期化します。
		/// </summary>
		/// <param name="app">アプリケーション API です。</param>
		/// <param name="param">パラメータです。</param>
		public RecordListView( IDTVApp app, object param )
			: this()
		{
			app_ = app;
			dataAccess_ = app.DataAccess;

			// レコード一覧を初期化する
			recordHeader.Column = RecordItemPainterReport.Columns;
			// Gives the list the header control so it can display and size it; setViewMode later
			// shows it only in Report mode.
			recordList.Header = recordHeader;

			this.FreezeBounds();

			// Captured before any toggleSidePlayer call can change the offset, so the shown-state
			// padding is the designer value.
			viewAreaPadding_ = this.baseLayout.InnerMapOffset;
			bkgndPainter_ = new ViewBackgroundPainter( this, "recordListView" );
			bkgndPainter_.ShowSideArea = true;

			recordList.SetDataAccess( app, dataAccess_ );

			// Passing false only sets the sorter and header marks; records are first loaded later
			// by the deferred reset in OnViewActivated.
			setRecordSorter( new RecordStartTimeSorter(), false );
		}

		/// <inheritdoc />
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region DTVView

		/// <inheritdoc />
		public override void OnViewActivated()
		{
			base.OnViewActivated();

			// HDD の空き時間を更新する
			ResetFreeSpaceDrives( this.app_, this.hddRemainTimeLabel, this.hddSpaceBar );

			// Re-sends the entries so any search-label text changed by toggleFilter is what the
			// bar shows.
			inputInfoBar.SetInfo( recordInfoBar_ );

			// The designer starts the button checked; toggling only on mismatch makes the layout
			// follow the globally remembered side-player state.
			if ( toggleViewAreaButton.Checked != GlobalVariables.LastSidePlayerViewed )
			{
				toggleSidePlayer();
			}
			
			// Builds a fresh painter for the stored mode before the queued reset, since
			// recordChanged needs curRecordItemPainter_.
			setViewMode( viewMode_ );
			// The receiver forwards reserve-stop notifications to onReserveStop so the list
			// reloads when a recording ends.
			sideTVPlayer.AttachTVPlayer( app_, new RecordListView.EventReceiver( this, app_, this.Notify ) );
			recordList.Visible = true;

			// 最初だけ「録画番組を取得しています」と表示する。
			int notifyId = -1;
			// On later activations notifyId stays -1 and HideNotify(-1) is still called in the
			// finally block below.
			if ( isFirstActivate )
			{
				notifyId = this.Notify.ShowNotify( NotifyType.Message, NotifyHideReason.User, Properties.Resources.Msg_RecordListQuery, null );
			}

			// Queues the load on the UI message loop so activation returns first.
			this.BeginInvoke( new MethodInvoker( () =>
			{
				try
				{
					try 
					{
						if ( isFirstActivate )
						{
							isFirstActivate = false;
						}

						// The boolean result is not checked; an empty list is handled by
						// recordChanged and the selection step inside resetRecordList.
						resetRecordList( true, false );
						recordList.Focus();
					}
					catch ( Exception ex )
					{
						ErrorTrap.ExceptionMessage( ex );
					}
				}
				finally
				{
					// Runs even if the reload throws, so the "querying records" message is always
					// dismissed.
					this.Notify.HideNotify( notifyId );
				}
			} ) );
		}

		/// <inheritdoc />
		public override void OnViewDeactivated()
		{
			// Releases the player and hides the list before the base deactivation, the reverse of
			// the activation order.
			sideTVPlayer.DetachTVPlayer();
			recordList.Visible = false;

			base.OnViewDeactivated();
		}

		/// <inheritdoc />
		public override bool OnPSCommand( PSCommandEventArgs args )
		{
			// Delete, Menu and Widescreen report handled (true); Record, Search and SortList act
			// but return false; anything else goes to the side player and counts as handled only
			// for PSCommandResult.Handled. Exceptions are logged and yield false.
			try
			{
				switch ( args.Command )
				{
					case PSCommands.Delete:
						deleteSelectedItem();
						return true;

					case PSCommands.Menu:
						showMenu();
						return true;

					case PSCommands.Record:
						RecordListItemData itemData = recordList.SelectedItem;
						if ( itemData != null )
						{
							showRecordDetail( itemData.RecordData );
						}
						return false;

					case PSCommands.Search:
						toggleFilter();
						return false;
					case PSCommands.SortList:
						showRecordSortDialog();
						return false;
					case PSCommands.Widescreen:
						toggleSidePlayer();
						return true;

					default:
						return sideTVPlayer.OnPSCommand( args ) == PSCommandResult.Handled;
				}
			}
			catch ( Exception ex )
			{
				ErrorTrap.LogException( ex );
			}
			return false;
		}

		#endregion

		#region イベント処理

		private void recordList_SelectionChanged( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// Raised when the user confirms an item; plays the selected record if there is one.
		/// </summary>
		private void recordList_SelectionDetected( object sender, EventArgs e )
		{
			RecordListItemData itemData = recordList.SelectedItem;
			if ( itemData != null )
			{
				playRecord( itemData.RecordData );
			}
		}

		private void sortButton_Click( object sender, EventArgs e )
		{
			showRecordSortDialog();
		}

		private void thumbModeButton_Click( object sender, EventArgs e )
		{
			setViewMode( ViewMode.Thumbnail );
		}

		private void listModeButton_Click( object sender, EventArgs e )
		{
			setViewMode( ViewMode.Report );
		}
		
		#endregion

		/// <summary>
		/// Thumbnail gets a large-item painter; any other mode gets the report painter bound to the
		/// list, and only Report shows the column header.
		/// </summary>
		private void setViewMode( ViewMode mode )
		{
			RecordItemPainter painter;

			if ( mode == ViewMode.Thumbnail )
			{
				painter = new RecordItemPainterLarge( false );
			}
			else
			{
				painter = new RecordItemPainterReport( recordList );
			}

			// Carries the current empty-list message to the new painter so switching modes keeps
			// "no records" visible.
			if ( curRecordItemPainter_ != null )
			{
				painter.NotifyMessage = curRecordItemPainter_.NotifyMessage;
			}

			curRecordItemPainter_ = painter;
			recordList.SetItemPainter( painter );
			recordList.ShowHeader = mode == ViewMode.Report;
			recordList.VisibleSelection();
			viewMode_ = mode;
		}

		/// <summary>
		/// Forwards the command of the clicked hint to the application.
		/// </summary>
		private void inputInfoBar_InputInfoDataClicked( object sender, InputInfoBarEventArgs args )
		{
			app_.RaiseCommand( args.Command );
		}
			
		/// <summary>
		/// Unplayable records get a warning that offers deletion; playable ones open a
		/// RecordPlayView, unless this build disallows playback while the live player is in Reserve
		/// recording mode.
		/// </summary>
		private void playRecord( RecordData recordData )
		{
			if ( !recordData.Playable )
			{
				string msg;

				switch ( recordData.RecordResult )
				{
				// Abort and Cancel have their own texts; Failure and any other result share the
				// failed text.
				case TvRecordResult.Abort:
					msg = string.Format( Properties.Resources.Record_AbortMsg, recordData.RecordStatusText );
					break;
				case TvRecordResult.Cancel:
					msg = string.Format( Properties.Resources.Record_CancelMsg, recordData.RecordStatusText );
					break;
				case TvRecordResult.Failure:
				default:
					msg = string.Format( Properties.Resources.Record_FailedMsg, recordData.RecordStatusText );
					break;
				}

				// Button2 makes No the default, so an accidental confirm does not delete.
				DialogResult result = MessageDialog.Show(
					msg,
					Properties.Resources.Record_FailedMsgTitle,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2 );

				if ( result == DialogResult.Yes )
				{
					try
					{
						// Captured before DeleteRecord so the reload can reposition near the
						// removed row.
						int index = recordList.SelectedItemIndex;
						dataAccess_.DeleteRecord( recordData );
						this.resetRecordListWithIndex( index, true );
					}
					catch ( Exception ex )
					{
						ErrorTrap.ExceptionMessage( ex,
							Properties.Resources.Record_DeleteRecordError + ex.Message,
							Properties.Resources.AppName );
					}
				}
			}
			else
			{
				if ( !BuildOptions.SupportRecordplayInRecording )
				{
					TVLivePlayer livePlayer = app_.GetTVLivePlayer( false );
					if ( livePlayer.RecordingMode == RecordingMode.Reserve )
					{
						MessageDialog.Show( Properties.Resources.Record_PlayInRecordingNotSupported, Properties.Resources.AppName, MessageBoxIcon.Warning );
						return;
					}
				}

				try
				{
					// The view is pushed before playback starts; if PlayRecord throws, it is
					// popped so no empty player stays on the view stack, and the exception goes on
					// to the outer catch that reports it.
					RecordPlayView recordPlayer = new RecordPlayView( app_, true );

					app_.PushView( recordPlayer );

					try
					{
						recordPlayer.PlayRecord( recordData );
					}
					catch
					{
						app_.PopView();
						throw;
					}
				}
				catch ( Exception ex )
				{
					string errMsg = Properties.Resources.ErrMsg_PlayRecordFailed + ex.Message;
					ErrorTrap.ExceptionMessage( ex, errMsg, Properties.Resources.ErrTitle_PlayRecordFailed );
				}
			}
		}

		/// <summary>
		/// Protected records are refused outright; others are deleted after an OK/Cancel prompt
		/// that defaults to Cancel.
		/// </summary>
		private void deleteSelectedItem()
		{
			RecordListItemData itemData = recordList.SelectedItem;
			int index = recordList.SelectedItemIndex;

			if ( itemData != null )
			{
				RecordData recordData = itemData.RecordData;

				if ( recordData.IsProtected )
				{
					MessageDialog.Show( Properties.Resources.Record_RecordIsProtected,
						Properties.Resources.Record_DeleteRecordTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning );
					return;
				}

				string msg = string.Format( Properties.Resources.Record_DeleteRecordMsg, itemData.RecordData.Title );
				DialogResult result = MessageDialog.Show( msg, Properties.Resources.Record_DeleteRecordTitle,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );
				if ( result == DialogResult.OK )
				{
					try
					{
						TVRecordPlayer recordPlayer = app_.GetTVRecordPlayer( false );
						RecordData playingRec = recordPlayer.PlayingRecord;
						bool stopPlayer = false;
						// Records are matched by FilePath; if the record player is playing the one
						// being deleted it is inactivated first and remembered in stopPlayer.
						if ( playingRec != null && playingRec.FilePath == recordData.FilePath )
						{
							recordPlayer.Inactivate();
							stopPlayer = true;
						}

						dataAccess_.DeleteRecord( recordData );

						// 削除したアイテムと同じインデックスを選択することで、
						// 次のアイテムが選択されるようにする。
						int currentIndex = 0;
						// Example with 5 rows: deleting index 4 (the last) selects 3; deleting
						// index 2 selects min(3, 4) = 3; deleting the only row (index 0) selects
						// max(0, -1) = 0.
						if ( index == recordList.Items.Count - 1 )
						{
							currentIndex = Math.Max( 0, index - 1 );
						}
						else
						{
							currentIndex = Math.Min( index + 1, recordList.Items.Count - 1 );
						}

						this.resetRecordListWithIndex( currentIndex, true );
						// Deletion frees disk space, so both indicators are refreshed right away.
						this.updateHddSpace();

						// プレーヤを削除するコマンドを実行中なら、
						// プレーヤを見えなくする。
						if ( stopPlayer && sideTVPlayer.TVPlayer == recordPlayer && app_.IsCommandEnabled( PSCommands.StopPlayer ) )
						{
							app_.SetCommandEnable( PSCommands.StopPlayer, false );
						}
					}
					catch ( Exception ex )
					{
						ErrorTrap.ExceptionMessage( ex,
							Properties.Resources.Record_DeleteRecordError + ex.Message,
							Properties.Resources.AppName );
					}
				}
			}
		}

		/// <summary>
		/// Bulk delete categories chosen from the Ctrl+Shift menu entries.
		/// </summary>
		private enum RecordDeleteType
		{
			All,
			Short,
			Failed,
		}

		private enum ViewMode
		{
			Thumbnail,
			Report,
		}

		/// <summary>
		/// An unknown category returns before any prompt. Candidates are collected and then handed
		/// to DeleteRecordDialog, which does the deleting.
		/// </summary>
		private void deleteRecords( RecordDeleteType deleteType )
		{
			string msg;
			switch ( deleteType )
			{
			case RecordDeleteType.All:
				msg = Properties.Resources.Record_DeleteAllRecords;
				break;
			case RecordDeleteType.Short:
				msg = Properties.Resources.Record_DeleteShortRecords;
				break;
			case RecordDeleteType.Failed:
				msg = Properties.Resources.Record_DeleteFailedRecords;
				break;
			default:
				return;
			}

			DialogResult result = MessageDialog.Show( msg, Properties.Resources.Record_DeleteRecordTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );
			if ( result == DialogResult.Yes )
			{
				// Short means a duration strictly between zero and 3:00: a 2:59 record qualifies,
				// while 0:00 and exactly 3:00 do not.
				TimeSpan durationLimit = new TimeSpan( 0, 3, 0 );
				List<RecordData> deleteList = new List<RecordData>();

				TVLivePlayer livePlayer = app_.GetTVLivePlayer( false );
				RecordData playingRecord = null;
				// While the live player is recording, its last record is taken as the one in
				// use and is left out of every bulk delete, including All.
				if ( livePlayer.RecordingMode != RecordingMode.None )
				{
					playingRecord = livePlayer.LastRecordData;
				}

				// Candidates come from dataAccess_.GetRecordList(), not from the list's filtered
				// items, so an active search does not narrow a bulk delete.
				foreach ( RecordData recordData in dataAccess_.GetRecordList() )
				{
					if ( playingRecord != null && playingRecord.FilePath == recordData.FilePath )
					{
						continue;
					}

					bool isDelete = false;
					switch ( deleteType )
					{
					case RecordDeleteType.All:
						isDelete = true;
						break;
					case RecordDeleteType.Short:
						isDelete = recordData.Duration > TimeSpan.Zero && recordData.Duration < durationLimit;
						break;
					case RecordDeleteType.Failed:
						isDelete = !recordData.Playable;
						break;
					}

					if ( isDelete )
					{
						deleteList.Add( recordData );
					}
				}

				// An empty candidate list only shows an information message; the dialog is never
				// opened.
				if ( deleteList.Count == 0 )
				{
					MessageDialog.Show( Properties.Resources.Record_DeleteRecordNotFounded,
						Properties.Resources.Record_DeleteRecordTitle,
						MessageBoxIcon.Information );
					return;
				}

				DeleteRecordDialog dialog = new DeleteRecordDialog( dataAccess_, deleteList );
				dialog.ShowDialog();

				// The list is reloaded at index 0 and disk space is refreshed only when the dialog
				// reports at least one deletion.
				if ( dialog.DeleteRecordCount > 0 )
				{
					this.resetRecordListWithIndex( 0, true );
					this.updateHddSpace();
				}
			}
		}

		private void updateHddSpace()
		{
			hddRemainTimeLabel.UpdateNow();
			hddSpaceBar.UpdateNow();
		}

		/// <summary>
		/// The reload and the empty-message update run between BeginUpdate and EndUpdate, with
		/// EndUpdate in finally so the list is not left suspended after an exception.
		/// </summary>
		private void resetRecordListWithIndex( int idx, bool resetRecordData )
		{
			recordList.BeginUpdate();
			try
			{
				recordList.ResetRecordListWithIndex( idx );
				this.recordChanged();
			}
			finally
			{
				recordList.EndUpdate();
			}
		}

		/// <summary>
		/// レコード一覧を再初期化します。
		/// </summary>
		private bool resetRecordList( bool resetRecordData, bool failOnNoRecords )
		{
			// Returns what ResetRecordList returns; exceptions propagate to the caller after
			// EndUpdate runs.
			bool success = false;

			recordList.BeginUpdate();
			try
			{
				success = recordList.ResetRecordList();

				this.recordChanged();

				// まだ選択アイテムがなければ、
				// 先頭のデータを選択する。
				if ( recordList.SelectedItemIndex == -1 &&
				     recordList.Items.Count > 0 )
				{
					recordList.SelectedItemIndex = 0;
				}
			}
			finally
			{
				recordList.EndUpdate();
			}

			return success;
		}

		private void recordChanged()
		{
			// Requires curRecordItemPainter_ to be set; an empty list shows the no-records text,
			// otherwise the message is cleared.
			if ( recordList.Items.Count == 0 )
			{
				curRecordItemPainter_.NotifyMessage = Properties.Resources.Record_NoRecords;
			}
			else
			{
				curRecordItemPainter_.NotifyMessage = string.Empty;
			}
		}

		/// <summary>
		/// メニューを表示します。
		/// </summary>
		private void showMenu()
		{
			RecordListItemData itemData = recordList.SelectedItem;
			// An empty Records list is turned into null so the search and sort items below are
			// disabled both when there are none and when Records is null.
			IList<RecordData> records = recordList.Records;

			if ( records != null && records.Count == 0 )
			{
				records = null;
			}

			var menuItems = new List<PSMenuItem>();
			menuItems.AddRange( new PSMenuItem[]
			{
				new PSMenuItem()
				{
					// Click handlers capture itemData as it was when the menu was built; the
					// Enable flags keep them from running when it was null.
					Text = Properties.Resources.MenuRecord_Play,
					Enable = itemData != null,
					Click = ( EventHandler )delegate( object sender, EventArgs args ) 
					{
						playRecord( itemData.RecordData );
					}
				},

				new PSMenuItem()
				{
					Text = Properties.Resources.MenuRecord_RecordInfo,
					Enable = itemData != null,
					Click = ( EventHandler )delegate( object sender, EventArgs args )
					{
						showRecordDetail( itemData.RecordData );
					}
				},

				new PSMenuItem()
				{
					Text = Properties.Resources.MenuRecord_Delete,
					Enable = itemData != null,
					Click = ( EventHandler )delegate( object sender, EventArgs args )
					{
						deleteSelectedItem();
					}
				}
			} );

			// Ctrl + Shift
			if ( ( Control.ModifierKeys & Keys.Control ) != 0 &&
			     ( Control.ModifierKeys & Keys.Shift ) != 0 )
			{
				menuItems.AddRange( new PSMenuItem[]
				{
					new PSMenuItem()
					{
						Text = Properties.Resources.MenuRecord_DeleteFailedRecords,
						Click = ( EventHandler )delegate( object sender, EventArgs args ) 
						{
							this.deleteRecords( RecordDeleteType.Failed );
						}
					},

					new PSMenuItem()
					{
						Text = Properties.Resources.MenuRecord_DeleteShortRecords,
						Click = ( EventHandler )delegate( object sender, EventArgs args ) 
						{
							this.deleteRecords( RecordDeleteType.Short );
						}
					},

					new PSMenuItem()
					{
						Text = Properties.Resources.MenuRecord_DeleteAllRecords,
						Click = ( EventHandler )delegate( object sender, EventArgs args ) 
						{
							this.deleteRecords( RecordDeleteType.All );
						}
					}
				} );
	        }

	        menuItems.AddRange( new PSMenuItem[]
	        {
				PSMenuItem.Separator,

				new PSMenuItem()
				{
					Text = Properties.Resources.MenuRecord_ToggleViewMode,
					Click = ( EventHandler )delegate( object sender, EventArgs args )
					{
						setViewMode( ( viewMode_ == ViewMode.Report ) ? ViewMode.Thumbnail : ViewMode.Report );
					}
				},

				new PSMenuItem()
				{
					Text = ( recordList.RecordFilter is RecordAllFilter ) ?
						Properties.Resources.MenuRecord_Search :
				    	Properties.Resources.MenuRecord_SearchClose,
					Enable = records != null,
					Click = ( EventHandler )delegate( object sender, EventArgs args ) 
					{
						toggleFilter();
					}
				},

				new PSMenuItem()
				{
					Text = Properties.Resources.MenuRecord_Sort,
					Enable = records != null,
					Click = ( EventHandler )delegate( object sender, EventArgs args ) 
					{
				    	showRecordSortDialog();
					}
				},

				new PSMenuItem()
				{
					Text = Properties.Resources.Menu_ToggleSidePlayer,
					Click = ( EventHandler )delegate( object sender, EventArgs args )
					{
						toggleSidePlayer();
					}
				}
		    } );

			if ( BuildOptions.SupportDiscWritting )
			{
				menuItems.AddRange( new PSMenuItem[]
				{
					PSMenuItem.Separator,

					new PSMenuItem()
					{
						Text = BuildOptions.SupportBdWritting ?
							Properties.Resources.MenuRecord_BdDvdWrite :
							Properties.Resources.MenuRecord_DvdWrite,
						Enable = itemData != null || recordList.CheckedItemCount > 0,
						Click = ( EventHandler )delegate( object sender, EventArgs args )
						{
							writeRecordToDisk();
						}
					},
				} );
			}

			menuItems.AddRange( new PSMenuItem[]
			{
				PSMenuItem.Separator,
				
				new PSMenuItem( Properties.Resources.Menu_Close, ( EventHandler )null ),
			} );

			app_.ShowMenu( menuItems.ToArray() );
		}

		private void writeRecordToDisk()
		{
			try
			{
				List<RecordData> recList = new List<RecordData>();
				RecordListItemData data;
				// Scans every list item, not just checked ones, and keeps records that are
				// playable with GetCopyRemainCount() of zero or more.
				foreach ( object obj in recordList.Items )
				{
					data = ( RecordListItemData )obj;
					if ( data.RecordData.Playable && data.RecordData.GetCopyRemainCount() >= 0 )
					{
						recList.Add( data.RecordData );
					}
				}
				
				if ( recList.Count == 0 )
				{
					MessageDialog.Show( Properties.Resources.Notify_NoWriteRecords, Properties.Resources.AppName,
						MessageBoxIcon.Warning );
					return;
				}
				
				Burning.BurningRecords burningRecords = new Burning.BurningRecords();

				// Burning continues in the pushed selection view, which receives all gathered
				// candidates.
				Burning.BurnRecordSelectView selectView = new Burning.BurnRecordSelectView( app_, recList.ToArray() );
				app_.PushView( selectView );
			}
			catch ( Exception ex )
			{
				ErrorTrap.ExceptionMessage( ex );
			}
		}

		private void showRecordDetail( RecordData recordData )
		{
			// Works on the list's current selection. OK in the detail dialog plays the record;
			// otherwise the list repaints only if the protected flag changed while the dialog was
			// open.
			RecordListItemData itemData = recordList.SelectedItem;
			if ( itemData != null )
			{
				RecordDetailDialog dialog = new RecordDetailDialog( dataAccess_, itemData.RecordData, true , false);

				bool isProtectBefore = itemData.RecordData.IsProtected;
				if ( dialog.ShowDialog() == DialogResult.OK )
				{
					playRecord( itemData.RecordData );
				}
				else
				{
					if ( itemData.RecordData.IsProtected != isProtectBefore )
					{
						recordList.Refresh();
					}
				}
			}
		}

		private void toggleFilter()
		{
			// With no active filter the filter dialog opens, and canceling it leaves everything
			// shown; with a filter active it is replaced by the all filter.
			if ( recordList.RecordFilter is RecordAllFilter )
			{
				showRecordFilterDialog();
			}
			else
			{
			    recordList.SetRecordFilter( new RecordAllFilter(), true );
			}

			// Re-read after the change so the background, side area and hint text match the filter
			// actually in effect.
			bool allFilter = ( recordList.RecordFilter is RecordAllFilter );

			bkgndPainter_ = new ViewBackgroundPainter( this, allFilter ? "recordListView" : "recordSearchView" );
		    bkgndPainter_.ShowSideArea = toggleViewAreaButton.Checked;

			for ( int i = 0; i < recordInfoBar_.Length; i++ )
			{
			    if ( recordInfoBar_[i].Key == SEARCH_KEY )
			    {
				    if ( allFilter )
				    {
				        recordInfoBar_[i].Text = Properties.Resources.InputInfoRecord_Search;
				    }
				    else
				    {
				        recordInfoBar_[i].Text = Properties.Resources.InputInfoRecord_SearchClose;
				    }
				    break;
			    }
			}
			inputInfoBar.SetInfo( recordInfoBar_ );

			this.Invalidate();
		}

		private void showRecordFilterDialog()
		{
			RecordFilterDialog dialog = new RecordFilterDialog( dataAccess_ );
			if ( dialog.ShowDialog() == DialogResult.OK )
			{
				RecordFilter filter = dialog.SelectedFilter;
				// SetRecordFilter returning false means the filter matched nothing; the user is
				// told.
				if ( !recordList.SetRecordFilter( filter, true ) )
				{
					MessageDialog.Show( Properties.Resources.Record_FilteredRecordIsNotFounded,
						Properties.Resources.AppName,
						MessageBoxIcon.Information );
				}
			}
		}

		private void showRecordSortDialog()
		{
			RecordSortDialog dialog = new RecordSortDialog();

			// Pre-selects the current sorter; picking the same sorter type again reverses its
			// order in setRecordSorter.
			dialog.SelectedSorter = recordList.RecordSorter;
			if ( dialog.ShowDialog() == DialogResult.OK )
			{
				setRecordSorter( dialog.SelectedSorter, true );
			}
		}


		private void toggleViewAreaButton_Click( object sender, EventArgs e )
		{
		    toggleSidePlayer();
		}

		/// <summary>
		/// Flips the checked state and makes everything that depends on it follow: background side
		/// area, layout inset, the global remembered state and player visibility. Invalidate(true)
		/// repaints the child controls too.
		/// </summary>
		private void toggleSidePlayer()
		{
		    bool check = !toggleViewAreaButton.Checked;
		    toggleViewAreaButton.Checked = check;

		    this.bkgndPainter_.ShowSideArea = check;

		    if ( !check )
		    {
		        baseLayout.InnerMapOffset = Padding.Empty;
		    }
		    else
		    {
		        baseLayout.InnerMapOffset = viewAreaPadding_;
		    }
            GlobalVariables.LastSidePlayerViewed = check;
            sideTVPlayer.Visible = check;

		    this.Invalidate( true );
		}

		private void recordHeader_ColumnClicked( object sender, daldenia.PSResourceLib.Controls.ColumnClickEventArgs e )
		{
			// The column's Tag holds its RecordColumnType; clicks on other column types are
			// ignored.
			RecordColumnType type = ( RecordColumnType )e.Column.Tag;
			switch ( type )
			{
			case RecordColumnType.Broadcaster:
				setRecordSorter( new RecordServiceSorter(), true );
				break;

			case RecordColumnType.RecordDate:
				setRecordSorter( new RecordStartTimeSorter(), true );
				break;

			case RecordColumnType.Title:
				setRecordSorter( new RecordTitleSorter(), true );
				break;
			}
		}

		/// <summary>
		/// 録画一覧ソートを設定します。
		/// </summary>
		private void setRecordSorter( IRecordSorter sorter, bool resetRecords )
		{
			// 全域ソーターの昇順フラグを反転する
			IRecordSorter currentSorter = recordList.RecordSorter;
			// Repeating the current sorter type reverses the order: if start time is ascending and
			// the Record Date column is clicked, the new sorter becomes descending. A different
			// type keeps its own Ascending value.
			if ( currentSorter != null && sorter.GetType() == currentSorter.GetType() )
			{
				sorter.Ascending = !currentSorter.Ascending;
			}

			sortButton.Text = sorter.Name;

			// 列ヘッダのソートマークを設定する
			foreach ( ColumnData column in recordHeader.Column )
			{
				switch ( ( RecordColumnType )column.Tag )
				{
				case RecordColumnType.Broadcaster:
					// Only the column matching the sorter type gets an ascending or descending
					// mark; the other columns are cleared.
					column.SortState = sorter is RecordServiceSorter ? ( sorter.Ascending ? ColumnSortState.Ascending : ColumnSortState.Descending ) : ColumnSortState.None;
					break;
				case RecordColumnType.RecordDate:
					column.SortState = sorter is RecordStartTimeSorter ? ( sorter.Ascending ? ColumnSortState.Ascending : ColumnSortState.Descending ) : ColumnSortState.None;
					break;
				case RecordColumnType.Title:
					column.SortState = sorter is RecordTitleSorter ? ( sorter.Ascending ? ColumnSortState.Ascending : ColumnSortState.Descending ) : ColumnSortState.None;
					break;
				}
			}

			// Applied after the header marks are set; resetRecords decides whether the list
			// reloads now.
			recordList.SetRecordSorter( sorter, resetRecords );
			recordHeader.Refresh();
		}

		/// <summary>
		/// May be called off the UI thread; the work is marshalled with BeginInvoke and skipped
		/// once the view is disposed.
		/// </summary>
		internal void onReserveStop( uint recorderId, ReserveStopData rd )
		{
			MethodInvoker invoker = null;

			if ( !IsDisposed )
			{
				if ( invoker == null )
				{
					invoker = delegate {
						try
						{
							// Reloads only while this view is active, passing the selected record
							// so the list can keep it selected; errors are only logged.
							if ( this.app_.IsActiveView( this ) )
							{
								recordList.BeginUpdate();
								try
								{
									RecordListItemData itemData = recordList.SelectedItem;
									recordList.ResetRecordList( ( itemData != null ) ? itemData.RecordData : null );
									this.recordChanged();
								}
								finally
								{
									recordList.EndUpdate();
								}
							}
						}
						catch ( Exception ex )
						{
							ErrorTrap.LogException( ex );
						}
					};
				}

				BeginInvoke( invoker );
			}
		}

		/// <summary>
		/// レコード変更イベントを受け取るクラスです。
		/// </summary>
		private class EventReceiver : DTVEventNotifier
		{
			/// <summary>
			/// The view whose onReserveStop receives forwarded events.
			/// </summary>
			private RecordListView owner_;

			internal EventReceiver( RecordListView owner, IDTVApp app, NotifyManager notify )
				: base( app, notify )
			{
				owner_ = owner;
			}

			/// <summary>
			/// The base handler runs first, then the owning view reloads.
			/// </summary>
			internal override void OnReserveStop( uint recorderId, ReserveStopData rd )
			{
				base.OnReserveStop( recorderId, rd );
				owner_.onReserveStop( recorderId, rd );
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Lays out a 960x540 view; baseLayout is 880 wide: a 680-wide list set to Fill, plus a
		/// 188-wide side player on the right with a 12-pixel left margin, which is why
		/// InnerMapOffset reserves 12 + 188 = 200 on the right.
		/// </summary>
		private void InitializeComponent()
		{
			this.inputInfoBar = new PSInputInfoBar();
			this.sortButton = new PSButton();
			this.thumbModeButton = new PSImageButton();
			this.listModeButton = new PSImageButton();
			this.psLabel3 = new PSLabel();
			this.psClockLabel1 = new PSClockLabel();
			this.baseLayout = new PSMappedLayoutPanel();
			this.sideTVPlayer = new SideTVPlayer();
			this.recordList = new RecordList();
			this.recordHeader = new PSHeader();
			this.toggleViewAreaButton = new PSImageCheckButton();
			this.hddSpaceBar = new PSHddSpaceBar();
			this.hddRemainTimeLabel = new HddRemainTimeLabel();
			this.baseLayout.SuspendLayout();
			this.recordList.SuspendLayout();
			this.SuspendLayout();
			// 
			// inputInfoBar
			// 
			this.inputInfoBar.Infos = new InputInfoData[0];
			this.inputInfoBar.Location = new Point( 16, 497 );
			this.inputInfoBar.Margin = new Padding( 3, 3, 3, 0 );
			this.inputInfoBar.Name = "inputInfoBar";
			this.inputInfoBar.Selectable = false;
			this.inputInfoBar.Size = new Size( 928, 36 );
			this.inputInfoBar.TabIndex = 0;
			this.inputInfoBar.TabStop = false;
			this.inputInfoBar.InputInfoDataClicked += new InputInfoBarEventHandler( this.inputInfoBar_InputInfoDataClicked );
			// 
			// sortButton
			// 
			this.sortButton.Font = new PSFont( SpecialFontType.Gothic, 9F, FontStyle.Regular, GraphicsUnit.Point );
			this.sortButton.Icon = null;
			this.sortButton.Location = new Point( 38, 85 );
			this.sortButton.Name = "sortButton";
			this.sortButton.ResourceName = "recSortButton";
			this.sortButton.Selectable = false;
			this.sortButton.Size = new Size( 128, 24 );
			this.sortButton.TabIndex = 13;
			this.sortButton.TabStop = false;
			this.sortButton.Click += new EventHandler( this.sortButton_Click );
			// 
			// thumbModeButton
			// 
			this.thumbModeButton.Font = new PSFont( SpecialFontType.Gothic, 9F, FontStyle.Regular, GraphicsUnit.Point );
			this.thumbModeButton.Location = new Point( 170, 85 );
			this.thumbModeButton.Name = "thumbModeButton";
			this.thumbModeButton.ResourceName = "recThumbModeButton";
			this.thumbModeButton.Selectable = false;
			this.thumbModeButton.Size = new Size( 24, 24 );
			this.thumbModeButton.TabIndex = 12;
			this.thumbModeButton.TabStop = false;
			this.thumbModeButton.Click += new EventHandler( this.thumbModeButton_Click );
			// 
			// listModeButton
			// 
			this.listModeButton.Font = new PSFont( SpecialFontType.Gothic, 9F, FontStyle.Regular, GraphicsUnit.Point );
			this.listModeButton.Location = new Point( 194, 85 );
			this.listModeButton.Name = "listModeButton";
			this.listModeButton.ResourceName = "recListModeButton";
			this.listModeButton.Selectable = false;
			this.listModeButton.Size = new Size( 24, 24 );
			this.listModeButton.TabIndex = 12;
			this.listModeButton.TabStop = false;
			this.listModeButton.Click += new EventHandler( this.listModeButton_Click );
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.psLabel3.ForeColor = Color.White;
			this.psLabel3.Location = new Point( 342, 85 );
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new Size( 76, 24 );
			this.psLabel3.TabIndex = 14;
			this.psLabel3.Text = "録画残量";
			this.psLabel3.TextAlign = ContentAlignment.MiddleRight;
			// 
			// psClockLabel1
			// 
			this.psClockLabel1.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.psClockLabel1.ForeColor = Color.White;
			this.psClockLabel1.Location = new Point( 771, 48 );
			this.psClockLabel1.Name = "psClockLabel1";
			this.psClockLabel1.Selectable = false;
			this.psClockLabel1.Size = new Size( 162, 20 );
			this.psClockLabel1.TabIndex = 11;
			// 
			// baseLayout
			// 
			this.baseLayout.Controls.Add( this.sideTVPlayer );
			this.baseLayout.Controls.Add( this.recordList );
			this.baseLayout.InnerMapOffset = new Padding( 0, 0, 200, 0 );
			this.baseLayout.Location = new Point( 40, 122 );
			this.baseLayout.Name = "baseLayout";
			this.baseLayout.Size = new Size( 880, 346 );
			this.baseLayout.TabIndex = 18;
			this.baseLayout.TabStop = true;
			// 
			// sideTVPlayer
			// 
			this.baseLayout.SetAlignmentMargin( this.sideTVPlayer, new Padding( 12, 0, 0, 0 ) );
			this.sideTVPlayer.BaseBounds = new Rectangle( 692, 0, 188, 346 );
			this.sideTVPlayer.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.sideTVPlayer.Location = new Point( 692, 0 );
			this.sideTVPlayer.Margin = new Padding( 0 );
			this.sideTVPlayer.Name = "sideTVPlayer";
			this.sideTVPlayer.Size = new Size( 188, 346 );
			this.sideTVPlayer.SizeRatio = 1F;
			this.sideTVPlayer.TabIndex = 20;
			this.baseLayout.SetTablePosition( this.sideTVPlayer, ControlAlignment.Right );
			this.sideTVPlayer.TabStop = false;
			// 
			// recordList
			// 
			this.recordList.Controls.Add( this.recordHeader );
			this.recordList.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.recordList.HasViewMode = false;
			this.recordList.Location = new Point( 0, 0 );
			this.recordList.Name = "recordList";
			this.recordList.ResourceName = "ListBoxView";
			this.recordList.Selectable = true;
			this.recordList.Size = new Size( 680, 346 );
			this.recordList.TabIndex = 0;
			this.baseLayout.SetTablePosition( this.recordList, ControlAlignment.Fill );
			this.recordList.SelectionChanged += new EventHandler( this.recordList_SelectionChanged );
			this.recordList.SelectionDetected += new EventHandler( this.recordList_SelectionDetected );
			// 
			// recordHeader
			// 
			this.recordHeader.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.recordHeader.Location = new Point( 0, 0 );
			this.recordHeader.Name = "recordHeader";
			this.recordHeader.ResourceName = "HeaderView";
			this.recordHeader.Selectable = false;
			this.recordHeader.Size = new Size( 661, 29 );
			this.recordHeader.TabIndex = 26;
			this.recordHeader.Text = "psHeader1";
			this.recordHeader.ColumnClicked += new EventHandler<daldenia.PSResourceLib.Controls.ColumnClickEventArgs>( this.recordHeader_ColumnClicked );
			// 
			// toggleViewAreaButton
			// 
			this.toggleViewAreaButton.Checked = true;
			this.toggleViewAreaButton.Font = new PSFont( SpecialFontType.Gothic, 9F, FontStyle.Regular, GraphicsUnit.Point );
			this.toggleViewAreaButton.Location = new Point( 862, 85 );
			this.toggleViewAreaButton.Name = "toggleViewAreaButton";
			this.toggleViewAreaButton.ResourceName = "toggleViewAreaButton";
			this.toggleViewAreaButton.Selectable = false;
			this.toggleViewAreaButton.Size = new Size( 60, 24 );
			this.toggleViewAreaButton.TabIndex = 18;
			this.toggleViewAreaButton.Click += new EventHandler( this.toggleViewAreaButton_Click );
			// 
			// hddSpaceBar
			// 
			this.hddSpaceBar.Drives = null;
			this.hddSpaceBar.Font = new PSFont( SpecialFontType.Gothic, 9F, FontStyle.Regular, GraphicsUnit.Point );
			this.hddSpaceBar.Location = new Point( 522, 90 );
			this.hddSpaceBar.Name = "hddSpaceBar";
			this.hddSpaceBar.ResourceName = "HddBar";
			this.hddSpaceBar.SafeFreeSpace = 0L;
			this.hddSpaceBar.Selectable = false;
			this.hddSpaceBar.Size = new Size( 278, 14 );
			this.hddSpaceBar.TabIndex = 24;
			this.hddSpaceBar.Text = "hddSpaceBar1";
			// 
			// hddRemainTimeLabel
			// 
			this.hddRemainTimeLabel.Font = new PSFont( SpecialFontType.Gothic, 11F, FontStyle.Regular, GraphicsUnit.Point );
			this.hddRemainTimeLabel.ForeColor = Color.White;
			this.hddRemainTimeLabel.Location = new Point( 423, 85 );
			this.hddRemainTimeLabel.Name = "hddRemainTimeLabel";
			this.hddRemainTimeLabel.Selectable = false;
			this.hddRemainTimeLabel.Size = new Size( 61, 24 );
			this.hddRemainTimeLabel.TabIndex = 25;
			this.hddRemainTimeLabel.Text = " 0:00";
			this.hddRemainTimeLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// RecordListView
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add( this.hddRemainTimeLabel );
			this.Controls.Add( this.hddSpaceBar );
			this.Controls.Add( this.toggleViewAreaButton );
			this.Controls.Add( this.baseLayout );
			this.Controls.Add( this.sortButton );
			this.Controls.Add( this.psLabel3 );
			this.Controls.Add( this.inputInfoBar );
			this.Controls.Add( this.listModeButton );
			this.Controls.Add( this.thumbModeButton );
			this.Controls.Add( this.psClockLabel1 );
			this.Margin = new Padding( 0 );
			this.MinimumSize = new Size( 784, 441 );
			this.Name = "RecordListView";
			this.Padding = new Padding( 8, 8, 8, 0 );
			this.Size = new Size( 960, 540 );
			this.baseLayout.ResumeLayout( false );
			this.recordList.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion
	}
}
