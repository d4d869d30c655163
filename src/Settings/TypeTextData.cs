/*
 * Pairs a Type with display text; ToString returns only the text, so anything formatting it by
 * ToString shows the text.
 */
using System;

namespace daldenia.PSXDTV.Settings
{
    class TypeTextData
    {
        public Type PageType { get; private set; }
        public string Text { get; private set; }

        public TypeTextData(Type pageType, string text)
        {
            this.PageType = pageType;
            this.Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
