// Stand-in for Android.Views.MotionEvent: one touch (what the finger did).
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent(action);
    }
}
