/* Stand-in for the engine's UI image: the sprite and fill it holds, nothing drawn. */
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private Sprite _overrideSprite;
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>The sprite shown: the override if one is set, else sprite.</summary>
        public Sprite overrideSprite
        {
            get { return _overrideSprite != null ? _overrideSprite : sprite; }
            set { _overrideSprite = value; }
        }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
