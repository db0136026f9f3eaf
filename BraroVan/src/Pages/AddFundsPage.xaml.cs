/*
 * Routes user input on an add-funds form into the page's ViewModel. When a picker's selection
 * changes, the chosen currency or allowed amount, and its id, are copied into the ViewModel, with
 * the picker's ClassId choosing which fields. Tapping a label or stack layout opens its matching
 * picker. The numeric entry handler filters typed text, keeps the last accepted value and
 * publishes it as OtherAmount.
 */
using System;
using BraroVan.ViewModels;
using XLabs.Forms.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    public partial class AddFundsPage : AddFundsPageXaml
    {
        #region Private data members

        /// <summary>
        /// Last text the numeric entry accepted, restored when new text is rejected.
        /// </summary>
        private String previousText;

        #endregion

        #region Constructors

        public AddFundsPage()
        {
            InitializeComponent();
            previousText = "";
        }

        #endregion

        #region UI event handlers

        private void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            ExtendedPicker picker = (ExtendedPicker)sender;
            var classId = picker.ClassId;

            var index = picker.SelectedIndex;
            // The picker's ClassId chooses which selection fields are set; a picker with any other
            // ClassId leaves the ViewModel unchanged.
            if (picker.ClassId == "pkCurrency")
            {
                ViewModel.SelectedCurrency = (Currency)picker.ItemsSource[index];
                ViewModel.SelectedCurrencyId = ViewModel.SelectedCurrency.CurrencyId;
            }

            if (picker.ClassId == "pkAmountINR")
            {
                ViewModel.SelectedAmountINR = (AllowedAmountINR)picker.ItemsSource[index];
                ViewModel.SelectedAllowedAmountINR = ViewModel.SelectedAmountINR.AllowedAmountId;
            }

            if (picker.ClassId == "pkAmountUSD")
            {
                ViewModel.SelectedAmountUSD = (AllowedAmountUSD)picker.ItemsSource[index];
                ViewModel.SelectedAllowedAmountUSD = ViewModel.SelectedAmountUSD.AllowedAmountId;
            }
        }

        private void OnLabelTapped(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            if (lbl.ClassId == "lblCurrency")
            {
                pkCurrency.Focus();
            }
            else if (lbl.ClassId == "lblAmountINR")
            {
                pkAmountINR.Focus();
            }
            else if (lbl.ClassId == "lblAmountUSD")
            {
                pkAmountUSD.Focus();
            }
        }

        private void OnStackLayoutTapped(object sender, EventArgs e)
        {
            StackLayout sl = (StackLayout)sender;
            if (sl.ClassId == "Currency")
            {
                pkCurrency.Focus();
            }
            else if (sl.ClassId == "AmountINR")
            {
                pkAmountINR.Focus();
            }
            else if (sl.ClassId == "AmountUSD")
            {
                pkAmountUSD.Focus();
            }
        }

        void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text clears the remembered value, so the next keystroke is checked from
            // scratch.
            if (String.IsNullOrEmpty(((Entry)sender).Text))
                previousText = "";
            else
            {
                double value;
                // Example: "12.5" parses and is kept. "12a" fails to parse and "-3" is negative,
                // so either one reverts the entry to the previous text, such as "12".
                if (double.TryParse(((Entry)sender).Text, out value) && value >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                    previousText = ((Entry)sender).Text;
                }
                else
                    ((Entry)sender).Text = previousText;
            }

            // Runs after every change, so OtherAmount matches the last accepted text, or "" once
            // the entry is cleared.
            ViewModel.OtherAmount = previousText;
        }

        #endregion

    }
}
