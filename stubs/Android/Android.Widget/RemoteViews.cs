// Stand-in for Android.Widget.RemoteViews: a custom notification layout, kept as the texts and click intents set on
// its views by id.
using System.Collections.Generic;
using Android.App;

namespace Android.Widget
{
    public class RemoteViews : Java.Lang.Object
    {
        readonly Dictionary<int, string> texts = new Dictionary<int, string>();
        readonly Dictionary<int, PendingIntent> clicks = new Dictionary<int, PendingIntent>();

        public RemoteViews(string packageName, int layoutId)
        {
            Package = packageName;
            LayoutId = layoutId;
        }

        public string Package { get; }

        public int LayoutId { get; }

        public IReadOnlyDictionary<int, string> Texts => texts;

        public IReadOnlyDictionary<int, PendingIntent> ClickIntents => clicks;

        public void SetTextViewText(int viewId, string text) => texts[viewId] = text;

        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) => clicks[viewId] = pendingIntent;
    }
}
