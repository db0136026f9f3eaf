/*
 * Points a notification at a referenced record by id and type; RefType starts at the enum's
 * default value, and RefTypeId, set separately, starts at 0.
 */
using MzNotificationsModels;

namespace BraroVan.Models
{
    public class obUserNotificationRef
    {
        #region Public Events
        public obUserNotificationRef()
        {
            RefId = 0;
            RefTypeId = 0;

            RefType = default(NotificationRefType);
        }

        public long RefId { get; set; }

        public NotificationRefType RefType { get; set; }

        public byte RefTypeId { get; set; }
        #endregion
    }
}
