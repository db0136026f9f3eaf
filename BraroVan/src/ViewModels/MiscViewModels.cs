/*
 * Four plain holders carry string values for bank, currency and allowed-amount choices, with no
 * behaviour beyond property storage. Each constructor sets its name and id strings to empty, so
 * they start non-null.
 */
namespace BraroVan.ViewModels
{
    public class NetBankingBank
    {
        public NetBankingBank()
        {
            // PaymentModeId and PayModeAndBankId are not assigned here, so they stay null until
            // set.
            BankName = BankId = string.Empty;
        }
        public string BankName { get; set; }
        public string BankId { get; set; }
        public string PaymentModeId { get; set; }
        public string PayModeAndBankId { get; set; }
    }
    public class Currency
    {
        public Currency()
        {
            CurrencyName = CurrencyId = string.Empty;
        }
        public string CurrencyName { get; set; }
        public string CurrencyId { get; set; }
    }
    public class AllowedAmountINR
    {
        public AllowedAmountINR()
        {
            AllowedAmount = AllowedAmountId = string.Empty;
        }
        /// <summary>
        /// The amount is kept as a string, not a number.
        /// </summary>
        public string AllowedAmount { get; set; }
        public string AllowedAmountId { get; set; }
    }
    public class AllowedAmountUSD
    {
        public AllowedAmountUSD()
        {
            AllowedAmount = AllowedAmountId = string.Empty;
        }
        public string AllowedAmount { get; set; }
        public string AllowedAmountId { get; set; }
    }
}
