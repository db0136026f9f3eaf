/*
 * Single member ChatSessionCompleted, value 0, so an unset QueueType equals it.
 */
namespace BraroVan.Models
{
    public enum SessionQueueType
    {
        ChatSessionCompleted
    }
}
