/*
 * A labelled setting backed by preferences. Its choices come either from the display names of an
 * enum or from a supplied list. StringValue holds the display name of the option chosen now.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Helpers
{
    public class EnvironmentalUnit
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string StringValue { get; set; }
        public List<EnumValue> Values { get; set; }

        public EnvironmentalUnit(string key, string title, Type type)
        {
            InitializeCommon(key, title);

            Values = new List<EnumValue>();
            // Assumes the enum's values run from 0 to n-1 and that each carries a
            // DisplayAttribute; a gap or a missing attribute makes the lookup return null and
            // throw.
            for (int i = 0; i < Enum.GetNames(type).Length; i++)
            {
                object enumValue = Enum.ToObject(type, i);
                string displayName = type.GetMember(enumValue.ToString()).FirstOrDefault().GetCustomAttribute<DisplayAttribute>().Name;
                Values.Add(new EnumValue { Value = i, DisplayName = displayName });
            }

            // The int stored under Key selects the current value, and 0 is used when nothing is
            // stored; for example, a stored 1 gives the display name of the member whose value is
            // 1.
            object value = Enum.ToObject(type, (int)Preferences.Get(Key, 0));
            StringValue = type.GetMember(value.ToString()).FirstOrDefault().GetCustomAttribute<DisplayAttribute>().Name;
        }

        public EnvironmentalUnit(string key, string title, string stringValue, List<EnumValue> values)
        {
            InitializeCommon(key, title);

            Values = values;
            StringValue = stringValue;
        }

        public EnvironmentalUnit()
        {
        }

        private void InitializeCommon(string key, string title)
        {
            Title = title;
            Key = key;
        }
    }
}
