using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Models.UDT;
using BraroVan.Models.Chat;
using System.Diagnostics;
using BraroVan.Models.WebServiceRequestObjects.Chat;
using BraroVan.Views.Chat;

namespace BraroVan.Pages.Chat
{
    public partial class ChatPage : ChatPageXaml
    {
        public ChatPage()
        {

            InitializeComponent();
            Debug.WriteLine("Init compo");
        }
    }
}
