/*
 * Plain data holder pairing a string key and name with an integer value.
 */
namespace Obnolia.Extensions.Models
{
    public class KeyValuePair
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
