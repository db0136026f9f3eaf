/*
 * Holds the criteria for a member lookup, with nested order and shopping-cart search objects.
 * Setting MemberSearchBy stores the value, raises PropertyChanged and then calls the single
 * OnMemberSearchByChange delegate.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MzNotificationsModels
{
    public class obSearchMember : INotifyPropertyChanged
    {
        public delegate void ImageFullPathChanged(EventArgs e);
        public delegate void MemberSearchByChange(MemberSearchBy parameter);
        /// <summary>
        /// This is a settable delegate property, not an event, so assigning it replaces any handler
        /// set before.
        /// </summary>
        public MemberSearchByChange OnMemberSearchByChange { get; set; }
        private MemberSearchBy memberSearchBy;

        public obSearchMember()
        {
            // Enums start at None and both nested search objects are created here, so callers can
            // set their fields without null checks.
            MemberType = MemberType.None;
            MemberSite = Site.None;
            obOrderSearch = new obOrderSearch();
            obShoppingCartSearch = new obShoppingCartSearch();
        }
        
        public long MemberSearchId { get; set; }
        public Guid? TempMemberSearchId { get; set; }
        public MemberType MemberType { get; set; }
        public long RowsDone { get; set; }
        public short RowsToBeDone { get; set; }
        public long LookUpAboveId { get; set; }
        public Site MemberSite { get; set; }
        public MemberSearchBy MemberSearchBy
        {
            get
            {
                return memberSearchBy;
            }
            // Notifications fire on every assignment, even when the new value equals the old one.
            set
            {
                // The field is stored before either notification, so both listeners read the new
                // value.
                memberSearchBy = value;
                OnPropertyChanged("MemberSearchBy");
                // The callback receives the new value. Nothing happens
                // when no handler is attached.
                OnMemberSearchByChange?.Invoke(value);
            }
        }
        
        public event ImageFullPathChanged OnImageFullPathChanged;
        public obOrderSearch obOrderSearch { get; set; }
        public obShoppingCartSearch obShoppingCartSearch { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When called with no argument, CallerMemberName supplies the calling member's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
