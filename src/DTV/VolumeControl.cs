/*
 * Maps a 0 to 50 view volume onto the SDK volume scale through a fixed lookup table and drives an
 * IAudioControl with it. Reads go to the device and convert back by finding the table interval
 * that holds the SDK value. Writes clamp, skip changes that would not alter the device, and may
 * raise OnVolumeChanged with the mute and volume read back. The last applied mute and volume live
 * in static fields shared by every instance, so Activate on a new instance restores what an
 * earlier one set.
 */
using System;
using System.Collections.Generic;

using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Interface;

using System.Runtime.CompilerServices;

using daldenia.Util;

namespace daldenia.PSXDTV.DTV {
  /// <summary>
  /// Volume
  /// </summary>
  internal sealed class VolumeControl {
    private const int MIN_SDK_VOLUME  = -10000;
    private const int MAX_SDK_VOLUME  = 0;

    private const int MIN_VIEW_VOLUME = 0;
    private const int MAX_VIEW_VOLUME = 50;
    // volume value
    private static readonly int[] VOLUMES = {-10000, -6902, -5811, -5027,
                                          -4540, -4054, -3704, -3465, -3225, -2986, -2746, -2507,
                                          -2290, -2168, -2046, -1924, -1802, -1680, -1558, -1436,
                                          -1340, -1262, -1184, -1106, -1028,  -949,  -871,  -797,
                                           -747,  -698,  -649,  -600,  -551,  -501,  -452,  -403,
                                           -372,  -346,  -319,  -292,  -266,  -239,  -213,  -186,
                                           -159,  -133,  -106,   -79,   -53,   -26,     0};
    private static List<int> volumeMap_ = new List<int>(VOLUMES);
    private static bool lastMute_ = false;
    /// <summary>
    /// Static, so shared by every instance; it starts at the maximum view volume.
    /// </summary>
    private static int lastVolume_ = 50;
    // member
    private IAudioControl audioControl_;
    // volume change handler
    private VolumeChangeHandler dw;

    public event VolumeChangeHandler OnVolumeChanged {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add {
        dw += value;
      }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove {
        dw -= value;
      }
    }

    public VolumeControl(IAudioControl audioControl) {
      audioControl_ = audioControl;
    }
    /// <summary>
    /// most recent mute setting.
    /// </summary>
    public static bool LastMute {
      get { return lastMute_; }
      set { lastMute_ = value; }
    }
    /// <summary>
    /// most recent volume setting.
    /// </summary>
    public static int LastVolume {
      get { return lastVolume_; }
      set { lastVolume_ = Math.Max(0, Math.Min(value, MAX_VIEW_VOLUME)); }
    }

    /// <summary>
    /// ミュートを解除し、最後のボリュームを設定
    /// </summary>
    public void Activate() {
      // Both calls pass false, so restoring state raises no OnVolumeChanged; SetVolume also
      // unmutes whenever it changes the level.
      SetMute(false, false);
      SetVolume(lastVolume_, false);
    }

    /// <summary>
    /// update volume infomation
    /// </summary>
    public void Up() {
      // Goes through the Volume getter and setter, so stepping above 50 or below 0 is clamped by
      // SetVolume.
      Volume += 1;
    }
    /// <summary>
    /// update volume infomation
    /// </summary>
    public void Down() {
      Volume -= 1;
    }

    /// <summary>
    /// mute
    /// </summary>
    public bool Mute {
      get {
        try {
          if (audioControl_ != null) return audioControl_.GetMute();
        }
        catch (Exception e) {
          ErrorTrap.LogException(e);
        }
        return false;
      }
      set {
        // SetMute関数で一緒に処理する
        SetMute(value, true);
      }
    }
    /// <summary>
    /// min volume
    /// </summary>
    public static int MinVolume {
      get { return MIN_VIEW_VOLUME; }
    }
    /// <summary>
    /// max volume
    /// </summary>
    public static int MaxVolume {
      get { return MAX_VIEW_VOLUME; }
    }
    /// <summary>
    /// volume
    /// </summary>
    public int Volume {
      get {
        try {
          if (audioControl_ != null) {
            // Example: an SDK value of -6000 lies in [-6902, -5811) and maps to 1, while exactly 0
            // matches no interval and falls through to 50.
            int v = audioControl_.GetVolume();
            for (int i = 0; i < volumeMap_.Count - 1; i++) {
              if (volumeMap_[i] <= v && v < volumeMap_[i + 1]) return i;
            }
          }
        }
        catch (Exception e) {
          ErrorTrap.LogException(e);
        }
        // Also returned when no control is present or the read throws.
        return MAX_VIEW_VOLUME;
      }
      set {
        // SetVolume() で実装
        SetVolume(value, true);
      }
    }
    /// <summary>
    /// mute
    /// </summary>
    public void SetMute(bool mute, bool raiseChangeEvent) {
      // Thrown outside the try, so it reaches the caller instead of being logged.
      if (audioControl_ == null) throw new InvalidOperationException();
      try {
        if (audioControl_.GetMute() != mute) {
          audioControl_.SetMute(mute);
          // 変更されたら直前の値に反映する
          lastMute_ = mute;
          // switch, changeは切り替え時のみ通知する
          if (raiseChangeEvent) volumeChanged();
        }
      }
      catch (Exception e) {
        ErrorTrap.LogException(e);
      }
    }
    /// <summary>
    /// volume
    /// </summary>
    public void SetVolume(int vol, bool raiseChangeEvent) {
      if (audioControl_ == null) throw new InvalidOperationException();
      try {
        // Clamps out-of-range input, e.g. 60 becomes 50 and -3 becomes 0.
        int v = Math.Max(0, Math.Min(vol, MAX_VIEW_VOLUME));
        // When the device already holds this level, nothing is written, mute is left as it is,
        // lastVolume_ is not updated and no event fires.
        if (audioControl_.GetVolume() != volumeMap_[v]) {
          audioControl_.SetVolume(volumeMap_[v]);
          // 音量調整したらMuteをとく
          audioControl_.SetMute(false);
          // 変更されたら直前の値に反映する
          lastVolume_ = v;
          // switch, changeは切り替え時のみ通知する
          if (raiseChangeEvent) volumeChanged();
        }
      }
      catch (Exception e) {
        ErrorTrap.LogException(e);
      }
    }
    private void volumeChanged() {
      // Handlers get the values read back from the device, not the ones that were requested.
      if (dw != null) dw(Mute, Volume);
    }
  }
}
