/*
 * Runs a two-step password reset for the entered email. The first step asks the data service for
 * an access token; the second uses that token to ask the service to send the reset link. The token
 * is kept in AccessTokenPassReset between presses. A later press after a successful first step
 * therefore goes straight to sending the link, and changing Email discards the token. Status text,
 * the two sent flags and IsBusy are the bindable outputs the page reads while the command runs.
 */
using System;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using BraroVan.BLL;
using BraroVan.Helpers.General;
using Xamarin.Forms;

namespace BraroVan.ViewModels.Splash
{
    public class ForgotPassViewModel : BaseViewModel
    {
        #region Private fields
        /// <summary>
        /// Created in the constructor and used for both service calls made by the reset command.
        /// </summary>
        private readonly DataService _DataService;
        #endregion
        #region Public Properties

        public string Name => "Forgot Password";

        private string email = "";
        public string Email
        {
            get => email;
            set
            {
                // Any real change to the address drops the cached token, so the next send
                // generates a fresh token for the new email instead of reusing one issued for the
                // old address. Assigning the same value again keeps the token.
                if (email != value) AccessTokenPassReset = new PassResetObject();
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }






        private string linkSentStatusMessage;
        public string LinkSentStatusMessage {
            get => linkSentStatusMessage;
            set {
                linkSentStatusMessage = value;
                OnPropertyChanged(nameof(LinkSentStatusMessage));
            }
        }

        /// <summary>
        /// Set to true on the first successful send and never cleared in this class.
        /// IsResetLinkSent, by contrast, goes back to false when a later attempt fails.
        /// </summary>
        private bool isResetLinkSentOnce;
        public bool IsResetLinkSentOnce
        {
            get => isResetLinkSentOnce;
            set
            {
                isResetLinkSentOnce = value;
                OnPropertyChanged(nameof(IsResetLinkSentOnce));
            }
        }

        private bool isResetLinkSent;
        public bool IsResetLinkSent
        {
            get => isResetLinkSent;
            set
            {
                isResetLinkSent = value;
                OnPropertyChanged(nameof(IsResetLinkSent));
            }
        }

        /// <summary>
        /// Holds the result of the first step. A null or empty AccessToken means a token must be
        /// requested before a link can be sent. The setter raises no change notification.
        /// </summary>
        private PassResetObject accessTokenPassReset;
        public PassResetObject AccessTokenPassReset
        {
            get => accessTokenPassReset;
            set
            {
                accessTokenPassReset = value;
            }
        }


        #endregion

        #region Constructor

        public ForgotPassViewModel(Xamarin.Forms.INavigation navigation = null) : base(navigation)
        {
            Title = "Password Reset";
            // Starts as an empty object so the command can read AccessToken without first checking
            // the object itself for null.
            AccessTokenPassReset = new PassResetObject();
            _DataService = new DataService();
        }
        #endregion
        #region Commands
        private Xamarin.Forms.Command sendPasswordResetLinkCommand;
        public Xamarin.Forms.Command SendPasswordResetLinkCommand => sendPasswordResetLinkCommand ?? (sendPasswordResetLinkCommand =
                 new Xamarin.Forms.Command(ExecuteSendPasswordResetLinkCommand));

        /// <summary>
        /// Returns early on a null or empty email or while busy. IsBusy together with
        /// ChangeCanExecute keeps a second tap from starting an overlapping request. The finally
        /// block resets both, including on the early returns inside the try.
        /// </summary>
        private async void ExecuteSendPasswordResetLinkCommand()
        {
            if (Email == null) return;
            if (Email == "") return;
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // Cleared before each attempt, so a message left on screen always belongs to the
            // current attempt.
            LinkSentStatusMessage = "";
            SendPasswordResetLinkCommand.ChangeCanExecute();
            try
            {
                // An invalid address ends the attempt with no message, because the status was just
                // cleared. The finally block still clears IsBusy.
                if (IsValidEmail(Email) == false) return;

                // Step one runs only when no token is cached, for example on the first press or
                // after Email changed.
                if(AccessTokenPassReset.AccessToken == null || AccessTokenPassReset.AccessToken == "")
                {
                    var reqdata = new PassResetObject()
                    {
                        EmailAddress = Email,
                        SiteId = App.SiteId,
                    };
                    var result = await _DataService.GenerateAccessTokenPassReset(reqdata);
                    if (result == null)
                    {
                        LinkSentStatusMessage = "Not able to process your request. Please try again.";
                    }
                    else
                    {
                        if (result.ReturnStatus == ReturnStatus.Failure)
                        {
                            if (result.ReturnStatusReason == PassResetLinkReturnStatusReason.UserNotExists)
                            {
                                LinkSentStatusMessage = "Oops!! We couldn't find your account with that information.";
                            }
                            else if (result.ReturnStatusReason == PassResetLinkReturnStatusReason.ErrorInGeneratingToken)
                            {
                                LinkSentStatusMessage = "Not able to process your account. Please try again.";
                                // Resets the cached token so the next press repeats step one.
                                AccessTokenPassReset = new PassResetObject();
                            }
                            else
                            {
                                LinkSentStatusMessage = "Not able to process your request. Please try again.";
                            }
                        }
                        else if (result.ReturnStatus == ReturnStatus.Success)
                        {
                            // Caching the successful result makes the check below true, so the
                            // link is sent within the same press.
                            AccessTokenPassReset = result;
                        }
                    }
                }

                // Step two runs right after a successful step one. It also runs directly on a
                // later press when a token is still cached from an earlier attempt.
                if(AccessTokenPassReset.AccessToken != null && AccessTokenPassReset.AccessToken != "")
                {
                    var reqdata = new PassResetObject()
                    {
                        UserId = AccessTokenPassReset.UserId,
                        EmailAddress = Email,
                        SiteId = App.SiteId,
                        AccessToken = AccessTokenPassReset.AccessToken,
                        AccessTokenId = AccessTokenPassReset.AccessTokenId,
                    };
                    var result = await _DataService.SendPasswordResetLink(reqdata);

                    if (result != null)
                    {
                        if (result.ReturnStatus == ReturnStatus.Success)
                        {
                            IsResetLinkSent = true;
                            if (IsResetLinkSentOnce == false) IsResetLinkSentOnce = true;
                            LinkSentStatusMessage =
                                "Password reset link is successfully sent to your email address.";
                            return;
                        }
                        else if(result.ReturnStatus == ReturnStatus.Failure)
                        {
                            if(result.ReturnStatusReason == PassResetLinkReturnStatusReason.UserNotExists)
                            {
                                IsResetLinkSent = false;
                                LinkSentStatusMessage = "Oops!! We couldn't find your account with that information.";
                                // Clearing Email also discards the cached token through its
                                // setter, so a corrected address starts again at step one.
                                Email = "";
                                return;
                            }
                            IsResetLinkSent = false;
                            LinkSentStatusMessage = "Oops!! Error in sending the link. Please try again.";
                            return;
                        }
                    }
                    else
                    {
                        IsResetLinkSent = false;
                        LinkSentStatusMessage = "Oops!! Error in sending the link. Please try again.";
                    }
                }


                // Reached when step one failed and its message is already set. Also reached when
                // step two returned a status that is neither success nor failure; in that case the
                // status message stays empty.
                return;

            }

            catch (Exception ex)
            {
                // Any exception from either service call ends up here with the generic send-error
                // message.
                IsResetLinkSent = false;
                LinkSentStatusMessage = "Oops!! Error in sending the link. Please try again.";
                return;
            }

            finally
            {
                IsBusy = false;
                SendPasswordResetLinkCommand.ChangeCanExecute();
            }

        }

        /// <summary>
        /// Creates a new general helper instance on each call and returns its verdict for the
        /// address.
        /// </summary>
        public bool IsValidEmail(string inemail)
        {
            gnFunctions lclgnFunctions = new gnFunctions();
            return lclgnFunctions.IsValidEmail(inemail);
        }

        #endregion
    }
}
