/*
 * Describes one bank a user can pick for net-banking payment; only IsSelected raises
 * PropertyChanged, so a bound list can refresh its selection mark, while the name and id
 * properties change without notice.
 */
using System.ComponentModel;

namespace BraroVan.Models
{
    public class obNetBankingBank : INotifyPropertyChanged
    {
        public obNetBankingBank()
        {

        }

        public string BankName { get; set; }

        public string BankId { get; set; }

        public string PaymentModeId { get; set; }

        public string PayModeAndBankId { get; set; }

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

        /// <summary>
        /// Raises PropertyChanged only when some handler is attached; with none, setting IsSelected
        /// just stores the value.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
