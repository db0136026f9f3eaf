/*
 * Shows the details of an incoming chat request and can ring for it repeatedly. The constructor
 * writes a fixed heading into the request's Message and, when a charge type is set, stores
 * readable text for it; PlaySoundCommand then plays a wav file in a loop that the public playSound
 * flag can stop.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.ViewModels.Chat
{
    public class NewRequestViewModel : BaseViewModel
    {
        readonly IDataService _DataService;
        readonly IAudio _soundService;

        ChatRequest chatRequest;
        public ChatRequest ChatRequest
        {
            get { return chatRequest; }
            set { chatRequest = value; OnPropertyChanged("ChatRequest"); }
        }

        /// <summary>
        /// Checked before each ring, so setting it to false makes the remaining loop passes end at
        /// once, with no sound and no delay.
        /// </summary>
        public bool playSound;
        Command playSoundCommand;

        public NewRequestViewModel(ChatRequest _chatrequest) : base(null)
        {
            playSound = true;
            _chatrequest.Message = "New Chat Request Details:";
            if (_chatrequest.SessionChargeType != null)
            {
                // The charge type becomes an int through its string form. The
                // SessionChargeTypeDisplay name with that value then has every "0" replaced by a
                // space, so a name such as A0B becomes "A B".
                Int32 _ctemp = System.Convert.ToInt32(_chatrequest.SessionChargeType.ToString());
                String _ctypestring = Enum.GetName(typeof(SessionChargeTypeDisplay), _ctemp);
                _ctypestring = _ctypestring.Replace("0", " ");
                _chatrequest.SessionChargeTypeDisplay = _ctypestring;
            }
            ChatRequest = _chatrequest;


            // Setup services
            _DataService = DependencyService.Get<IDataService>();
            _soundService = DependencyService.Get<IAudio>();


        }

        public Command PlaySoundCommand
        {
            get
            {
                return playSoundCommand
                       ?? (playSoundCommand = new Command(async () => await ExecutePlaySoundCommand()));
            }
        }

        private async Task ExecutePlaySoundCommand()
        {
            // Ten passes, each ringing once and then waiting three seconds, so a full run lasts at
            // least thirty seconds.
            for (int i = 0; i < 10; i++)
            {
                if (playSound)
                {
                    await _soundService.PlayWavFile("ringin.wav");
                    await Task.Delay(3000);
                }
            }
        }

    }
}
