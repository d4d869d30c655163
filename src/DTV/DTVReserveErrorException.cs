/*
 * Wraps a reservation failure as an exception whose Message is text fixed at construction: the
 * TVLib text for an SDK error code, a caller-supplied message, or both. The text is logged through
 * PSDebug when the exception is created.
 */
using System;

using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Event;

using daldenia.PSResourceLib;

using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.DTV {
  /// <summary>
  /// reserve exception
  /// </summary>
  class DTVReserveErrorException : ApplicationException {
    private RESERVATION_ERROR err_;
    private string msg_;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="err"></param>
    internal DTVReserveErrorException(RESERVATION_ERROR err) {
      err_ = err;
      msg_ = TVLib.GetReserveErrorString(err_);
      PSDebug.Log("DTVReserveErrorException  " + err.ToString());
    }


    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="err"></param>
    internal DTVReserveErrorException(bool isUnknownError, string exceptionMsg) {
      if(isUnknownError) {
        err_ = RESERVATION_ERROR.UNKNOWN;
        msg_ = TVLib.GetReserveErrorString(err_) +"\n"+ exceptionMsg;
      }
      else {
        // exception message
        msg_ = exceptionMsg;
      }
      PSDebug.Log("DTVReserveErrorException  " +msg_);
    }



    public override string Message {
      get { return msg_; }
    }
  }
}
