/*
 * Plain data for one ad: a target Url, an image Url, an Id and a UTC start and end window.
 */
using System;

namespace Melvalio.Shared.Models
{
    public class AdViewModel
    {
        public string Url { get; set; }
        public string ImageUrl { get; set; }
        public string Id { get; set; }
        public DateTime StartDateUtc { get; set; }
        public DateTime EndDateUtc { get; set; }
    }
}
