/*
 * Builds the newest-recordings list for a push-info panel. QueryPushInfo sorts all records newest
 * first, skips the recording currently in progress and any unplayable ones, and keeps at most 20.
 * The nested LatestRecordPushInfo holds that list under a lock and draws each row with a
 * thumbnail, date range and title. WaitNextQuery returns true only after ReserveStopped has
 * signalled and false when the termination event wins.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using daldenia.PSResourceLib;
using daldenia.Util;
using System.Drawing;

using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.PushInfo
{
	/// <summary>
	/// 新着番組情報取得クエリ
	/// </summary>
	class LatestRecordPushInfoQuery : PushInfoQuery
	{
		const int MAX_PUSHINFO_ITEMS = 20;
		IDTVApp app_;
		/// <summary>
		/// Auto-reset, so each signal releases one wait. Several ReserveStopped calls made while
		/// nothing is waiting collapse into one pending signal.
		/// </summary>
		AutoResetEvent queryChangedEvent_ = new AutoResetEvent( false );

		internal LatestRecordPushInfoQuery( IDTVApp app )
		{
			this.app_ = app;
		}

		internal override void ReserveStopped()
		{
			queryChangedEvent_.Set();
		}

		protected override IPushInfo QueryPushInfo( out int sleepTime )
		{
			sleepTime = 0;

			try {
				LatestRecordPushInfo pushinfo = new LatestRecordPushInfo();

				List<RecordData> recList = new List<RecordData>( app_.DataAccess.GetRecordList() );
				List<RecordData> resultList = new List<RecordData>();
				TVLivePlayer txlp = app_.GetTVLivePlayer( false );
				RecordData currentRec = null;
				recList.Sort( delegate( RecordData lhs, RecordData rhs )
				{
					// The comparison is negated to sort by StartTime in descending order, so the
					// 20-item cut keeps the latest recordings.
					return (-1) * lhs.StartTime.CompareTo( rhs.StartTime );
				});

				// 録画中注目番組を除外
				if( txlp.RecordingMode != RecordingMode.None ) {
					currentRec = txlp.LastRecordData;
				}

				foreach( RecordData rec in recList ) {
					// The recording in progress is matched by FilePath, not by reference. With 30
					// playable records, the loop stops once the 20th has been added.
					if( (currentRec == null || currentRec.FilePath != rec.FilePath) && rec.Playable ) {
						resultList.Add( rec );
						if( resultList.Count == MAX_PUSHINFO_ITEMS ) {
							break;
						}
					}
				}

				pushinfo.SetRecords( resultList );

				return pushinfo;
			}
			catch( Exception exp ) {
				// On failure, null is returned instead of a partial list.
				ErrorTrap.LogException( exp );
			}
			return null;
		}

		protected override bool WaitNextQuery( EventWaitHandle termEvent )
		{
			// Index 0 is termEvent and index 1 the query-change event. WaitAny reports the lowest
			// signalled index, so termination wins when both are set.
			int index = WaitHandle.WaitAny( new WaitHandle[] { termEvent, queryChangedEvent_ } );
			return (index == 1);
		}

		class LatestRecordPushInfo : IPushInfo
		{
			struct SubCtrls
			{
				internal static readonly string Image = "image";
				internal static readonly string Service = "service";
				internal static readonly string Time = "time";
				internal static readonly string Title = "title";
			}

			List<RecordData> records_;
			PSResourceLib.ResControl res_;
			// アイテム項目用
			Brush[] textBrush_;
			Font upperLineFont_;
			Font lowerLineFont_;
			ItemLayouter itemLayout_ = null;
			PSResourceLib.ImageElement noWatch_;

			/// <summary>
			/// Guards records_, which SetRecords replaces from the query side while Count,
			/// DrawPushInfo and GetTargetObject read it.
			/// </summary>
			object recordLock_ = new object();

			internal LatestRecordPushInfo()
			{
				// Requires PSResource to be initialised; layout, brushes, fonts and the noWatch
				// image all come from this one resource control.
				this.res_ = PSResource.Instance.GetControl( "TopMenu/pushInfo_LatestRecord" );
				itemLayout_ = new ItemLayouter(res_);
				itemLayout_ = new ItemLayouter( res_ );

				itemLayout_.Layout( res_.Bounds );

				// Index 0 is the normal text brush and index 1 the selected one, picked in
				// DrawPushInfo by pd.Selected.
				this.textBrush_ = res_.Props.GetBrushArray( new string[] { "textBrush_nrm", "textBrush_sel" } );
				this.upperLineFont_ = res_.Props.GetFont( "upperLineFont" );
				this.lowerLineFont_ = res_.Props.GetFont( "lowerLineFont" );
				this.noWatch_ = itemLayout_.GetResource( SubCtrls.Image ).TryGetImage( "noWatch" );
			}

			internal void SetRecords( List<RecordData> recs )
			{
				lock( recordLock_ ) {
					this.records_ = recs;
				}
			}

			public int Count
			{
				get {
					int count;
					lock( recordLock_ ) {
						count = (records_ == null) ? 0 : records_.Count;
					}
					return count;
				}
			}

			public void DrawPushInfo( PushInfoPaintData pd )
			{
				Rectangle rect = pd.Bounds;
				RecordData record = null;

				lock( recordLock_ ) {
					// An index outside the list draws nothing. The record is fetched under the
					// lock and drawn after the lock is released.
					if( 0 <= pd.Index && pd.Index < records_.Count ) {
						record = records_[pd.Index];
					}
				}
				if( record == null ) {
					return;
				}

				Graphics g = pd.Graphics;
				rect = itemLayout_.GetBounds( SubCtrls.Image, pd.Bounds.Location );
				// The cached thumbnail is used first. Without one, an unwatched record gets the
				// noWatch image and a watched one a black box.
				Image img = ThumbnailCache.GetImage( record );

				if( img != null ) {
					g.DrawImage( img, rect, new Rectangle( 0, 0, img.Width, img.Height ), GraphicsUnit.Pixel );
				}
				else if( !record.IsWatched ) {
					g.DrawImage( (Image)noWatch_.Image, rect, new Rectangle( 0, 0, noWatch_.Width, noWatch_.Height ), GraphicsUnit.Pixel );
				}
				else {
					g.FillRectangle( Brushes.Black, rect);
				}

				Brush brush = textBrush_[pd.Selected ? 1 : 0];
				string timeText = DateTimeLib.GetDateRangeString( record.StartTime, record.EndTime );
				rect = itemLayout_.GetBounds( SubCtrls.Time, pd.Bounds.Location );
				g.DrawString( timeText, upperLineFont_, brush, rect, GraphicsLib.StringFormats.MiddleLeft );

				rect = itemLayout_.GetBounds( SubCtrls.Title, pd.Bounds.Location );
				g.DrawString( record.Title, lowerLineFont_, brush, rect, GraphicsLib.StringFormats.MiddleLeft );
			}

			public object GetTargetObject( int at )
			{
				RecordData record = null;
				lock( recordLock_ ) {
					if( 0 <= at && at < records_.Count ) {
						record = records_[at];
					}
				}
				// An out-of-range index returns null; otherwise the record is wrapped as play
				// parameters.
				if( record != null ) {
					return new RecordPlayParams { Record = record };
				}
				return null;
			}
		}
	}
}
