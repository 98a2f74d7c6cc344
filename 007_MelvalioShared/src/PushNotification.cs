/*
 * Holds one push notification's title, body, optional link and image location. DateCreatedUtc
 * always has a value, while DatePushedUtc may be null.
 */
using Melvalio.Shared.Models;
using System;

namespace Melvalio.Shared
{
    public class PushNotification : ObnoliaTableData
    {
        public string? Title { get; set; }

        public string? Body { get; set; }

        public DateTime DateCreatedUtc { get; set; }

        public DateTime? DatePushedUtc { get; set; }

        public string? Link { get; set; }

        public string? ImageBlob { get; set; }

        public string? ImageContainer { get; set; }

        public string? ImageUrl { get; set; }
        public PushNotification()
        {
            
        }
    }
}
