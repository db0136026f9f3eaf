// Stand-in for Android.Graphics.Canvas: what a view draws on; keeps its save stack and clip (nothing is drawn here).
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        readonly Stack<Path> saved = new Stack<Path>();

        public Path Clip { get; private set; }

        public int Save()
        {
            saved.Push(Clip);
            return saved.Count;
        }

        public bool ClipPath(Path path)
        {
            Clip = path;
            return path != null && !path.IsEmpty;
        }

        public void Restore()
        {
            if (saved.Count > 0)
                Clip = saved.Pop();
        }
    }
}
