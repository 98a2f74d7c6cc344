/*
 * Describes one impact unit setting for a picker: its preference key, its title, the three
 * selectable units and the currently stored selection.
 */
using System.Collections.Generic;
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Helpers
{
    public class ImpactUnit
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public List<EnumValue> Values { get; set; }
        public ResultsIn Value { get; set; }

        public ImpactUnit(string key, string name)
        {
            Key = key;
            Title = name;
            // Read once here, defaulting to MOA when the key is unset; later preference changes do
            // not update Value.
            Value = (ResultsIn)Preferences.Get(Key, (int)ResultsIn.MOA);
            Values = new List<EnumValue> {
                                                          new EnumValue { DisplayName = "MOA (True MOA)", Value = (int)ResultsIn.MOA },
                                                          new EnumValue { DisplayName = "MRADS", Value = (int)ResultsIn.MRADS },
                                                          new EnumValue { DisplayName = "Inches/CM", Value = (int)ResultsIn.Inches },
                                                         };
        }
    }
}
