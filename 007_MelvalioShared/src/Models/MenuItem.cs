/*
 * A menu entry with a title, a platform-specific icon, a badge count and a selection flag.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Models
{
    public class MenuItem
    {
        public string Title { get; set; }

        public string iOSIcon { get; set; }

        public int AndroidIcon { get; set; }

        public int Badge { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// This constructor sets only the Android icon and the string constructor only the iOS
        /// icon. The other icon stays at its default.
        /// </summary>
        public MenuItem(string title, int icon)
        {
            Title = title;
            AndroidIcon = icon;
        }

        public MenuItem(string title, string icon)
        {
            Title = title;
            iOSIcon = icon;
        }
    }
}
