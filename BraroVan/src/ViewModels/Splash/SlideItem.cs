/*
 * Holds the data for one intro carousel slide: captions and image names the slide view binds to.
 * The constructor gives each slide its own obImage. The intro view model sets ShowLogoTemplate on
 * slides that use LogoImage or InPlaceOfLogoImage.
 */
using BraroVan.Models;
using Xamarin.Forms;

namespace BraroVan.ViewModels.Splash
{
    public class SlideItem
    {
        private string _image;

        public SlideItem()
        {
            _obImage = new obImage();
        }

        public string Image
        {
            get => _image;
            set
            {
                _image = value;
            }
        }

        public string Caption { get; set; }
        public string SubCaption { get; set; }
        public string SubSubCaption { get; set; }
        public string LogoImage { get; set; }
        public string InPlaceOfLogoImage { get; set; }
        public bool ShowLogoTemplate { get; set; }
        public string SomeParam { get; set; }
        public ImageSource ItemImageSource { get; set; }

        public obImage _obImage { get; set; }

    }
}
