// Stand-in for Xamarin.Essentials.PermissionException, thrown by the Android permission in TelveNex when
// a request does not come from the main thread.
using System;

namespace Xamarin.Essentials
{
    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message)
            : base(message)
        {
        }
    }
}
