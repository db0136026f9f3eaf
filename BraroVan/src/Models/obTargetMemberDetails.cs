/*
 * Holds what an admin page acts on: a member, a member search, an e-mail notification type and
 * setting, a reference id and type, and a button flag. Every setter stores the value and raises
 * PropertyChanged under the property's name, even when the value has not changed, so bound views
 * refresh. IsTargetMemberVisible is computed and has no field of its own. For that reason the
 * three setters it reads also raise a change for it, while the other setters raise only their own
 * name.
 */
using System;
using System.ComponentModel;
using MzNotificationsModels;

namespace BraroVan.Models
{
    /// <summary>
    /// The member (and the item and e-mail notification) an admin acts on from a page, carried
    /// from page to page. The target panel is visible when a member, a member search or an
    /// e-mail notification type is set.
    /// </summary>
    public class obTargetMemberDetails : INotifyPropertyChanged
    {
        public obTargetMemberDetails()
        {
        }

        private Member targetMember;
        public Member TargetMember
        {
            get => targetMember;
            set
            {
                targetMember = value;
                OnPropertyChanged(nameof(TargetMember));
                // IsTargetMemberVisible depends on this property, so its change must be announced
                // here too. Any new input to that rule needs the same line in its own setter.
                OnPropertyChanged(nameof(IsTargetMemberVisible));
            }
        }

        private obSearchMember targetSearchMember;
        public obSearchMember TargetSearchMember
        {
            get => targetSearchMember;
            set
            {
                targetSearchMember = value;
                OnPropertyChanged(nameof(TargetSearchMember));
                OnPropertyChanged(nameof(IsTargetMemberVisible));
            }
        }

        private obEmailNotificationType targetEmailNotificationType;
        public obEmailNotificationType TargetEmailNotificationType
        {
            get => targetEmailNotificationType;
            set
            {
                targetEmailNotificationType = value;
                OnPropertyChanged(nameof(TargetEmailNotificationType));
                OnPropertyChanged(nameof(IsTargetMemberVisible));
            }
        }

        private obEmailSetting targetEmailSetting;
        public obEmailSetting TargetEmailSetting
        {
            get => targetEmailSetting;
            set
            {
                targetEmailSetting = value;
                // The e-mail setting has no part in the visibility rule, so only its own name is
                // raised.
                OnPropertyChanged(nameof(TargetEmailSetting));
            }
        }

        private Int64 targetRefId;
        public Int64 TargetRefId
        {
            get => targetRefId;
            set
            {
                targetRefId = value;
                OnPropertyChanged(nameof(TargetRefId));
            }
        }

        private NotificationRefType targetRefType;
        public NotificationRefType TargetRefType
        {
            get => targetRefType;
            set
            {
                targetRefType = value;
                OnPropertyChanged(nameof(TargetRefType));
            }
        }

        private bool isEmailNotificationButtonVisible;
        public bool IsEmailNotificationButtonVisible
        {
            get => isEmailNotificationButtonVisible;
            set
            {
                isEmailNotificationButtonVisible = value;
                OnPropertyChanged(nameof(IsEmailNotificationButtonVisible));
            }
        }

        /// <summary>
        /// The rule of TargetMemberViewModel.SetTargetMemberPanelVisibility: a member with an id,
        /// any member search, or an e-mail notification type other than NotSpecified.
        /// </summary>
        public bool IsTargetMemberVisible
        {
            get
            {
                // A member whose Id is null or empty counts as no member. For example, a Member
                // with Id "" falls through to the member-search check.
                if (TargetMember != null && TargetMember.Id != null && TargetMember.Id != "") return true;
                if (TargetSearchMember != null) return true;
                // For example, with no member and no search, a type of NotSpecified or a null type
                // gives false.
                return TargetEmailNotificationType != null
                    && TargetEmailNotificationType.EmailNotificationType != EmailNotificationType.NotSpecified;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is public, so other code can raise a change for any property name. With no
        /// subscriber, nothing is invoked.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
