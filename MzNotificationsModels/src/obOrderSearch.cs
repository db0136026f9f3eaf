/*
 * Order search filter. OrderItemType and MainCategory are not set by the constructor and keep
 * their enums' zero values.
 */
namespace MzNotificationsModels
{
    public class obOrderSearch
    {
        public obOrderSearch()
        {
            this.MemberOrderPlacedStatus = MemberOrderPlacedStatus.None;
            this.OrderSite = Site.None;
        }

        public MemberOrderPlacedStatus MemberOrderPlacedStatus { get; set; }
        public OrderItemType OrderItemType { get; set; }
        public MainCategory MainCategory { get; set; }

        public Site OrderSite { get; set; }




    }
}
