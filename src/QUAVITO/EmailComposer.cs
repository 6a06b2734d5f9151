using System;
using System.Text;
using UnityEngine;

namespace QUAVITO
{
  /// <summary>
  /// Builds some email  activities using the mailto method -- this has a limited space.
  /// 
  /// Protocol: mailto:someone@example.com?subject=TESTING%20EMAIL%202&body=This%20is%20a%20test%20of%20the%20email%20code%201
  /// https://answers.unity.com/questions/1771811/open-mail-app.html
  /// </summary>
  public static class EmailComposer
  {
    /// <summary>
    /// Constructs a single mailto line for use as a URL (or opened in a browser)
    /// </summary>
    /// <param name="address"></param>
    /// <param name="subject"></param>
    /// <param name="body"></param>
    public static void ComposeEmail(string address, string subject, string body)
    {
      StringBuilder fullEmail = new StringBuilder(1024);
      fullEmail.Append("mailto:");
      // The address is appended without escaping.
      fullEmail.Append(address);
      fullEmail.Append("?subject=");
      // EscapeURL encodes spaces as '+'. Literal plus signs are already %2B at this point, so only
      // spaces become %20 and show as spaces in the mail app.
      fullEmail.Append(UnityEngine.WWW.EscapeURL(subject).Replace("+", "%20"));
      fullEmail.Append("&body=");
      fullEmail.Append(UnityEngine.WWW.EscapeURL(body).Replace("+", "%20"));

      // Hands the link to whatever app handles mailto; success isn't reported back.
      Application.OpenURL(fullEmail.ToString());
    }

    /// <summary>
    /// Opens a help email based upon the user's membernship ID. Contains basic 
    /// platform information.
    /// </summary>
    /// <param name="address"></param>
    public static void ComposeHelpEmail(string membershipID, string address, string body = "")
    {
      string subject = string.Format("I have a question about {0}", Application.productName);
      // The user's text comes first, followed by a blank line and then the device details.
      string bodyText = string.Format("{0}\n\n{1}", body, TechDetails(membershipID));

      ComposeEmail(address, subject, bodyText);
    }

    /// <summary>
    /// Creates a string that contains technical details such as platform and product
    /// </summary>
    /// <returns></returns>
    private static string TechDetails(string membershipID)
    {
      StringBuilder builder = new StringBuilder(1024);

      // Five blank lines separate the user's text from the details.
      builder.AppendLine();
      builder.AppendLine();
      builder.AppendLine();
      builder.AppendLine();
      builder.AppendLine();
      // The membership line and its spacing are left out when the ID is null or empty.
      if (!string.IsNullOrEmpty(membershipID))
      {
        builder.AppendFormat("{0}", membershipID);
        builder.AppendLine();
        builder.AppendLine();
      }

      // Current product and build number
      builder.AppendFormat("{0} v{1} ({2})", Application.productName, Application.version,Application.unityVersion);
      builder.AppendLine();
      builder.AppendLine();

      // Example shape: "Android - Handheld - <model> - <OS string>".
      builder.AppendFormat("{0} - {1} - {2} - {3}", Application.platform.ToString(),
        SystemInfo.deviceType.ToString(), SystemInfo.deviceModel.ToString(), SystemInfo.operatingSystem);
      builder.AppendLine();
      builder.AppendLine();
      builder.Append(Application.systemLanguage);
      builder.AppendLine();
      builder.AppendLine();

      return builder.ToString();
    }
  }
}
