/*
 * Wraps a single video URL string for a view.
 */
namespace Melvalio.Shared.Models
{
    public class VideoViewModel
    {
        public string Url { get; set; }
    }
}
