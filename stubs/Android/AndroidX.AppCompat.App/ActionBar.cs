// Stand-in for AndroidX.AppCompat.App.ActionBar: the activity's action bar (a toolbar); keeps its display options.
namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        public const int DisplayHomeAsUp = 4;

        internal ActionBar()
        {
        }

        public int DisplayOptions { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) =>
            DisplayOptions = showHomeAsUp ? DisplayOptions | DisplayHomeAsUp : DisplayOptions & ~DisplayHomeAsUp;
    }
}
