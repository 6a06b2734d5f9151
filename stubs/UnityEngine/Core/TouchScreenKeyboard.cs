// Stand-in for the Unity engine (UnityEngine.TouchScreenKeyboard): the on-screen keyboard of a touch device. No
// keyboard shows; a test or the host types through text and closes it through status.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public enum Status
		{
			Visible = 0,
			Done = 1,
			Canceled = 2,
			LostFocus = 3
		}

		public string text { get; set; }
		public bool active { get; set; }
		public Status status { get; set; }

		public static bool isSupported
		{
			get { return Application.isMobilePlatform; }
		}

		public static TouchScreenKeyboard Open(string text)
		{
			return new TouchScreenKeyboard { text = text, active = true, status = Status.Visible };
		}
	}
}
