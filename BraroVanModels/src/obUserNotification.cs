/*
 * Holds one notification for a user: its message, ids, reference, offers and row counters.
 * Changing UserNotificationType raises two events in order, first the standard PropertyChanged
 * with that property's name, then the parameterless OnModelPropertyChanged with empty args, so
 * listeners of either learn of a type change. No other property raises anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MzNotificationsModels;

namespace BraroVan.Models
{
    public class obUserNotification : BaseModel, INotifyPropertyChanged
    {
        #region Public Events
        public delegate void ModelPropertyChanged(EventArgs e);
        public event ModelPropertyChanged OnModelPropertyChanged;

        /// <summary>
        /// The constructor sets UserNotificationType through its setter, but no handler can be
        /// attached yet, so nothing is raised.
        /// </summary>
        public obUserNotification()
        {
            UserId = 0;
            UserGuid = UserNotificationGuid = Message = string.Empty;

            UserNotificationType = UserNotificationType.None;
            UserNotificationRef = new obUserNotificationRef();

            IsHiddenOnPage = false;

            OfferList = new List<obOffer>();
        }

        public long UserId { get; set; }
        public string UserGuid { get; set; }
        public string UserNotificationGuid { get; set; }
        public string Message { get; set; }
        public byte RowsToBeDone { get; set; }
        public short RowsDone { get; set; }
        public List<obOffer> OfferList { get; set; }
        public obUserNotificationRef UserNotificationRef { get; set; }
        public bool IsHiddenOnPage { get; set; }

        private UserNotificationType userNotificationType;

        public UserNotificationType UserNotificationType
        {
            get => userNotificationType;
            set
            {
                userNotificationType = value;
                OnPropertyChanged(nameof(UserNotificationType));
                OnModelPropertyChanged?.Invoke(EventArgs.Empty);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The caller's member name fills in when no name is passed; the setter passes its name
        /// explicitly with nameof.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

    }
}
