/*
 * An image button that, on each click, runs the base click handling first and then raises
 * PSCommandEvent with the PS command held in its Command property.
 */
using System;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Controls
{
    [System.ComponentModel.DefaultEvent("PSCommandEvent")]
    class PSCommandImageButton : PSImageButton
    {
        /// <summary>
        /// PS共通コマンドイベントハンドラ
        /// </summary>
        public event PSCommandEventHandler PSCommandEvent;

        /// <summary>
        /// 発行するPS共通コマンド
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public PSCommands Command
        {
            get;
            set;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // With no subscribers attached, only the base click handling takes place.
            if (PSCommandEvent != null)
            {
                PSCommandEvent(this, new PSCommandEventArgs() { Command = Command });
            }
        }
    }
}
