using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace QUAVITO
{
  public static class URLTools
  {
    /// <summary>
    /// Returns 32 lowercase hex characters.
    /// </summary>
    public static string CalcMD5Hash(string str)
    {
      // First we need to convert the string into bytes, which
      // means using a text encoder.
      MD5 md5 = new MD5CryptoServiceProvider();

      // Create the hash value from the array of bytes.
      byte[] bytes = Encoding.Default.GetBytes( str );
      byte[] hash  = md5.ComputeHash(bytes);

      StringBuilder builder = new StringBuilder();
      for (int i = 0; i < hash.Length; i++)
      {
        // "x2" writes two lowercase hex digits per byte, padded with zero.
        builder.Append(hash[i].ToString("x2"));
      }
      return builder.ToString();
    }

    public static string GravatarURLForEmail(string emailAddress, int size)
    {
      string stripEmailAddress = emailAddress;

      // Per https://en.gravatar.com/site/implement/hash/
      // 1. Trim leading and trailing whitespace from an email address
      stripEmailAddress = stripEmailAddress.Trim();
      // 2. Force all characters to lower-case
      stripEmailAddress = stripEmailAddress.ToLower();

      //3. Create an MD5 hash of the final string
      string hashOfEmailAddress = CalcMD5Hash(stripEmailAddress);

      // s is the requested image size in pixels.
      return "https://www.gravatar.com/avatar/" + hashOfEmailAddress + "?s=" + size;
    }
  }
}
