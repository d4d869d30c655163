/*
 * Thin wrapper that forwards tuner queries and settings to the SDK receiver interface. Each call
 * fetches that interface fresh through Receiver() and casts the application's broadcast enum to
 * the SDK's where one is passed. SDK results are returned as they are, with two exceptions: the IC
 * card query copies three fields into an application-side IcCardInfo, and the two setters turn an
 * unexpected return code into an exception.
 */
using System;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Data;
using Pixela.PxDTVSDK.Interface;
using Info = Pixela.PxDTVSDK.Info;

namespace daldenia.PSXDTV.DTV
{
    /// <summary>
    /// チューナ制御機能単独のLibrary
    /// </summary>
    internal sealed class TVReceiver
    {
        #region	変数宣言

        /// <summary>
        /// Tunerコントロールオブジェクト
        /// </summary>
        private TunerManager tunerManager_;

        #endregion



        #region	public method


        //!> 初期化
        internal TVReceiver( TunerManager tm )
        {
            // The manager is stored without a null check; every method reaches the receiver
            // through it, so a null here only surfaces on the first call.
            tunerManager_ = tm;
        }

        /// <summary>
        /// IC Card情報の取得
        /// </summary>
        /// <returns>IC Card情報</returns>
        /// <remarks>
        /// tunerManager_がNULLであってはならない</remarks>
        internal IcCardInfo GetCardInfo()
        {
            // Only CardID, CardType and GroupID are copied into the returned object.
            ICCardInfo info = Receiver().GetICCardInfo();
            return new IcCardInfo
            {
                CardID = info.CardID,
                CardType = info.CardType,
                GroupID = info.GroupID
            };
        }

        /// <summary>
        /// アンテナレベル調整の現在状態の取得
        /// </summary>
        /// <returns>オンかオフを示すboolean</returns>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal bool GetAttenaterStatus( PDBROADCAST bc )
        {
            // The cast converts by underlying numeric value, so each PDBROADCAST member must share
            // its value with the matching Info.BROADCAST member.
            return Receiver().GetAttenaterStatus( (Info.BROADCAST)bc );
        }

        /// <summary>
        /// アンテナレベル調整の切り替え
        /// </summary>
        /// <param name="attenater">現在のアンテナレベル調整の状態</param>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal void SetAttenaterStatus( PDBROADCAST bc, bool attenater )
        {
            // A return of -1 is the accepted result; any other value throws a bare
            // ApplicationException, which gives the caller no error code.
            if ( Receiver().SetAttenaterStatus( (Info.BROADCAST)bc, attenater ) != -1 )
                throw new ApplicationException();
        }

        /// <summary>
        /// LNA調整の現在状態の取得
        /// </summary>
        /// <returns>オンかオフを示すboolean</returns>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal bool GetLNAStatus( PDBROADCAST bc )
        {
            return Receiver().GetLNAStatus( (Info.BROADCAST)bc );
        }

        /// <summary>
        /// LNA調整の切り替え
        /// </summary>
        /// <param name="lna">LNA調整の状態</param>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal void SetLNAStatus( PDBROADCAST bc, bool lna )
        {
            // Same return-code rule as SetAttenaterStatus: only -1 passes, and anything else
            // throws.
            if ( Receiver().SetLNAStatus( (Info.BROADCAST)bc, lna ) != -1 )
                throw new ApplicationException();
        }

        /// <summary>
        /// チューナのファームウェアバージョンの取得
        /// </summary>
        /// <returns>ファームウェアバージョン</returns>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal string GetFWVersion()
        {
            return Receiver().GetFWVersion();
        }

        /// <summary>
        ///  SDKバージョンの取得
        /// </summary>
        /// <returns>チューナSDKのバージョン</returns>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal string GetSDKVersion()
        {
            return Receiver().GetSDKVersion();
        }

        /// <summary>
        ///  現在の処理時間をUTCで取得
        /// </summary>
        /// <returns>現在の処理時間:UTC</returns>
        /// <remarks>tunerManager_がNULLであってはならない</remarks>
        internal DateTime GetTOTTime()
        {
            return Receiver().GetTOTTime();
        }

        #endregion


        // インスタンスへのアクセサー
        private IReceiver Receiver()
        {
            // Looked up on every call rather than cached, so calls follow whatever TunerPlayer the
            // manager holds at that moment.
            return tunerManager_.TunerPlayer.GetIReceiver();
        }
    }
}
