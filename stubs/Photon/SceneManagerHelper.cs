// Stand-in for Photon PUN's SceneManagerHelper: the active scene's build index.
using UnityEngine.SceneManagement;

public class SceneManagerHelper
{
	public static int ActiveSceneBuildIndex
	{
		get { return SceneManager.GetActiveScene().buildIndex; }
	}
}
