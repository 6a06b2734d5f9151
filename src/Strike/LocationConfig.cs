/*
 * Defines an editor-created asset describing one location: its enum key, display text, rank stars
 * needed, icon model and scene.
 */
using UnityEngine;

namespace Strike
{
    [CreateAssetMenu( menuName = "Location" )]
    public class LocationConfig : ScriptableObject
    {
        public eLocation location;

        public string title;

        public string subTitle;

        public string description;

        public int rankStarsRequired;

        public GameObject iconModel;

        public eSceneID scene;
    }
}
