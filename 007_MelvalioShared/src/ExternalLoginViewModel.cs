/*
 * Holds an external login provider's name, URL and state value.
 */
namespace Melvalio.Shared
{
    public class ExternalLoginViewModel
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public string State { get; set; }
    }
}
