/*
 * Singleton that shows a "+score" text when receiveScoreCommand is called. It places the text at a
 * random start offset, moves and fades it with LeanTween, and plays a pass sound. Update keeps the
 * text's active state matched to _isVisible and counts down a two-second display time.
 */
using System;
using Assets.Source.Game.Race;
using Assets.Source.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Components
{
    public class ScorePopUp : CustomMono
    {
        public static ScorePopUp instance;
        public Text scoreTextElement;
        public AudioSource carPassSoundEffect;
        private RectTransform scoreTextRect;
        private bool _isVisible;
        private int _score;
        private float _delayTime = 2;



        public void Awake()
        {
            // The first instance is kept, and any later one is destroyed immediately.
            if (instance == null)
                instance = this;
            else
                DestroyImmediate(gameObject);
            initializeCustomMono();
        }
        public void Start()
        {
            _isVisible = false;
            scoreTextRect = scoreTextElement.gameObject.GetComponent<RectTransform>();
        }
        public void Update()
        {
            updateVisibility();
        }

        private void updateVisibility()
        {
            if (scoreTextElement.gameObject.activeSelf != _isVisible)
                scoreTextElement.gameObject.SetActive(_isVisible);

            if (_isVisible)
            {
                if (scoreTextElement.text != _score.ToString())
                    scoreTextElement.text = "+" + _score;
                _delayTime -= Time.deltaTime;
                if (_delayTime <= 0)
                    _isVisible = false;
            }
        }
        public void receiveScoreCommand(int score)
        {
            if (_isVisible)
                _isVisible = false;

            // A new command restarts the 2 s countdown even while a score is already showing.
            _delayTime = 2f;
            _isVisible = true;
            _score = score;
            // Alpha is set to 0.65 at once and then tweened to 0 over 1 s, so the text fades out
            // before the 2 s timer deactivates it.
            LeanTween.alphaText(scoreTextRect, .65f, 0);
            // These integer ranges exclude their maximum. The start x is -50 to 49 and y is -30 to
            // 29. The move target is x -10 to 49 and y -50 to 99, reached in 1 s.
            scoreTextRect.localPosition = new Vector2(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-30, 30));
            LeanTween.move(scoreTextRect, new Vector2(UnityEngine.Random.RandomRange(-10, 50), UnityEngine.Random.RandomRange(-50, 100)), 1);
            LeanTween.alphaText(scoreTextRect, 0f, 1f);
            carPassSoundEffect.Play();

        }
    }
}
