/*
 * Declares an internal class with only an empty constructor and no other members.
 */
using Android.App;
using Java.Util;
using Org.Json;

namespace TelveNex.Droid.Activities
{
    internal class PaytmActivity
    {
        public PaytmActivity()
        {
        }
    }
}
