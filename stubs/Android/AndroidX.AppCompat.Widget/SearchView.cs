// Stand-in for AndroidX.AppCompat.Widget.SearchView: a search field in the app bar; keeps its settings and raises
// QueryTextChange / QueryTextSubmit when the query is typed or submitted (SetQuery).
using System;
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    public class SearchView : ViewGroup
    {
        public SearchView(Context context)
            : base(context)
        {
        }

        public string Query { get; private set; }

        public string QueryHint { get; set; }

        public int ImeOptions { get; set; }

        public int InputType { get; set; }

        public int MaxWidth { get; set; }

        public bool HasFocus { get; private set; }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public void SetQuery(string query, bool submit)
        {
            Query = query;
            HasFocus = true;
            // Raised even when the query is unchanged, unlike AppCompat, which reports only a real
            // change.
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, query));
            // Submits an empty query too; AppCompat skips submitting an empty one.
            if (submit)
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, query));
        }

        public void ClearFocus() => HasFocus = false;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }

            public bool Handled { get; set; }

            public string NewText { get; }
        }
    }
}
