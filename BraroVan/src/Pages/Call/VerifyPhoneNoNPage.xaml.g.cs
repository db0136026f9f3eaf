using Plugin.DeviceInfo;
using BraroVan.Converters;
using BraroVan.Models;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
namespace BraroVan.Pages.Call {
    public partial class VerifyPhoneNoNPage : VerifyPhoneNoNPageXaml {
        public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(MessageFormPage), false);

        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(VerifyPhoneNoNPage));
            pkISDCode = this.FindByName<global::XLabs.Forms.Controls.ExtendedPicker>("pkISDCode");
            txtMobileNo = this.FindByName<global::XLabs.Forms.Controls.BorderlessEntry>("txtMobileNo");
            btnProceed = this.FindByName<Xamarin.Forms.Button>("btnProceed");
            btnPhoneNoChecked = this.FindByName<Xamarin.Forms.Button>("btnPhoneNoChecked");
            btnSendOTPBySMS = this.FindByName<Xamarin.Forms.Button>("btnSendOTPBySMS");
            btnSendOTPByVoice = this.FindByName<Xamarin.Forms.Button>("btnSendOTPByVoice");
        }
    }
    public abstract class VerifyPhoneNoNPageXaml : ModelBoundContentPage<VerifyPhoneNoNViewModel> {
    }
}
