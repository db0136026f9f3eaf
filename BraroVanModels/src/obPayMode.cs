/*
 * Describes one payment mode offered to the user, with its display name, PaymentMode value, id and
 * image names; NetBankingBank and IsSelected notify bindings through PropertyChanged when set, and
 * the other properties do not.
 */
using System.ComponentModel;

namespace BraroVan.Models
{
    public class obPayMode : INotifyPropertyChanged
    {
        /// <summary>
        /// base() here calls object's constructor, since the class derives only from the interface.
        /// </summary>
        public obPayMode() : base()
        {
            
        }
        public string PayMode { get; set; }

        public PaymentMode PaymentMode { get; set; }

        public string PayModeId { get; set; }

        public string ResourceImageName { get; set; }

        public string ResourceImageWPath { get; set; }

        

        private string netBankingBank;
        public string NetBankingBank
        {
            get { return netBankingBank; }
            set
            {
                // The event fires on every set, even when the new value equals the old one.
                netBankingBank=value;
                this.OnPropertyChanged("NetBankingBank");
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

         public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
