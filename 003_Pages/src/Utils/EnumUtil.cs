/*
 * Reads the Description attribute text from enum values and pairs every value of an enum type with
 * that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace rallaLio.Utils
{
    public static class EnumUtil
    {
        public static string Description(this Enum value)
        {
            // Looks up the enum field named by the value and yields null when that field carries
            // no DescriptionAttribute.
            return value.GetType()
                .GetMember(value.ToString())[0]
                .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                .Cast<System.ComponentModel.DescriptionAttribute>()
                .SingleOrDefault()?.Description;
        }

        public static IEnumerable<EnumDescriptionModel> GetAllValuesAndDescriptions(Type t)
        {
            // Order follows Enum.GetValues, and Value holds the boxed enum itself.
            return Enum.GetValues(t)
                .Cast<Enum>()
                .Select((e) => new EnumDescriptionModel { Value = e, Description = e.Description() });
        }
    }

    public class EnumDescriptionModel
    {
        public object Description { get; set; }

        public object Value { get; set; }
    }
}
