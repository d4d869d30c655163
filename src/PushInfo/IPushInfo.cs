
/*
 * Push-info source: item count, drawing, and target lookup by index.
 */
namespace daldenia.PSXDTV.PushInfo
{
    internal interface IPushInfo
    {
        int Count { get;}
        void DrawPushInfo(PushInfoPaintData pd);
        object GetTargetObject(int at);
    }
}
