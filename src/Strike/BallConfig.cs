using UnityEngine;

namespace Strike
{
    /// <summary>
    /// Each ball is bound to an eBallID.
    /// </summary>
    [CreateAssetMenu( menuName = "Ball" )]
    public class BallConfig : ScriptableObject
    {
        public eBallID ballID;

        public string title;

        public float weightLBS;

        public GameObject model;

        public Sprite icon;
    }
}
