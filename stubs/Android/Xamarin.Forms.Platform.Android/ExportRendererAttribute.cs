// Stand-in for Xamarin.Forms.Platform.Android's ExportRendererAttribute: registers a renderer for an element type
// (Forms.Init registers them; this stand-in draws nothing, so no renderer is ever made from it).
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
        }
    }
}
