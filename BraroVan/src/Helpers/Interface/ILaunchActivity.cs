/*
 * Platform hook that launches an Android activity chosen by LaunchActivityEnum, passing JSON data
 * and two extra strings, and sends a message to Xamarin.Forms.
 */
using BraroVan.Helpers.Interface;
using BraroVan.MyModels;
using BraroVan.Statics;
using BraroVan.ViewModels;

namespace BraroVan.Helpers.Interface
{
    public interface ILaunchActivity
    {
        void LaunchActivityInAndroid(LaunchActivityEnum _launchActivity, string jsondata, string extra1, string extra2);
        void SendMessageToXamarinForms();
    }
}
