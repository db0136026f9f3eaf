/*
 * Declares the enums that classify email notifications, unsubscribe state, task results and
 * per-type email preferences. They hold no logic and only give names to integer values. The values
 * matter wherever these enums are cast to or from numbers.
 */
using System.Linq;

namespace MzNotificationsModels
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so None is 0, PostRequest is 1 and
    /// NotSpecified, the 38th member, is 37. Inserting or reordering a member renumbers every
    /// member after it.
    /// </summary>
    public enum EmailNotificationType
    {
        None,
        PostRequest,
        PostRequestUpdate,
        NewMessage,
        PendingItemsInCart,
        WelcomeMail,
        PRSuggestSingleExpertForSendingMessage,
        PRSuggestSingleExpertForAskQuestionsByEmail,
        PRSuggestSingleEmailReadingByExpert,
        PRSuggestExpertsForSendingMessage,
        PRSuggestExpertsForAskQuestionsByEmail,
        PRSuggestEmailReadingsByDifferentExperts,
        HereIsYourOrderItemEmailReadingByEmail,
        YourOrderItemEmailReadingIsAlreadyMailed,
        HereIsYourOrderItemEmailReadingByUploadLink,
        OrderItemEmailReadingUploadLinkAlreadySentReminder,
        OrderItemReadingFollowUpQByEmailFromSameExpert,
        SuggestNewExpertsForAskQByEmailUsingOrderItemReadingQueries,
        SuggestPujaUsingOrderItemReadingQueries,
        SuggestExpertForAskQViaEmailUsingAspectOfLifeInSpirituality,
        SuggestRandomPujaToRandomUser,
        SuggestSpecificPujaForSpecificUser,
        ExpertHasReceivedNewOrderItemAsEmailReading,
        SuggestServiceAsInOrderItem,
        SuggestPujaToUserWithOrderHistory,
        PaymentIssuedAgainstEarnings,
        OrderPaymentIsNotDoneSoFar,
        MsgByExpertNotReadByYou,
        SuggestPersonalisedEmailReadingsByTag,
        JoinAsAnExpert,
        SuggestFeatureFirst3MinFree,
        CheckYourEarningsBeforePaymentRelease,
        Recommend_Personalised_EmailReadings_Page_By_Tag,
        Chat_Session_Declared_Void,
        Use_Paypal_For_Order_Payment,
        SuggestExpertForAskQByEmail,
        PaymentManualRetry,
        NotSpecified,
    }


    public enum EmailUnsubscribedStatus
    { 

        /// <summary>
        /// Values are explicit, so NotChecked keeps 2 apart from the 0/1 pair even though it is
        /// declared last.
        /// </summary>
        NotUnsubscribed = 0,
        Unsubscribed = 1,
        NotChecked = 2
    }
    public enum ReturnStatus
    {
        /// <summary>
        /// With None at -1, the default value of 0 is Unsuccessful rather than None.
        /// </summary>
        None = -1,

        //%NODOC: Starting from 0, so that many tasks can return 0/1 for Success/Failure. Starting from -1, enables INDEX of enum also as -1 usable
        Unsuccessful = 0,
        Successful = 1,
        AlreadyExists = 2
    }
    /// <summary>
    /// Values are explicit and not in declaration order, and None gets 0 implicitly. Several names
    /// share a value: HereIsYourOrderItemEmailReading and HereIsYourOrderItemEmailReadingByEmail
    /// are both 43. Such names compare equal, and turning 43 back into a name can give either one.
    /// </summary>
    public enum EmailPreferenceForNotificationType
    {
        None, PostRequest=6, 
        NewMessageByClient=5, NewMessageByExpert=8, NewMessageReceived = 33,
        PendingItemsInCart=34,
        WelcomeMessage = 38,
        WelcomeMessageForExpert = 39,

        PRSuggestExpertsForSendingMessage = 40,
        PRSuggestExpertsForAskQuestionsByEmail = 41,
        PRSuggestReadingsByExperts = 42,
        HereIsYourOrderItemEmailReading = 43,
        OrderItemEmailReadingAlreadySent = 44,
        OrderItemReadingSentNAskMoreQByEmailFromSameExpert = 45,
        SuggestNewExpertsForAskQByEmailUsingOrderItemReading = 46,
        SuggestPujaUsingOrderItemReading = 47,

        

                /// <summary>
                /// From here to 47 each name repeats a value declared above, and 48 and 49 are new.
                /// A new member needs an unused number unless it should compare equal to an
                /// existing one.
                /// </summary>
                HereIsYourOrderItemEmailReadingByEmail = 43,
        YourOrderItemEmailReadingIsAlreadyMailed = 44,
        HereIsYourOrderItemEmailReadingByUploadLink = 45,
        OrderItemEmailReadingUploadLinkAlreadySentReminder = 46,
        OrderItemReadingFollowUpQByEmailFromSameExpert = 47,
        SuggestNewExpertsForAskQByEmailUsingOrderItemReadingQueries = 48,
        SuggestPujaUsingOrderItemReadingQueries = 49,



        /// <summary>
        /// Numbering goes on at 50, one past the highest value above (49).
        /// </summary>
        SuggestAskQByEmailByExpertUsingAspectOfLifeToUser = 50,
        SuggestRandomPujaToRandomUser = 51,
        ReceiveNewOrderFromMyClient = 52

    }
}
