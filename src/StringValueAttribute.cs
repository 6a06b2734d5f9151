/*
 * Attribute storing one string per field, which GetStringValue reads from enum members.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class StringValueAttribute : System.Attribute
{
  public string stringValue { get; protected set; }

  public StringValueAttribute(string value)
  {
    this.stringValue = value;
  }
}
