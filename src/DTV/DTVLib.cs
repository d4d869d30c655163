/*
 * Turns SDK resource-unavailable errors into DTVException with a resource-specific message, and
 * wraps the SDK environment to expose recording drives and data-service auto-start.
 */
using System;
using Pixela.PxDTVSDK;
using Pixela.PxDTVSDK.Interface;
using Pixela.PxDTVSDK.Info;
using Pixela.PxDTVSDK.CAS;
using daldenia.Util;

namespace daldenia.PSXDTV.DTV
{
	class DTVLib
	{
		internal static void RethrowDTVResourceUnavailableException( DTVResourceUnavailableException ex )
		{
			ErrorTrap.LogException( ex );

            string message;
            // The resource type is read from the exception's Data dictionary; if the key is
            // absent, or the type is neither Tuner nor CableCardModule, the generic message is
            // used.
            if ( ex.Data.Contains( "ResourceType" ) ) {
                RESOURCE_TYPE rt = (RESOURCE_TYPE)ex.Data[ "ResourceType" ];
                if ( rt == RESOURCE_TYPE.Tuner ) {
                    message = Properties.Resources.Msg_TunerUnavailable;
                } else if ( rt == RESOURCE_TYPE.CableCardModule ) {
                    message = Properties.Resources.Msg_FirmwareUnavailable;
                } else {
                    message = Properties.Resources.Msg_ResourceUnavailable;
                }
            } else {
                message = Properties.Resources.Msg_ResourceUnavailable;
            }
            // Always throws, after logging, with the SDK exception kept as the inner exception.
            throw new DTVException( message, ex );
		}
	}

	sealed class DTVEnvironment
	{
		private IEnvironment env_ ;
		internal DTVEnvironment( IEnvironment env )
		{
			env_ = env ;
		}
		internal string[] RecordingDrives
		{
			get { return env_.HDDPriorityList ; }
		}
		internal bool DataServiceAutoStart
		{
			get { return env_.DataServiceAutoStart ; }
		}
	}

}
