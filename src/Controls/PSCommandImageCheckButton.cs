/*
 * Image check button that raises PSCommandEvent on each click, passing its configured Command in a
 * fresh PSCommandEventArgs.
 */
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using System;
using System.ComponentModel;

namespace daldenia.PSXDTV.Controls
{
	[DefaultEvent( "PSCommandEvent" )]
	class PSCommandImageCheckButton : PSImageCheckButton
	{
		public event PSCommandEventHandler PSCommandEvent;

		[Browsable( true )]
		public PSCommands Command { get; set; }

		public PSCommandImageCheckButton() : base()
		{
		}

		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );

			// Without subscribers, only the base click behaviour runs.
			if( PSCommandEvent != null ) {
				PSCommandEvent( this, new PSCommandEventArgs { Command = Command } );
			}
		}
	}
}
