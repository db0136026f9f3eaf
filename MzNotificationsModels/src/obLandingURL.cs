/*
 * Landing link with id and guid held as strings, all null until set.
 */
using System;

namespace MzNotificationsModels
{
    public class obLandingURL
    {
        public string URL { get; set; }
        public string Id { get; set; }
        public string Guid { get; set; }
    }
}
