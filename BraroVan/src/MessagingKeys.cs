/*
 * Named keys for in-app messages, covering master page visibility, mailbox thread scrolling,
 * sign-in page removal, invite decline by notification, order status updates after payment and
 * permission results.
 */
using Newtonsoft.Json;
using BraroVan.Models;
using System;
using Version = System.Version;

namespace BraroVan
{
    public enum MessagingKeys
    {
        OpenMasterPage,
        HideMasterPage,
        TakeActionOnMailBox,
        MBThreadMsgsScrollToBottom,
        MBThreadMsgsScrollToTop,
        SunSignMakeVisible,
        SunSignLoadAll,
        RemoveSignInPages,
        DeclineInviteRequestViaNotification,
        ChatTranscriptScrollToBottom,
        CreateIndicatorsOnIntroShowPage,
        EmailGetsVerified,
        HomePageCreateExpertsUI,
        UpdateOrderStatusAfterPG,
        SystemAlertWindowPermission,
        TakeMBThreadToTop,
        NotificationBarPermissionResult
    }
}
