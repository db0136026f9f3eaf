/*
 * Plain holder of four string values describing one country entry, including its time zone text.
 */
using System;

namespace BraroVan.ViewModels
{
    public class CountryListCountry
    {
        public string CountryNo { get; set; }

        public string CountryId { get; set; }

        public string Country { get; set; }
        public string TimeZone { get; set; }
    }
}
