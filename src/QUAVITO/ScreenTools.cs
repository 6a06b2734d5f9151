using UnityEngine;

namespace QUAVITO
{
  public static class ScreenTools
  {
    /// <summary>
    /// 160 dpi is the Android dp baseline. At 320 dpi, 10 dp is 20 px.
    /// </summary>
    public static float DPToPixel { get { return Screen.dpi / 160.0f; } }
    public static float PixelToDP {  get { return 160.0f / Screen.dpi; } }

    public static float ConvertDPToPixel(float dpSize)
    {
      // Rounds up, so a fractional size never shrinks.
      return Mathf.Ceil(dpSize * DPToPixel);
    }

    public static float ConvertPixelToDP(float pixelSize)
    {
      return Mathf.Ceil(pixelSize * PixelToDP);
    }

    public static Vector2 PhysicalDimsInInches()
    {
      // Uses the Android Java bridge, so this only works on Android.
      AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
      AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
      activity.Call<AndroidJavaObject>("getWindowManager").Call<AndroidJavaObject>("getDefaultDisplay").Call("getMetrics", metrics);

      float dpiX = metrics.Get<float>("xdpi");
      float dpiY = metrics.Get<float>("ydpi");

      Vector2 retVal = new Vector2();
      // Returns (short side, long side) whatever the orientation. For example, 1080x2340 at 440
      // dpi gives about 2.45 x 5.32 inches.
      if (Screen.height > Screen.width)
      {
        retVal.x = Screen.width / dpiX;
        retVal.y = Screen.height / dpiY;
      }
      else
      {
        retVal.x = Screen.height / dpiY;
        retVal.y = Screen.width / dpiX;
      }

      return retVal;
    }

    public static float PhysicalDiagonalSizeInInches()
    {
      Vector2 physicalSize = ScreenTools.PhysicalDimsInInches();
      return Mathf.Sqrt(Mathf.Pow(physicalSize.x, 2.0f) + Mathf.Pow(physicalSize.y, 2.0f));
    }

    public static bool IsTablet()
    {
      /*
        Link to how we came up with this: https://docs.unity3d.com/ScriptReference/Screen-dpi.html

        The 6.5" diagonal size was determined from experimenting with actual devices: a 10" tablet in a case would have 
        an image about 8.5" on the diagonal, whereas a phone with a case would have a diagonal of less than 6.5"
        */
      return PhysicalDiagonalSizeInInches() >= 6.5f;
    }
  }
}
