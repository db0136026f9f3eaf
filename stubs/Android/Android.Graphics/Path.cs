// Stand-in for Android.Graphics.Path: a drawing path, kept as the shapes added to it (nothing is drawn here).
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
        readonly List<string> shapes = new List<string>();

        public bool IsEmpty => shapes.Count == 0;

        public void Reset() => shapes.Clear();

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) =>
            shapes.Add("roundrect " + rect?.Left + "," + rect?.Top + "," + rect?.Right + "," + rect?.Bottom + " r " + rx + "," + ry);

        public void Close() => shapes.Add("close");

        public override string ToString() => string.Join("; ", shapes);

        public enum Direction
        {
            Cw = 0,
            Ccw = 1,
        }
    }
}
