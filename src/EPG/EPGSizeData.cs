/*
 * Holds the sizes used to lay out the EPG: a size per service, a size per hour, a font size and a
 * scaling ratio.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Security.Permissions;
using daldenia.Util;
using daldenia.PSXDTV;
using daldenia.PSXDTV.PushInfo;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Controls;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;

namespace daldenia.PSXDTV.EPG
{
    #region サブ構造
    //=========================================================================
    //
    // サブ構造
    //
    //=========================================================================

    // サイズ情報
    struct EPGSizeData
    {
        public float SizeRatio;
        public int HourSize;
        public int ServiceSize;
        public float FontSize;

        /// <summary>
        /// The parameters come in the order service, hour, font, which is not the field order.
        /// SizeRatio is not a parameter and always starts at 1.0.
        /// </summary>
        public EPGSizeData(int serviceSize, int hourSize, float fontSize)
        {
            SizeRatio = 1.0f;
            HourSize = hourSize;
            ServiceSize = serviceSize;
            FontSize = fontSize;
        }
    }

    #endregion

}
