/*
 * World-space TextMesh label for a score that faces the camera's direction and destroys itself
 * four seconds after initializeText. Only one label is kept at a time: a new instance's Awake
 * destroys the previous one and takes the static slot.
 */
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.UI.Components
{
    [RequireComponent(typeof(TextMesh))]
    public class ScoreText : CustomMono
    {
        public static ScoreText _textMeshInstance = null;
        private string _text;
        private TextMesh _textMesh;


        public void Awake()
        {
            if (_textMeshInstance != null && _textMeshInstance != this)
            {
                DestroyImmediate(_textMeshInstance.gameObject);
            }
            _textMeshInstance = this;

            initializeCustomMono();
            _textMesh = GetComponent<TextMesh>();
        }

        public void initializeText(object text, int fontSize)
        {
            // text must not be null, because ToString is called on it directly.
            _text = string.Format("+ {0}", text.ToString());
            _textMesh.text = _text;
            // fontSize is added to the existing size. For example, 20 plus 5 gives 25.
            _textMesh.fontSize = _textMesh.fontSize + fontSize;
            cGameObject.name = "TextMeshScore_" + GetInstanceID();
            // The label is aligned with Camera.main's forward direction, so a main camera must
            // exist when this runs.
            cTransform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, Vector3.up);
            Destroy(gameObject, 4.0f);
        }
    }
}
