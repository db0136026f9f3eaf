namespace BraroVan.classes
{
    /// <summary>
    /// Handed from page to page by the view models; listeners implement IListen&lt;T&gt;.
    /// </summary>
    public class EventAggregator
    {
        public EventAggregator()
        {
        }
    }
}
