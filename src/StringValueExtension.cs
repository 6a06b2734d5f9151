using System;
using System.Reflection;

public static class StringValueExtension
{
  /// <summary>
  /// Returns the first StringValue on the enum member's field, or null when the member has none.
  /// </summary>
  public static string GetStringValue(this Enum value)
  {
    // Get the type
    Type type = value.GetType();

    // Get fieldinfo for this type
    FieldInfo fieldInfo = type.GetField(value.ToString());

    // Get the stringvalue attributes
    StringValueAttribute[] attrs = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];

    // Return the first if there was a match.
    return attrs.Length > 0 ? attrs[0].stringValue : null;
  }
}
