/*
 * Maps each pin type to a Resources path and loads the PinConfig asset stored there. That asset
 * pairs a pin type with a title and a model prefab.
 */
using UnityEngine;


namespace Strike
{
    public static class ePinTypeExtension
    {
        public static string ConfigPath(this ePinType enumValue)
        {
            switch (enumValue)
            {
                case ePinType.Standard: return "Pins/standard_pin";
                case ePinType.Glass: return "Pins/glass_pin";

                case ePinType.KingPin: return "Pins/king_pin";
                case ePinType.DuckPin: return "Pins/duck_pin";
                case ePinType.RubberBandDuckPin: return "Pins/rubber_band_duck_pin";

                case ePinType.CandlePin: return "Pins/candle_pin";

                default: return null;
            }
        }

        public static PinConfig LoadConfig(this ePinType enumValue)
        {
            const string RESOURCES_PREFIX = "";
            string path = ConfigPath(enumValue);

            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // A type with no path or a missing asset gives null. Otherwise the asset is
            // instantiated as a copy, so edits to the result leave the loaded asset unchanged.
            PinConfig asset = Resources.Load<PinConfig>(RESOURCES_PREFIX + path);

            if (asset == null)
            {
                return null;
            }
            return GameObject.Instantiate(asset);
        }
    }

    [CreateAssetMenu(menuName = "Pin")]
    public class PinConfig : ScriptableObject
    {
        public ePinType type;
        public string title;
        public GameObject model;
    }

}
