using System;
using BraroVan.Models;

namespace BraroVan.Helpers
{
    /// <summary>
    /// The expert rules shared by the expert lists, the expert pages and the cart: which live
    /// buttons an expert shows, and an expert's rate in INR and USD.
    /// </summary>
    public class ExpertFunctions
    {
        /// <summary>
        /// How old, in minutes, the messenger's "online" stamp may be and still count.
        /// </summary>
        public const double OnlineStatusValidMinutes = 60;

        public ExpertFunctions()
        {
        }

        #region Online status

        /// <summary>
        /// Chat shows when the expert offers chat, the chat pipe is on, the expert is not in a
        /// session and is online. Phone shows on the same terms for phone, and only while the
        /// phone service is OnlineAndAvailableForService. Online means the messenger reported
        /// the expert online more than 0 and at most 60 minutes before CurrentDate (the server's
        /// clock, not the device's): e.g. 25 minutes counts, 61 or -3 does not.
        /// </summary>
        public ExpertOnlineStatusDisplayLocal ReturnExpertOnlineStatus(bool onlineStatusMessenger, DateTime? onlineStatusMessengerOn,
            bool inSessionStatus, DateTime? inSessionStatusOn, bool isAvailableForChat, bool isAvailableForPhone,
            bool isChatPipeOn, bool isPhonePipeOn, DateTime? currentDate, PhoneServiceStatus phoneServiceStatus)
        {
            bool isOnline = IsOnlineByMessenger(onlineStatusMessenger, onlineStatusMessengerOn, currentDate);
            return ReturnDisplay(isOnline, inSessionStatus, isAvailableForChat, isAvailableForPhone, isChatPipeOn, isPhonePipeOn, phoneServiceStatus);
        }

        /// <summary>
        /// As ReturnExpertOnlineStatus, but with the new call process an expert also counts as
        /// online while the push-message status is on and its ValidUpto is later than
        /// CurrentDate, since a push can then reach the expert's phone.
        /// </summary>
        public ExpertOnlineStatusDisplayLocal ReturnExpertOnlineStatusWithNewCallProcess(bool onlineStatusMessenger, DateTime? onlineStatusMessengerOn,
            bool inSessionStatus, DateTime? inSessionStatusOn, bool isAvailableForChat, bool isAvailableForPhone,
            bool isChatPipeOn, bool isPhonePipeOn, DateTime? currentDate, PhoneServiceStatus phoneServiceStatus,
            bool onlineStatusByFCM, DateTime? onlineStatusByFCMValidUpto)
        {
            bool isOnline = IsOnlineByMessenger(onlineStatusMessenger, onlineStatusMessengerOn, currentDate)
                || (onlineStatusByFCM && onlineStatusByFCMValidUpto != null && currentDate != null && onlineStatusByFCMValidUpto > currentDate);
            return ReturnDisplay(isOnline, inSessionStatus, isAvailableForChat, isAvailableForPhone, isChatPipeOn, isPhonePipeOn, phoneServiceStatus);
        }

        private bool IsOnlineByMessenger(bool onlineStatusMessenger, DateTime? onlineStatusMessengerOn, DateTime? currentDate)
        {
            if (!onlineStatusMessenger || onlineStatusMessengerOn == null || currentDate == null)
                return false;
            double minutes = (currentDate.Value - onlineStatusMessengerOn.Value).TotalMinutes;
            return minutes > 0 && minutes <= OnlineStatusValidMinutes;
        }

        private ExpertOnlineStatusDisplayLocal ReturnDisplay(bool isOnline, bool inSessionStatus, bool isAvailableForChat,
            bool isAvailableForPhone, bool isChatPipeOn, bool isPhonePipeOn, PhoneServiceStatus phoneServiceStatus)
        {
            ExpertOnlineStatusDisplayLocal display = new ExpertOnlineStatusDisplayLocal();
            display.showChatButton = isOnline && !inSessionStatus && isAvailableForChat && isChatPipeOn;
            display.showPhoneButton = isOnline && !inSessionStatus && isAvailableForPhone && isPhonePipeOn
                && phoneServiceStatus == PhoneServiceStatus.OnlineAndAvailableForService;
            return display;
        }

        #endregion

        #region Display prices

        /// <summary>
        /// A rate given in fromCurrency ("INR" or "USD"; anything else counts as INR) shown in
        /// INR. USD converts at the loaded rate (exchangeRateUSDToINR less dollarLoad), rounded to
        /// 2 places: e.g. 10 USD at 80 with a load of 5 gives 750.00 INR.
        /// </summary>
        public decimal ReturnExpertDisplayPriceINR(decimal price, decimal exchangeRateUSDToINR, decimal dollarLoad, string fromCurrency)
        {
            if (fromCurrency != "USD")
                return price;
            return Math.Round(price * LoadedRate(exchangeRateUSDToINR, dollarLoad), 2);
        }

        /// <summary>
        /// A rate given in fromCurrency shown in USD: INR (or any currency but USD) divides by
        /// the loaded rate, rounded to 2 places, e.g. 750 INR at 80 with a load of 5 gives 10.00
        /// USD. Without a known exchange rate the USD price is 0.
        /// </summary>
        public decimal ReturnExpertDisplayPriceUSD(decimal price, decimal exchangeRateUSDToINR, decimal dollarLoad, string fromCurrency)
        {
            if (fromCurrency == "USD")
                return price;
            decimal rate = LoadedRate(exchangeRateUSDToINR, dollarLoad);
            if (rate <= 0)
                return 0;
            return Math.Round(price / rate, 2);
        }

        /// <summary>
        /// INR paid for one dollar of a client's money: the exchange rate less the dollar load.
        /// A load that is unset (negative) or not below the rate is ignored; an unset rate gives 0.
        /// </summary>
        private decimal LoadedRate(decimal exchangeRateUSDToINR, decimal dollarLoad)
        {
            if (exchangeRateUSDToINR <= 0)
                return 0;
            if (dollarLoad < 0 || dollarLoad >= exchangeRateUSDToINR)
                return exchangeRateUSDToINR;
            return exchangeRateUSDToINR - dollarLoad;
        }

        #endregion
    }
}
