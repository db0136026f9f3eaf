/*
 * Holds the notification target and email options chosen for one notification, as bindable
 * properties. The setters of TargetMember, TargetSearchMember, TargetEmailNotificationType and
 * SendEmailAction recompute IsTargetMemberVisible after raising their own change notification. The
 * other setters only raise their change notification. The target-member panel therefore shows
 * whenever any one of those four inputs identifies a target.
 */
using MzNotificationsModels;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using System;

namespace BraroVan.ViewModels
{
    public class TargetMemberViewModel : BaseViewModel
    {
        public Models.Member TargetMember
        {
            get => targetMember;
            set
            {
                targetMember = value;
                OnPropertyChanged("TargetMember");
                SetTargetMemberPanelVisibility();
            }
        }

        public obSearchMember TargetSearchMember
        {
            get => targetSearchMember;
            set
            {
                targetSearchMember = value;
                OnPropertyChanged("TargetSearchMember");
                SetTargetMemberPanelVisibility();
            }
        }

        public obEmailNotificationType TargetEmailNotificationType
        {
            get => targetEmailNotificationType;
            set
            {
                targetEmailNotificationType = value;
                OnPropertyChanged("TargetEmailNotificationType");
                SetTargetMemberPanelVisibility();
            }
        }

        /// <summary>
        /// Changing the email setting, reference id, reference type or button visibility does not
        /// re-evaluate IsTargetMemberVisible.
        /// </summary>
        public obEmailSetting TargetEmailSetting
        {
            get => targetEmailSetting;
            set
            {
                targetEmailSetting = value;
                OnPropertyChanged("TargetEmailSetting");
            }
        }

        public Int64 TargetRefId
        {
            get => targetRefId;
            set
            {
                targetRefId = value;
                OnPropertyChanged("TargetRefId");
            }
        }

        public NotificationRefType TargetRefType
        {
            get => targetRefType;
            set
            {
                targetRefType = value;
                OnPropertyChanged("TargetRefType");
            }
        }

        public bool IsEmailNotificationButtonVisible
        {
            get => isEmailNotificationButtonVisible;
            set
            {
                isEmailNotificationButtonVisible = value;
                OnPropertyChanged("IsEmailNotificationButtonVisible");
            }
        }

        /// <summary>
        /// A value set here directly is overwritten the next time SetTargetMemberPanelVisibility
        /// runs.
        /// </summary>
        public bool IsTargetMemberVisible
        {
            get => isTargetMemberVisible;
            set
            {
                isTargetMemberVisible = value;
                OnPropertyChanged("IsTargetMemberVisible");
            }
        }

        public bool SendEmailAction
        {
            get => sendEmailAction;
            set
            {
                sendEmailAction = value;
                OnPropertyChanged("SendEmailAction");
                SetTargetMemberPanelVisibility();
            }
        }

        public TargetMemberViewModel()
        { 
        }

        /// <summary>
        /// The checks run in order and the first one that passes makes the panel visible. The order
        /// is: a member with a non-empty Id, then any search member, then the send-email flag, then
        /// an email notification type other than NotSpecified. Example: TargetMember has Id "",
        /// TargetSearchMember is null, SendEmailAction is false and the type is NotSpecified, so
        /// IsTargetMemberVisible becomes false. Setting SendEmailAction to true reruns the checks
        /// and makes it true.
        /// </summary>
        public void SetTargetMemberPanelVisibility()
        {
            if (TargetMember != null && TargetMember.Id != null && TargetMember.Id != "") IsTargetMemberVisible = true;
            else if (TargetSearchMember != null) IsTargetMemberVisible = true;
            else if (SendEmailAction) IsTargetMemberVisible = true;
            else if (TargetEmailNotificationType != null &&
                TargetEmailNotificationType.EmailNotificationType != EmailNotificationType.NotSpecified) IsTargetMemberVisible = true;
            else IsTargetMemberVisible = false;
        }
        private Models.Member targetMember;
        private obSearchMember targetSearchMember;
        private obEmailNotificationType targetEmailNotificationType;
        private obEmailSetting targetEmailSetting;
        private Int64 targetRefId;
        private NotificationRefType targetRefType;
        private bool isEmailNotificationButtonVisible;
        private bool isTargetMemberVisible;
        private bool sendEmailAction;
    }
}
