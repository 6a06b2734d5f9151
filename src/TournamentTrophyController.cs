/*
 * Shows the trophy-won scene for the trophy in the static trophy field, which callers set before
 * loading the scene. It writes the title text, spawns the trophy model under a root object and
 * fades in. Done processes any queued alert boxes first, and returns to the title scene only when
 * the queue is empty.
 */
using Strike;
using UnityEngine;
using UnityEngine.UI;

public class TournamentTrophyController : MonoBehaviour
{
    public static Strike.eTrophy trophy = Strike.eTrophy.Club;
    
    public Text     bodyLabel;
    public GameObject trophyRootObject;
    public GameObject doneButton;


    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    // Use this for initialization
    void Start()
    {
        ConfigureWithTrophy(trophy);
        
        SceneFader.FadeIn();
    }

    private void ConfigureWithTrophy(Strike.eTrophy newTrophy)
    {
        if (trophy == Strike.eTrophy.NoTrophy)
            return;
        
        TrophyConfig config = newTrophy.LoadConfig();
        
        bodyLabel.text = string.Format("You've Won\n{0}", config.title);

        GameObject trophyModel = GameObject.Instantiate<GameObject>(config.iconModel);
        
        // Passing false keeps the model's local transform, so it sits relative to
        // trophyRootObject. SetChildrensLayer then gives the whole spawned hierarchy the root's
        // layer.
        trophyModel.transform.SetParent(trophyRootObject.transform, false);

        // Set all the layers of the models in the tree to be the same as the root object.
        trophyRootObject.SetChildrensLayer(trophyRootObject.layer, true);
    }
    
    public void DoneButtonPushed()
    {
        if (AlertBoxQueue.ContainsItems() == true)
            AlertBoxQueue.ProcessAllItems();
        else
            SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Title);
    }
}
