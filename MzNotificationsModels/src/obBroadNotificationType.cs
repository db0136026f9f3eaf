namespace MzNotificationsModels
{
    /// <summary>
    /// This model does not exist in database. It is used internally to get better performance 
    /// for eg. dont go to check profile page if you dont need to. Can be used for other purposes as well
    /// </summary>
    public class obBroadNotificationType : BaseModel
    {
        public obBroadNotificationType()
        {
            this.BroadNotificationType = string.Empty;
            this.BroadNotificationTypeEnum = BroadNotificationTypeEnum.None;

        }

        public string BroadNotificationType { get; set; }
        public BroadNotificationTypeEnum BroadNotificationTypeEnum { get; set; }


    }

}
