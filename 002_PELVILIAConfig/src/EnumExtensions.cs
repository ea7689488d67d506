/*
 * Converts between enum members and the text of their DescriptionAttribute by reflecting over the
 * enum's fields. GetEnumValueFromDescription returns the first field whose description matches
 * exactly. GetDescriptionFromEnumValue looks up the single field with the given numeric value.
 * Both throw "Not found" when nothing usable turns up.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PELVILIA.Config
{
    static class EnumExtensions
    {
        public static T GetEnumValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            foreach (var field in type.GetFields())
            {
                var attribute = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                if (attribute != null && attribute.Length > 0)
                {
                    if (attribute[0].Description == description)
                        return (T)Enum.Parse(type, field.Name);
                }
            }
            throw new Exception("Not found");
        }

        public static String GetDescriptionFromEnumValue<T>(int value)
        {
            // Single throws if no static field has the value or if two members share it. A member
            // without a DescriptionAttribute fails on .Description before the check below is
            // reached.
            string description = typeof(T)
                     .GetFields(BindingFlags.Static | BindingFlags.Public)
                     .Single(x => (int)x.GetValue(null) == value)
                     .GetCustomAttribute<DescriptionAttribute>()
                     .Description;
            if (description != "" && description.Length > 0)
            {
                return description;
            }
            throw new Exception("Not found");
        }  
    }
}
