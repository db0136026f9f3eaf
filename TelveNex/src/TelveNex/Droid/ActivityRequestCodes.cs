/*
 * Names integer request codes that returned activity results can be matched against.
 */
namespace TelveNex.Droid
{
    public enum ActivityRequestCodes
    {
        None = 0,
        ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE = 5469,
    }
}
