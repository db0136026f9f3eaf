/*
 * Plain holder pairing a gender identifier string with its display text.
 */
namespace BraroVan.ViewModels
{
    public class GenderObj
    {
        public string GenderId { get; set; }

        public string Gender { get; set; }
    }
    
}
