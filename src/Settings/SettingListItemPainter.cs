using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Utils;

namespace daldenia.PSXDTV.Settings
{
    /// <summary>
    /// Draws the rows of a settings menu: the selection bar and separator, then the item's text
    /// (a TypeTextData's label) in the menu's font.
    /// </summary>
    internal class SettingListItemPainter : PSListBox.ItemPainterBase
    {
        private ViewListPainter listPainter_ = new ViewListPainter();
        private Font font_ = new PSFont(SpecialFontType.Standard, 18F, FontStyle.Regular, GraphicsUnit.Point);

        public override int ItemHeight { get { return 48; } }

        public override void DrawItem(Graphics g, PSListBox.ItemPaintData paintData)
        {
            listPainter_.DrawItem(g, paintData);
            if (paintData.Item != null)
            {
                Rectangle r = paintData.ItemBounds;
                r.Inflate(-16, 0);
                g.DrawString(paintData.Item.ToString(), font_, Brushes.White, r, GraphicsLib.StringFormats.MiddleLeft);
            }
        }
    }
}
