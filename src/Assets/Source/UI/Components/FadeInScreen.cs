/*
 * Fades an image out and then destroys its own game object. Start records the image colour, waits
 * one second and then releases Update. Update lowers alpha from alphaStart by fadeSpeed per second
 * and writes the new colour to the image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class FadeInScreen : MonoBehaviour
    {
        /// <summary>
        /// Only alphaStart has the 1.0 initializer here.
        /// </summary>
        public float alphaTarget, alphaStart = 1.0f;
        public float fadeSpeed = 2.0f;

        public Image imageToFade;
        private Color _originalColor;
        private Color _applicationColor;

        private float _currentAlpha;
        private bool _isReadyToRelease;

        public void Awake()
        {
            if (imageToFade == null)
                Debug.LogError("Image to fade is null");
        }
        public IEnumerator Start()
        {
            _originalColor = imageToFade.color;
            _currentAlpha = alphaStart;
            _applicationColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, _currentAlpha);
            // Start runs as a coroutine, and Update returns early until this wait ends and sets
            // the flag.
            yield return new WaitForSeconds(1.0f);
            _isReadyToRelease = true;

        }
        public void Update()
        {
            if (!_isReadyToRelease)
                return;
            // With the defaults of 1.0 and 2.0, alpha reaches 0 after about 0.5 s, so the object
            // is destroyed about 1.5 s after Start.
            _currentAlpha -= Time.deltaTime * fadeSpeed;
            _applicationColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, _currentAlpha);
            imageToFade.color = _applicationColor;
            if (_currentAlpha <= 0)
                Destroy(gameObject);
        }
    }
}
