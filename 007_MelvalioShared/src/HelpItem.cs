/*
 * Holds a help entry's title and body, and ButtonTitle stays null unless it is set after
 * construction.
 */
namespace Melvalio.Shared
{
    public class HelpItem
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string ButtonTitle { get; set; }

        public HelpItem(string title, string body)
        {
            Title = title;
            Body = body;
        }
    }
}
