/*
 * Carries exchange rates between USD and INR as strings, so callers must parse them before doing
 * any arithmetic.
 */
namespace BraroVan.Models
{
    public class obCurrency : BaseModel
    {
        public obCurrency() : base()
        {
           
        }
        #region Public Properties

        public string ExchangeRateUSDToINR { get; set; }

        public string ExchangeRateINRToUSD { get; set; }

        public string ExchangeRateUSDToINRSingle { get; set; }

        #endregion
    }
}
