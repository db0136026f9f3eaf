/*
 * Lists the ways a keep-alive foreground service can be run; None is 0 and is the default.
 */
namespace BraroVan.Statics
{
    public enum RunKeepAliveForegroundServiceBy
    {
        None,
        SimpleService,
        ByJobScheduler,
        Broadcast
    }
}
