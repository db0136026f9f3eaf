/*
 * Constructor of the chat page: it builds the XAML components, then writes a debug trace line.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.Helpers;
using BraroVan.Models;
using System.Diagnostics;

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
