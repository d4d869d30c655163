/*
 * Burns recorded TV programmes to DVD or BD through the SDK burning player and asks the user
 * through dialogs whenever a choice is needed. The constructor sets up the player, its drive, disc
 * and burning interfaces, and a hidden window that watches for media changes. The caller lists
 * drives, calls SelectDrive, sets Records and then calls StartBurning, which runs discBurnProc on
 * its own thread. That thread reads the disc, checks the encryption key, and writes records one by
 * one. SDK callbacks reach it through EventReceiver, which stores results in fields and signals
 * AutoResetEvents that the thread waits on. Progress, dialogs and the final result all go back
 * through the IDiscBurnEventReceiver given to StartBurning.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Event;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.Interface;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.Record.Burning
{
  /// <summary>
  /// ディスク書き込み処理クラス
  /// </summary>
  class DiscBurner : IDisposable
  {
    /// <summary>
    /// Value of selectedDriveIndex_ until SelectDrive succeeds; IsDriveSelected and StartBurning
    /// test against it.
    /// </summary>
    private const int DRIVE_NOT_SELECTED = -1;

    /// <summary>
    /// Hidden window that asks Windows for volume arrival and removal notices for a CD-ROM drive
    /// and raises MediaChanged when one comes in.
    /// </summary>
    private class DiscChangeWatchWindow : NativeWindow
    {
      private const int WM_DESTROY = 0x0002;

      public event EventHandler MediaChanged;

      /// <summary>
      /// Kept from the constructor but not read anywhere in this class.
      /// </summary>
      private DiscBurner owner_;
      /// <summary>
      /// Handle returned by RegisterDeviceNotification; it is unregistered on WM_DESTROY only when
      /// it is non-zero.
      /// </summary>
      private IntPtr notifyHandle_;

      public DiscChangeWatchWindow(DiscBurner owner)
      {
        owner_ = owner;

        // Empty styles give a window that is never shown; it exists only to receive messages.
        CreateParams myCP = new CreateParams();
        myCP.Style = 0;
        myCP.ExStyle = 0;
        myCP.ClassStyle = 0;
        myCP.Caption = this.GetType().Name;

        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
          myCP.Parent = WinAPI.HWND_DESKTOP;   // 親をデスクトップにしてメッセージのみウィンドウにする
        }

        // CreateHandle sends WM_CREATE to WndProc before it returns, so the notification is
        // registered while the constructor runs.
        this.CreateHandle(myCP);
      }

      protected override void WndProc(ref Message m)
      {
        switch (m.Msg)
        {
          case WinAPI.WM_CREATE:
            // The filter tells RegisterDeviceNotification to report media changes for the volumes
            // set in UnitMask.
            WinAPI.DEV_BROADCAST_VOLUME broadcastVolume = new WinAPI.DEV_BROADCAST_VOLUME();
            broadcastVolume.Size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinAPI.DEV_BROADCAST_VOLUME));
            broadcastVolume.Type = WinAPI.DBT_DEVTYP_VOLUME;
            broadcastVolume.Reserved = 0;
            broadcastVolume.UnitMask = 0;
            broadcastVolume.Flags = WinAPI.DBTF_MEDIA;

            // Only the first CD-ROM drive sets a bit because of the break. For example, drive
            // "E:\" gives i = 4 and a mask of 0x10. If no CD-ROM drive exists, the mask stays 0.
            foreach (System.IO.DriveInfo info in System.IO.DriveInfo.GetDrives())
            {
              int i = info.Name[0] - 'A';
              if (info.DriveType == System.IO.DriveType.CDRom)
              {
                broadcastVolume.UnitMask |= (uint)(1 << (int)i);
                break;
              }
            }

            // The struct is copied into unmanaged memory for the API call. The memory is freed
            // right after registration, once the call has returned.
            IntPtr devBroadcast = System.Runtime.InteropServices.Marshal.AllocHGlobal(broadcastVolume.Size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(broadcastVolume, devBroadcast, false);
            notifyHandle_ = WinAPI.RegisterDeviceNotification(this.Handle, devBroadcast, WinAPI.DEVICE_NOTIFY_WINDOW_HANDLE);
            // The error code is read and logged whether the registration succeeded or not.
            int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            PSDebug.Log("LastError : " + errorCode);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(devBroadcast);
            break;

          case WM_DESTROY:
            if (notifyHandle_ != IntPtr.Zero)
            {
              WinAPI.UnregisterDeviceNotification(notifyHandle_);
            }
            break;

          // WParam carries the device event type; only arrival and remove-complete raise
          // MediaChanged, and other types pass straight on to base.WndProc.
          case WinAPI.WM_DEVICECHANGE:
            switch (m.WParam.ToInt32())
            {
              case WinAPI.DBT_DEVICEARRIVAL:
                mediaChanged(true, m.LParam);
                break;

              case WinAPI.DBT_DEVICEREMOVECOMPLETE:
                mediaChanged(false, m.LParam);
                break;
            }
            break;
        }

        // Every message, handled or not, still reaches the default processing.
        base.WndProc(ref m);
      }

      private void mediaChanged(bool mediaArrival, IntPtr ptr)
      {
        // With no subscriber the change is dropped; both arrival and removal raise the same
        // EventArgs.Empty event.
        if (MediaChanged != null)
        {
          MediaChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Adapter passed to DTVEventProcessor; each SDK burning callback is forwarded unchanged to the
    /// matching private handler of the owning DiscBurner.
    /// </summary>
    private class EventReceiver : DTVEventReceiver
    {
      private DiscBurner owner_;
      internal EventReceiver(DiscBurner owner)
      {
        owner_ = owner;
      }

      internal override void OnBurningDownloadKeyPatchResult(BurningKeyDownloadResultEventArgs args)
      {
        owner_.onBurningDownloadKeyPatchResult(args);
      }
      internal override void OnBurningStartBurn(EventArgs args)
      {
        owner_.onBurningStartBurn(args);
      }
      internal override void OnBurningFlushInformation(EventArgs args)
      {
        owner_.onBurningFlushInformation(args);
      }
      internal override void OnBurningFinalizedDisc(EventArgs args)
      {
        owner_.onBurningFinalizedDisc(args);
      }
      internal override void OnBurningTaskFinish(EventArgs args)
      {
        owner_.onBurningTaskFinish(args);
      }
      internal override void OnBurningTaskAbnormalClose(EventArgs args)
      {
        owner_.onBurningTaskAbnormalClose(args);
      }
      internal override void OnBurningTaskUserAbort(EventArgs args)
      {
        owner_.onBurningTaskUserAbort(args);
      }
      internal override void OnBurningInterrupted(BurningInterruptEventArgs args)
      {
        owner_.onBurningInterrupted(args);
      }
      internal override void OnBurningProgress(BurningProgressEventArgs args)
      {
        owner_.onBurningProgress(args);
      }
    }

    /// <summary>
    /// Thrown inside discBurnProc so that a cancel seen between steps lands in its own catch and
    /// ends as Cancelled without an error dialog.
    /// </summary>
    private class BurnCancelledException : Exception
    {
      public BurnCancelledException()
      {
      }
    }

    private DiscChangeWatchWindow watchWindow_;

    // 外部からの操作
    private DiscBurnFormat discBurnType_;
    private BurningPlayerCW burningPlayer_;

    // 書き込みドライブオブジェクト
    private IDiscInfo discInfo_;
    /// <summary>
    /// driveInfo_, discInfo_, burning_ and burningInfo_ all come from burningPlayer_ after
    /// Initialize, and Dispose sets them to null.
    /// </summary>
    private IDriveInfo driveInfo_;
    private IBurning burning_;
    private IBurningInfo burningInfo_;

    /// <summary>
    /// Last result of readDiscInfo; checkFormatNeeded and the retry path of
    /// StartBurning/ResumeBurning read its Formattable and FormatRequired flags.
    /// </summary>
    private ExDiscInfo curDiscInfo_;

    /// <summary>
    /// Set by StartBurning; every status update, dialog and completion goes through it, so it must
    /// be set before discBurnProc calls any of them.
    /// </summary>
    private IDiscBurnEventReceiver eventReceiver_;

    private int selectedDriveIndex_ = DRIVE_NOT_SELECTED;

    private RecordData[] writeRecords_;
    /// <summary>
    /// Advanced by the burn thread and read by WritingRecord from other threads.
    /// </summary>
    private int writeRecordIndex_;

    private System.Threading.Thread discBurnThread_;

    /// <summary>
    /// int.MaxValue marks that no download result has arrived yet; checkKeyState resets it before
    /// each download.
    /// </summary>
    private DOWNLOAD_KEY_RESULT downloadKeyResult_ = (DOWNLOAD_KEY_RESULT)int.MaxValue;
    /// <summary>
    /// Set by onBurningDownloadKeyPatchResult; checkKeyState blocks on it until the key download
    /// reports its outcome.
    /// </summary>
    private System.Threading.AutoResetEvent downloadKeyEvent_ = new System.Threading.AutoResetEvent(false);

    /// <summary>
    /// Written by the task finish, abnormal close and user abort handlers just before
    /// recordBurnEvent_ is set, and by the burn thread when the user cancels.
    /// </summary>
    private DiscBurnResult recordBurnResult_;
    private System.Threading.AutoResetEvent recordBurnEvent_ = new System.Threading.AutoResetEvent(false);

    /// <summary>
    /// Signalled by onBurningInterrupted when the SDK needs a disc change; burnInterruptArgs_ holds
    /// the message to show.
    /// </summary>
    private System.Threading.AutoResetEvent burnInterruptEvent_ = new System.Threading.AutoResetEvent(false);
    private BurningInterruptEventArgs burnInterruptArgs_;

    private DiscBurnStatus lastStatus_;
    /// <summary>
    /// Set by AbortBurning and cleared by StartBurning; discBurnProc checks it before the disc
    /// title step and before each record.
    /// </summary>
    private bool cancelRequested_;

    internal DiscBurner(DiscBurnFormat discType)
    {
      DiscName = "";
      discBurnType_ = discType;
      // The setting is clamped to 2400..9600. For example, 12000 becomes 9600 and 1000 becomes
      // 2400. Bitrate is only passed to the SDK for DVD.
      Bitrate = PDSetting.Settings.DVDBurningBitrate;
      Bitrate = Math.Max(2400, Math.Min(Bitrate, 9600));

      // The processor's OnDTVEvent is handed to the player as its callback, so SDK events reach
      // EventReceiver and then this object's handlers.
      IDTVEventProcessor eventProcessor = new DTVEventProcessor(new EventReceiver(this));

      byte[] authentication = DTVAuthentication.GetAuthenticationData();

      burningPlayer_ = new BurningPlayerCW();
      try
      {
        BURNING_FORMAT format;
        switch (discBurnType_)
        {
          case DiscBurnFormat.DVD: format = BURNING_FORMAT.BURN_FORMAT_DVD; break;
          case DiscBurnFormat.BD: format = BURNING_FORMAT.BURN_FORMAT_BD; break;
          // Only DVD and BD are supported; any other format throws here, and the catch below
          // disposes the player.
          default: throw new ApplicationException();
        }

        // Initialize must run before the Get* calls below, which take their interfaces from the
        // initialized player.
        burningPlayer_.Initialize(format,
          eventProcessor.OnDTVEvent,
          authentication);

        driveInfo_ = burningPlayer_.GetIDriveInfo();
        discInfo_ = burningPlayer_.GetIDiscInfo();

        burning_ = burningPlayer_.GetIBurning();
        burningInfo_ = burningPlayer_.GetIBurningInfo();

        watchWindow_ = new DiscChangeWatchWindow(this);
        watchWindow_.MediaChanged += new EventHandler(watchWindow__MediaChanged);

        PSDebug.Log("DiscBurner Initialized");
      }
      catch
      {
        // Any failure during setup disposes the player before rethrowing, so a half-built burner
        // does not keep the SDK player open.
        burningPlayer_.Dispose();
        throw;
      }
    }

    void watchWindow__MediaChanged(object sender, EventArgs e)
    {
    }

    public void Dispose()
    {
      PSDebug.Log("DiscBurner.Dispose");

      // Destroying the handle sends WM_DESTROY, which unregisters the device notification. Mono
      // destroys only control windows; there nothing was registered, so the handle is released.
      if (watchWindow_.Handle != IntPtr.Zero)
      {
        // On Win32NT the handle is destroyed. On any other platform it is only released.
        if (Environment.OSVersion.Platform == PlatformID.Win32NT) watchWindow_.DestroyHandle(); else watchWindow_.ReleaseHandle();
      }

      if (discBurnThread_ != null)
      {
        if (discBurnThread_.IsAlive)
        {
          // Wakes the burn thread only if it is blocked in a wait or sleep. If the Join gives up
          // after 5 seconds, the player and the fields below are left to the thread still using them.
          discBurnThread_.Interrupt();
        }

        if (!discBurnThread_.Join(5000)) return;
        discBurnThread_ = null;
      }

      if (burningPlayer_ != null)
      {
        burningPlayer_.Dispose();
        burningPlayer_ = null;
      }

      discInfo_ = null;
      driveInfo_ = null;
      burning_ = null;
      burningInfo_ = null;
    }

    /// <summary>
    /// 書き込みドライブ一覧取得
    /// </summary>
    /// <returns></returns>
    public List<string> GetDrives()
    {
      // The returned list is in SDK drive order, so a list position can be passed directly to
      // SelectDrive or GetDriveName.
      int driveCount = driveInfo_.GetNumOfDrives();

      List<string> dvdDrives = new List<string>();

      for (int driveIndex = 0; driveIndex < driveCount; driveIndex++)
      {
        dvdDrives.Add(driveInfo_.GetDriveName(driveIndex));
      }

      return dvdDrives;
    }

    /// <summary>
    /// ドライブが選択済みか
    /// </summary>
    public bool IsDriveSelected { get { return selectedDriveIndex_ != DRIVE_NOT_SELECTED; } }

    /// <summary>
    /// 書き込みドライブ選択
    /// </summary>
    /// <param name="drive"></param>
    public void SelectDrive(int drive)
    {
      try
      {
        // selectedDriveIndex_ changes only after the SDK accepts the drive; on failure the
        // exception is logged, rethrown, and the previous selection stays.
        driveInfo_.SelectDrive(drive);
        selectedDriveIndex_ = drive;
      }
      catch (Exception ex)
      {
        Util.ErrorTrap.LogException(ex);
        throw;
      }
    }

    public int SelectedDriveIndex { get { return selectedDriveIndex_; } }

    /// <summary>
    /// ドライブ名取得
    /// </summary>
    /// <param name="drive">ドライブ番号（0～）</param>
    /// <returns></returns>
    public string GetDriveName(int drive)
    {
      return driveInfo_.GetDriveName(drive);
    }

    /// <summary>
    /// ディスク名最大値
    /// </summary>
    public int MaxDiscNameLength
    {
      get
      {
        // DVD disc names allow 32 units and any other format allows 128.
        if (discBurnType_ == DiscBurnFormat.DVD)
        {
          return 32;
        }
        else
        {
          return 128;
        }
      }
    }

    /// <summary>
    /// ディスクタイプ
    /// </summary>
    public DiscBurnFormat DiscType { get { return discBurnType_; } }

    /// <summary>
    /// ディスク名
    /// </summary>
    public string DiscName { get; set; }

    /// <summary>
    /// ビットレート
    /// </summary>
    public int Bitrate { get; set; }

    /// <summary>
    /// 書き込む録画データ
    /// </summary>
    public RecordData[] Records
    {
      get { return writeRecords_; }
      set
      {
        writeRecords_ = value;
        PSDebug.Log("DiscBurner set {0} records", value.Length);
      }
    }

    /// <summary>
    /// 書き込み中の録画データ
    /// </summary>
    public RecordData WritingRecord
    {
      get
      {
        // The index is copied once so that a concurrent increment by the burn thread cannot move
        // it between the bounds check and the array read.
        int recordIndex = writeRecordIndex_;
        if (0 <= recordIndex && recordIndex < writeRecords_.Length)
        {
          return writeRecords_[recordIndex];
        }

        return null;
      }
    }

    /// <summary>
    /// 現在の状態
    /// </summary>
    public DiscBurnStatus Status { get { return lastStatus_; } }

    /// <summary>
    /// 書き込み開始
    /// </summary>
    public void StartBurning(IDiscBurnEventReceiver eventReceiver)
    {
      PSDebug.Log("DiscBurner StartBurning");

      // These resets happen before the drive check, so a failed call still clears the previous
      // receiver and cancel flag.
      writeRecordIndex_ = 0;
      eventReceiver_ = eventReceiver;
      cancelRequested_ = false;

      if (selectedDriveIndex_ == DRIVE_NOT_SELECTED) throw new InvalidOperationException();

      // The burn runs on a new thread, so every eventReceiver_ callback from discBurnProc arrives
      // off the caller's thread. Records must already be set, because discBurnProc reads
      // writeRecords_.Length.
      discBurnThread_ = new System.Threading.Thread(discBurnProc);
      discBurnThread_.Start();
    }

    /// <summary>
    /// 中止要求
    /// </summary>
    public void AbortBurning()
    {
      try
      {
        PSDebug.Log("DiscBurner.AbortBurning");

        // The flag is set before the SDK call so the record loop stops at its next check even if
        // the SDK abort throws.
        cancelRequested_ = true;
        burning_.AbortBurning();
      }
      catch (Exception ex)
      {
        Util.ErrorTrap.LogException(ex);
        // When the SDK abort fails, the result is reported here directly as Cancelled.
        complete(DiscBurnResult.Cancelled);
      }
    }

    /// <summary>
    /// 書き込み処理
    /// </summary>
    private void discBurnProc()
    {
      bool needCloseAllSession;

      try
      {
        PSDebug.Log("DiscBurner  burning thread started");

        // ディスク情報を読み込む
        while (!readDiscInfo())
        {
          if (!quertCancelOrInsertNextDisc(true))
          {
            complete(DiscBurnResult.Cancelled);
            return;
          }
        }

        //======
        // 暗号化キーの確認
        //======
        if (!checkKeyState())
        {
          complete(DiscBurnResult.Cancelled);
          return;
        }

        // The user's format choice decides whether the first StartBurning closes all sessions.
        needCloseAllSession = checkFormatNeeded();

        if (cancelRequested_) throw new BurnCancelledException();

        //=================
        // ディスク名設定
        //=================
        if (!string.IsNullOrEmpty(DiscName))
        {
          setDiscTitle(DiscName);
        }

        //=================
        // 書き込み処理
        //=================
        recordBurnResult_ = DiscBurnResult.Success;

        writeRecordIndex_ = 0;
        // Each pass writes one record: initialize, set the title, start, wait for the SDK to
        // finish, then FinishBurning. A cancel stops the loop before the next record.
        while (writeRecordIndex_ < writeRecords_.Length && !cancelRequested_)
        {
          PSDebug.Log("DiscBurner  start record {0}", writeRecordIndex_);

          setStatus(DiscBurnStatus.Prepare, Properties.Resources.DiscBurnStatus_Prepare, 0);

          RecordData curTSData = writeRecords_[writeRecordIndex_];

          PSDebug.Log("DiscBurner  InitializeBurning {0}", curTSData.FilePath);

          // The SDK's -1 is turned into an exception, which the general catch shows as an error
          // and reports as AbnormalClosed.
          if (burning_.InitializeBurning(curTSData.FilePath) == -1)
          {
            throw new ApplicationException(Properties.Resources.DiscBurnInitFailed);
          }

          if (discBurnType_ == DiscBurnFormat.DVD)
          {
            PSDebug.Log("DiscBurner  SetBitrate  DVD-VR  {0}", Bitrate);
            burning_.SetBitrate(Bitrate);
          }

          IPlayList playList = burningPlayer_.GetIPlayList();

          string fileName = TVLib.ReplaceAribSpecChar(curTSData.Title);
          PSDebug.Log("DiscBurner  SetTitle {0}", fileName);

          // The playlist gets two forms of the title: an ASCII form, where .NET turns non-ASCII
          // characters into '?', and an encoded form. DVD uses code page 932 with CODE_ARIB, and
          // BD uses UTF-16 big-endian with CODE_MOJI.
          byte[] ascii = System.Text.Encoding.ASCII.GetBytes(fileName);
          byte[] title;
          STRING_CODE stringCode;
          if (discBurnType_ == DiscBurnFormat.DVD)
          {
            title = System.Text.Encoding.GetEncoding(932).GetBytes(fileName);
            stringCode = STRING_CODE.CODE_ARIB;
          }
          else
          {
            title = System.Text.Encoding.BigEndianUnicode.GetBytes(fileName);
            stringCode = STRING_CODE.CODE_MOJI;
          }

          if (title != null)
          {
            playList.SetOriginalPlayList(ascii, stringCode, title, new long[1]);
          }

          // 書き込み開始
          int startBurnResult = 0;
          bool startBurned = false;
          int retryCount = 0;

          while (true)
          {
            try
            {
              PSDebug.Log("DiscBurner  StartBurning");

              // On a retry, sessions are also closed if the re-read disc now reports that
              // formatting is required.
              bool closeAllSession = needCloseAllSession || (retryCount > 0 && curDiscInfo_.FormatRequired);
              // Further writes are allowed for every record except the last. With 3 records,
              // indices 0 and 1 pass true and index 2 passes false.
              bool allowAdditionalWrite = writeRecordIndex_ != writeRecords_.Length - 1;
              startBurnResult = burning_.StartBurning(closeAllSession, false, allowAdditionalWrite);

              startBurned = true;
              break;
            }
            catch (Pixela.PxDTVSDK.DTVDiscAccessException ex)
            {
              // The SDK reports the disc error in the exception's Data under "ErrorCode".
              DISC_ERROR discError = (DISC_ERROR)ex.Data["ErrorCode"];
              // A refused error dialog leads to the cancel-or-next-disc prompt. Continuing there,
              // or accepting the first dialog, goes on to the retry steps below.
              if (!showDiskError(discError))
              {
                if (!queryAbortOrRetryOtherDisc(true))
                {
                  recordBurnResult_ = DiscBurnResult.Cancelled;
                  break;
                }
              }

              // A reformat-needed error forces the next attempt to close all sessions instead of
              // re-reading the disc.
              if (discError == DISC_ERROR.DISC_ERROR_DISC_REFORMAT_NEEDED)
              {
                needCloseAllSession = true;
              }
              else if (!readDiscInfo())
              {
                recordBurnResult_ = DiscBurnResult.Cancelled;
                break;
              }
            }

            retryCount++;
          }

          eventReceiver_.RecordChanged(curTSData);

          // startBurned stays false when the retry loop was left by a cancel. The Cancelled set
          // inside the loop is then kept and no error message is shown.
          if (!startBurned) break;

          if (startBurnResult != TVLib.TVRESULT_SUCCESS)
          {
            showStartBurningError(startBurnResult);
            recordBurnResult_ = DiscBurnResult.AbnormalClosed;
            break;
          }

          // WaitAny returns 0 when the record task has ended and 1 for a disc-change request. Each
          // disc change is handled, and then the loop waits again for the same record.
          while (System.Threading.WaitHandle.WaitAny(new System.Threading.WaitHandle[]{recordBurnEvent_, burnInterruptEvent_}) == 1)
          {
            // When discChange gives up, Cancelled overwrites the result; otherwise the resumed
            // burn keeps running until a task-end handler signals recordBurnEvent_.
            if (!discChange(burnInterruptArgs_))
            {
              recordBurnResult_ = DiscBurnResult.Cancelled;
              break;
            }
          }

          PSDebug.Log("DiscBurner  recordBurnResult_='{0}'", recordBurnResult_);

          // Cancelled or AbnormalClosed, whether set by a handler or by the user, stops the
          // remaining records and skips FinishBurning.
          if (recordBurnResult_ != DiscBurnResult.Success) break;

          PSDebug.Log("DiscBurner  FinishBurning");
          burning_.FinishBurning();

          eventReceiver_.RecordChanged(null);

          // Closing all sessions is applied only to the first record written in this run.
          needCloseAllSession = false;
          ++writeRecordIndex_;
        }

        PSDebug.Log("DiscBurner  burning completed with '{0}'", recordBurnResult_);

        // The disc is ejected whatever the result, and before the completion dialog.
        ejectDisc();

        if (recordBurnResult_ == DiscBurnResult.Success)
        {
          showMessage(Properties.Resources.DiscBurn_Completed, null, MessageBoxIcon.Information);
        }

        complete(recordBurnResult_);
      }
      catch (Pixela.PxDTVSDK.DTVResourceUnavailableException ex)
      {
        // The SDK puts the missing resource's kind in Data["ResourceType"]; each known kind maps
        // to its own message, and all others share a generic one.
        RESOURCE_TYPE resourceType = (RESOURCE_TYPE)ex.Data["ResourceType"];
        string msg;
        switch (resourceType)
        {
          case RESOURCE_TYPE.RESOURCE_KEY:
            msg = Properties.Resources.Msg_EncryptionKeyUnavailable;
            break;

          case RESOURCE_TYPE.RESOURCE_FIRMWARE:
            msg = Properties.Resources.Msg_FirmwareUnavailable;
            break;

          case RESOURCE_TYPE.RESOURCE_FREE_VIRTUAL_SIDE:
            msg = Properties.Resources.Msg_VirtualSideUnavailable;
            break;

          default:
            msg = Properties.Resources.Msg_ResourceUnavailable;
            break;
        }
        showMessage(msg, null, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        complete(DiscBurnResult.AbnormalClosed);
      }
      catch (BurnCancelledException ex)
      {
        Util.ErrorTrap.LogException(ex);
        complete(DiscBurnResult.Cancelled);
      }
      catch (Exception ex)
      {
        Util.ErrorTrap.LogException(ex);
        showMessage(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        complete(DiscBurnResult.AbnormalClosed);
      }
    }

    /// <summary>
    /// ディスク交換処理
    /// </summary>
    /// <param name="args"></param>
    /// <returns>true==成功, false==中止</returns>
    private bool discChange(BurningInterruptEventArgs args)
    {
      // 一旦書き込み終了
      ejectDisc();

      // ディスク交換のメッセージを表示
      DialogResult result = showMessage(args.Message, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
      // Abort returned by the receiver ends the change; Cancel leads to the cancel-or-next-disc
      // prompt, and continuing there goes on as OK does.
      if (result == DialogResult.Abort)
      {
        return false;
      }
      else if (result == DialogResult.Cancel && !queryAbortOrRetryOtherDisc(true)) return false;

      // 書き込み再開
      while (true)
      {
        // An unreadable disc leads to the cancel-or-next-disc prompt each time until the disc
        // reads or the user gives up.
        if (!readDiscInfo())
        {
          if (queryAbortOrRetryOtherDisc(true))
          {
            continue;
          }
          else
          {
            return false;
          }
        }

        try
        {
          int resumeResult = TVLib.TVRESULT_SUCCESS;
          // The new disc may trigger the format question again, and its answer applies to this
          // resume.
          bool needCloseAllSession = checkFormatNeeded();
          int retryCount = 0;
          while (true)
          {
            try
            {
              PSDebug.Log("DiscBurner  ResumeBurning");

              bool closeAllSession = needCloseAllSession || (retryCount > 0 && curDiscInfo_.FormatRequired);
              bool allowAdditionalWrite = writeRecordIndex_ != writeRecords_.Length - 1;
              resumeResult = burning_.ResumeBurning(closeAllSession, false, allowAdditionalWrite);

              // A plain error result is turned into an exception so the catch below offers the
              // user a retry or cancel.
              if (resumeResult == TVLib.TVRESULT_ERROR)
              {
                throw new ApplicationException(Properties.Resources.DiscBurn_ResumeUnknownFailed);
              }

              break;
            }
            catch (Pixela.PxDTVSDK.DTVDiscAccessException ex)
            {
              DISC_ERROR discError = (DISC_ERROR)ex.Data["ErrorCode"];
              if (!showDiskError(discError))
              {
                if (!queryAbortOrRetryOtherDisc(true))
                {
                  recordBurnResult_ = DiscBurnResult.Cancelled;
                  return false;
                }
              }

              // Unlike the first write, a reformat-needed error here also re-reads the disc before
              // retrying.
              if (!readDiscInfo())
              {
                recordBurnResult_ = DiscBurnResult.Cancelled;
                return false;
              }
            }

            ++retryCount;
          }

          return true;
        }
        catch (Exception ex)
        {
          Util.ErrorTrap.LogException(ex);

          // OK falls through to the top of the outer loop and re-reads the disc; Cancel asks
          // whether to give up first.
          result = showMessage(ex.Message, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          if (result == DialogResult.Abort)
          {
            return false;
          }
          else if (result == DialogResult.Cancel)
          {
            if (!queryAbortOrRetryOtherDisc(true)) return false;
          }
        }
      }
    }

    /// <summary>
    /// When the user gives up, this also calls AbortBurning, which sets cancelRequested_ and tells
    /// the SDK to stop.
    /// </summary>
    private bool queryAbortOrRetryOtherDisc(bool showFirstCancelNotify)
    {
      if (!quertCancelOrInsertNextDisc(showFirstCancelNotify))
      {
        AbortBurning();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Two-step prompt: an optional confirmation of cancelling (Yes gives up, default No), then a
    /// request for the next disc (OK returns true). Cancel on the second dialog loops, and from
    /// then on the confirmation is always shown. Abort from either dialog returns false.
    /// </summary>
    private bool quertCancelOrInsertNextDisc(bool showFirstCancelNotify)
    {
      DialogResult result;
      int messageCount = 0;

      while (true)
      {
        if (messageCount > 0 || showFirstCancelNotify)
        {
          result = showMessage(Properties.Resources.DiscBurn_CancelNotify, null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
          if (result == DialogResult.Abort)
          {
            PSDebug.Log("DiscBurner  quertCancelOrInsertNextDisc  aborted");
            return false;
          }
          else if (result == DialogResult.Yes)
          {
            PSDebug.Log("DiscBurner  quertCancelOrInsertNextDisc  cancelled");
            return false;
          }
        }

        result = showMessage(Properties.Resources.DiscBurn_NeedNextDisc, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        if (result == DialogResult.Abort)
        {
          return false;
        }
        else if (result == DialogResult.OK)
        {
          return true;
        }

        ++messageCount;
      }
    }

    /// <summary>
    /// Maps a non-success StartBurning result to its resource message; codes not listed show the
    /// generic message with the raw number formatted in.
    /// </summary>
    private void showStartBurningError(int startBurnResult)
    {
      string kugiriErrString;
      switch (startBurnResult)
      {
        case 0x1001:
          kugiriErrString = Properties.Resources.DiscBurnError_AlreadyGraphCreated;
          break;

        case 0x1002:
          kugiriErrString = Properties.Resources.DiscBurnError_GraphCreationFailed;
          break;

        case 0x1003:
          kugiriErrString = Properties.Resources.DiscBurnError_FilterSetupFailed;
          break;

        case 0x2001:
          kugiriErrString = Properties.Resources.DiscBurnError_InvalidRecord;
          break;

        case 0x2002:
          kugiriErrString = Properties.Resources.DiscBurnError_InvalidNIT;
          break;

        case 0x2003:
          kugiriErrString = Properties.Resources.DiscBurnError_InvalidPMT;
          break;

        case 0x3001:
          kugiriErrString = Properties.Resources.DiscBurnError_FewVirtualSide;
          break;

        case 0x3002:
          kugiriErrString = Properties.Resources.DiscBurnError_ContentVerificationError;
          break;

        case 0x3003:
          kugiriErrString = Properties.Resources.DiscBurnError_InvalidContentInfo;
          break;

        case 0x3006:
          kugiriErrString = Properties.Resources.DiscBurnError_SecurityError;
          break;

        case 0x4001:
          kugiriErrString = Properties.Resources.DiscBurnError_TooManyCopy;
          break;

        default:
          kugiriErrString = string.Format(Properties.Resources.DiscBurnError_Unknown, startBurnResult);
          break;
      }

      showMessage(kugiriErrString, null, MessageBoxIcon.Error);
    }
    
    /// <summary>
    /// Eject failures are only logged, so they never stop the caller from going on or reporting a
    /// result.
    /// </summary>
    private void ejectDisc()
    {
      try
      {
        PSDebug.Log("DiscBurner  ejectDisc");
        burning_.Eject();
      }
      catch (Exception ex)
      {
        Util.ErrorTrap.LogException(ex);
      }
    }

    /// <summary>
    /// DVD passes the same code page 932 bytes for both title forms with CODE_ARIB. BD passes ASCII
    /// and UTF-16 big-endian bytes with CODE_MOJI. An error result throws, so discBurnProc ends as
    /// AbnormalClosed.
    /// </summary>
    private void setDiscTitle(string title)
    {
      int result;

      if (discBurnType_ == DiscBurnFormat.DVD)
      {
        byte[] titleBytes = System.Text.Encoding.GetEncoding(932).GetBytes(title);

        result = discInfo_.SetDiscTitle(titleBytes, STRING_CODE.CODE_ARIB, titleBytes);
      }
      else
      {
        byte[] asciiTitleBytes = System.Text.Encoding.ASCII.GetBytes(title);
        byte[] unicodeTitleBytes = System.Text.Encoding.BigEndianUnicode.GetBytes(title);

        result = discInfo_.SetDiscTitle(asciiTitleBytes, STRING_CODE.CODE_MOJI, unicodeTitleBytes);
      }

      if (result == TVLib.TVRESULT_ERROR)
      {
        throw new ApplicationException(Properties.Resources.DiscBurn_SetTitleFailure);
      }
    }

    /// <summary>
    /// A disc that can be formatted but does not need it prompts the user (default No). Otherwise
    /// the disc's own FormatRequired flag is returned unchanged.
    /// </summary>
    private bool checkFormatNeeded()
    {
      if (curDiscInfo_.Formattable && !curDiscInfo_.FormatRequired)
      {
        DialogResult result = showMessage(Properties.Resources.DiscBurn_QueryFormat, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

        return result == DialogResult.Yes;
      }
      else
      {
        return curDiscInfo_.FormatRequired;
      }
    }

    /// <summary>
    /// Loops until GetExDiscInfo succeeds and stores it in curDiscInfo_. Returns false only when
    /// the user declines a retry.
    /// </summary>
    private bool readDiscInfo()
    {
      while (true)
      {
        try
        {
          PSDebug.Log("DiscBurner  readDiscInfo");
          // Each attempt shows the reading message with 0 percent under the Burning status.
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurn_DiscReading, 0);
          curDiscInfo_ = discInfo_.GetExDiscInfo();

          PSDebug.Log("    disc-type={0}  free-space={1}", curDiscInfo_.Type, curDiscInfo_.FreeDiscSpace);
        }
        catch (Pixela.PxDTVSDK.DTVDiscAccessException ex)
        {
          if (!showDiskError(ex)) return false;
          continue;
        }
        catch (Exception ex)
        {
          string msg = string.Format(Properties.Resources.DiscError_UnknownError, ex.Message);
          DialogResult result = showMessage(msg, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          // Abort and Cancel both stop retrying; any other answer tries again.
          if (result == DialogResult.Abort || result == DialogResult.Cancel) return false;
          continue;
        }

        break;
      }

      return true;
    }

    private bool showDiskError(Pixela.PxDTVSDK.DTVDiscAccessException ex)
    {
      DISC_ERROR err = (DISC_ERROR)ex.Data["ErrorCode"];
      return showDiskError(err);
    }

    /// <summary>
    /// Returns true when the user chooses to retry or continue. Most errors offer Retry/Cancel.
    /// Reformat-needed uses Yes/No, disc-full uses OK/Cancel, and unknown errors show the enum name
    /// in a generic message.
    /// </summary>
    private bool showDiskError(DISC_ERROR err)
    {
      PSDebug.Log("DiscBurner  disc error='{0}'", err);

      switch (err)
      {
        // ディスクチェック失敗
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_DISCCHECK:
          return showMessage(Properties.Resources.DiscError_DiscCheckFailure, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;

        // 非サポートのディスク
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_NOT_SUPPORTED:
          return showMessage(Properties.Resources.DiscError_DiscNotSupported, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;

        // ディスクが読めない（リトライする）
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_NOT_READ:
          return showMessage(Properties.Resources.DiscError_BadDisc, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;

        // ディスクが挿入されていない
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_NO_DISC:
          return showMessage(Properties.Resources.DiscError_NoDisc, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;

        // ディスクフォーマットが必要
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_DISC_REFORMAT_NEEDED:
          return showMessage(Properties.Resources.DiscError_NeedFormat, null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes;

        // ライトプロテクトエラー
        //「リトライする＝はい」
        case DISC_ERROR.DISC_ERROR_WRITE_PROTECT:
          return showMessage(Properties.Resources.DiscError_WriteProtected, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;

        // 容量不足(BDのみ)
        //「続行する＝OK」
        case DISC_ERROR.DISC_ERROR_DISC_FULL:
          return showMessage(Properties.Resources.DiscError_DiscFull, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK;

        default:
          string msg = string.Format(Properties.Resources.DiscError_UnknownError, err.ToString());
          return showMessage(msg, null, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Retry;
      }
    }

    private bool checkKeyState()
    {
      KEY_STATUS keyStatus;

      // DVD uses the CPRM key and any other format uses AACS.
      KEY_TYPE keyType = discBurnType_ == DiscBurnFormat.DVD ? KEY_TYPE.KEY_CPRM : KEY_TYPE.KEY_AACS;

      keyStatus = driveInfo_.GetKeyStatus(keyType);
      PSDebug.Log("DiscBurner  key state='{0}'", keyStatus);

      if (keyStatus != KEY_STATUS.KEY_STATUS_OK)
      {
        if (!queryDownloadKey(keyStatus)) return false;

        if (keyType == KEY_TYPE.KEY_CPRM)
        {
          setStatus(DiscBurnStatus.KeyDownloading, Properties.Resources.DiscBurn_CprmKeyDownloading, 0);
        }
        else
        {
          setStatus(DiscBurnStatus.KeyDownloading, Properties.Resources.DiscBurn_AacsKeyDownloading, 0);
        }

        // The sentinel is reset so a result from an earlier download is not taken for this one.
        downloadKeyResult_ = (DOWNLOAD_KEY_RESULT)int.MaxValue;
        int result = driveInfo_.DownloadKeyPatch(keyType);
        if (result != TVLib.TVRESULT_SUCCESS)
        {
          showMessage(TVLib.GetDownloadKeyResultErrorString(downloadKeyResult_), null, MessageBoxIcon.Error);
          return false;
        }

        // キー書き込み完了待ち
        downloadKeyEvent_.WaitOne();
        if (downloadKeyResult_ != DOWNLOAD_KEY_RESULT.DL_SUCCESS)
        {
          showMessage(TVLib.GetDownloadKeyResultErrorString(downloadKeyResult_), null, MessageBoxIcon.Error);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Asks whether to download a key, based on its status. A revoked key always returns false.
    /// Statuses not listed return true and go straight to download without a prompt.
    /// </summary>
    private bool queryDownloadKey(KEY_STATUS keyStatus)
    {
      DialogResult result;

      switch (keyStatus)
      {
        case KEY_STATUS.KEY_STATUS_TOO_NEW_OPER_PARAM:
          result = showMessage(Properties.Resources.DiscBurn_AboutToKeyExpire, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          return result == DialogResult.Yes;

        case KEY_STATUS.KEY_STATUS_OLD_OPER_PARAM:
          result = showMessage(Properties.Resources.DiscBurn_KeyExpired, null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          return result == DialogResult.Yes;

        case KEY_STATUS.KEY_STATUS_NO_KEY:
          result = showMessage(Properties.Resources.DiscBurn_KeyNotExists, null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
          return result == DialogResult.Yes;

        case KEY_STATUS.KEY_STATUS_REVOCATED:
          result = showMessage(Properties.Resources.DiscBurn_KeyRevoked, null, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
          return false;

        case KEY_STATUS.KEY_STATUS_CORRUPTED_ALL:
        case KEY_STATUS.KEY_STATUS_CORRUPTED_PART:
          result = showMessage(Properties.Resources.DiscBurn_KeyDownloadAgain, null, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
          return result == DialogResult.Yes;
      }

      return true;
    }

    /// <summary>
    /// The result is stored before Set, so checkKeyState reads it once WaitOne returns.
    /// </summary>
    private void onBurningDownloadKeyPatchResult(BurningKeyDownloadResultEventArgs args)
    {
      downloadKeyResult_ = args.DownloadKeyResult;
      downloadKeyEvent_.Set();
    }

    private void onBurningStartBurn(EventArgs args)
    {
      setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_Started, 0);
    }

    private void onBurningFlushInformation(EventArgs args)
    {
      setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_FlushInformation, 0);
    }

    private void onBurningInterrupted(BurningInterruptEventArgs args)
    {
      // The args are stored before the event is set, so discBurnProc finds them once WaitAny
      // returns 1.
      burnInterruptArgs_ = args;
      burnInterruptEvent_.Set();

      PSDebug.Log("DiscBurner  disc-change='{0}'", args.Reason);
    }

    private void onBurningFinalizedDisc(EventArgs args)
    {
      setStatus(DiscBurnStatus.Finalizing, Properties.Resources.DiscBurnStatus_Finalize, 0);
    }

    /// <summary>
    /// This handler and the next two each store a final record result and then release the WaitAny
    /// in discBurnProc.
    /// </summary>
    private void onBurningTaskFinish(EventArgs args)
    {
      PSDebug.Log("DiscBurner  OnBurningTaskFinish");
      recordBurnResult_ = DiscBurnResult.Success;
      recordBurnEvent_.Set();
    }

    private void onBurningTaskAbnormalClose(EventArgs args)
    {
      PSDebug.Log("DiscBurner  OnBurningTaskAbnormalClose");
      // The error dialog is shown before the waiting burn thread is released.
      showMessage(Properties.Resources.DiscBurn_AbnormalClose, null, MessageBoxIcon.Error);
      recordBurnResult_ = DiscBurnResult.AbnormalClosed;
      recordBurnEvent_.Set();
    }

    private void onBurningTaskUserAbort(EventArgs args)
    {
      PSDebug.Log("DiscBurner  OnBurningTaskUserAbort");
      recordBurnResult_ = DiscBurnResult.Cancelled;
      recordBurnEvent_.Set();
    }

    private void onBurningProgress(BurningProgressEventArgs args)
    {
      PSDebug.Log("DiscBurner  OnBurningProgress  {0} {1}", args.State, args.Percent);

      // Each known progress state maps to its own message with the SDK's percent; states not
      // listed do not update the status.
      switch (args.State)
      {
        case BurningProgressState.PhysicalFormat:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_PhysicalFormat, args.Percent);
          break;

        case BurningProgressState.LogicalFormat:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_LogicalFormat, args.Percent);
          break;

        case BurningProgressState.Reopen:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_Reopen, args.Percent);
          break;

        case BurningProgressState.Burning:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_WriteProgress, args.Percent);
          break;

        case BurningProgressState.Blank:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_Blank, args.Percent);
          break;

        case BurningProgressState.Close:
          setStatus(DiscBurnStatus.Burning, Properties.Resources.DiscBurnStatus_Close, args.Percent);
          break;
      }
    }

    /// <summary>
    /// Every exit path of discBurnProc ends here, and AbortBurning also calls it when the SDK abort
    /// throws.
    /// </summary>
    private void complete(DiscBurnResult result)
    {
      PSDebug.Log("DiscBurner  complete  {0}", result);

      // Any result other than Success leaves the status at Failed.
      lastStatus_ = result == DiscBurnResult.Success ? DiscBurnStatus.Completed : DiscBurnStatus.Failed;
      eventReceiver_.BurnCompleted(result);
    }

    /// <summary>
    /// lastStatus_ is kept so the Status property can report the latest state to callers that poll
    /// it.
    /// </summary>
    private void setStatus(DiscBurnStatus status, string msg, int per)
    {
      lastStatus_ = status;
      eventReceiver_.StatusChanged(status, msg, per);
    }

    private DialogResult showMessage(string msg, string title, MessageBoxIcon icon)
    {
      return showMessage(msg, title, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1);
    }

    /// <summary>
    /// A null title becomes the application name. The dialog is shown by eventReceiver_, and its
    /// result drives every user choice above, including the Abort value that several callers treat
    /// as giving up.
    /// </summary>
    private DialogResult showMessage(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
    {
      if (title == null)
      {
        title = Properties.Resources.AppName;
      }

      return eventReceiver_.ShowMessage(msg, title, buttons, icon, defButton);
    }
  }
}
