/*
 * Shows short combo animations for a shot that passed through a ball, a shot that passed through a
 * wall, a multi-ball hit and a no-miss streak. Each Play method starts its own coroutine. That
 * coroutine optionally waits for the delay, raises BeginAnimation, shows the animation object for
 * one second and hides it again. The no-miss streak also swaps in a counter sprite from the atlas
 * before playing. Dispose stops every pending routine and hides all four objects, so nothing stays
 * on screen when the view is torn down.
 */
namespace XPool.Table.UI
{
    using System;
    using System.Collections;
    using Infra.Core;
    using UnityEngine;
    using UnityEngine.U2D;
    using UnityEngine.UI;

    public class ComboView : MonoBehaviour, IComboView, IUnityDisposable
    {
        #region Fields

        private const string StreakSpriteName = "Streak";
        private const int StreakSpriteMinCount = 1;
        private const int StreakSpriteMaxCount = 9;
        private const float AnimationDuration = 1f;

        [SerializeField]
        [Header("References:")]
        private SpriteAtlas _tableSpriteAtlas = null;

        [SerializeField]
        private Image _noMissAnimationImage = null;

        [SerializeField]
        [Header("Animation objects:")]
        private GameObject _throughBallAnimation = null;

        [SerializeField]
        private GameObject _throughWallAnimation = null;

        [SerializeField]
        private GameObject _multiBallAnimation = null;

        [SerializeField]
        private GameObject _noMissAnimation = null;

        #endregion

        #region Events

        public event Action BeginAnimation;

        #endregion

        #region Public

        public void PlayThroughBallAnimation(float delay = 0f)
        {
            StartCoroutine(AnimationRoutine(this._throughBallAnimation, delay));
        }

        public void PlayThroughWallAnimation(float delay = 0f)
        {
            StartCoroutine(this.AnimationRoutine(this._throughWallAnimation, delay));
        }

        public void PlayMultiBallAnimation(float delay = 0f)
        {
            StartCoroutine(this.AnimationRoutine(this._multiBallAnimation, delay));
        }
        
        public void Dispose()
        {
            // Routines are stopped before hiding, so no routine that is still waiting can switch
            // an object back on after HideAnimationObjects.
            this.StopAllCoroutines();
            this.HideAnimationObjects();
        }

        public void PlayNoMissAnimation(int timesCount, float delay = 0f)
        {
            // The streak count is kept to the range the atlas provides. For example, 0 becomes 1
            // and 12 becomes 9, which selects the sprite "Streak9".
            timesCount = Mathf.Clamp(timesCount, StreakSpriteMinCount, StreakSpriteMaxCount);
            this._noMissAnimationImage.sprite = _tableSpriteAtlas.GetSprite($"{StreakSpriteName}{timesCount}");
            // The image is resized to the chosen sprite's own pixel size, because the streak
            // sprites may differ in size.
            this._noMissAnimationImage.SetNativeSize();
            StartCoroutine(this.AnimationRoutine(this._noMissAnimation, delay));
        }

        #endregion

        #region IEnumerators

        private IEnumerator AnimationRoutine(GameObject animation, float delay = 0f)
        {
            // With no delay, no wait is yielded. StartCoroutine then runs the routine up to the
            // next yield inside the Play call, so BeginAnimation fires and the object appears at
            // once.
            if (delay != 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            // BeginAnimation fires once per animation, after the delay and just before the object
            // is shown.
            BeginAnimation?.Invoke();
            
            animation.SetActive(true);
            
            yield return new WaitForSeconds(AnimationDuration);
            
            animation.SetActive(false);
        }

        #endregion

        #region Private

        private void HideAnimationObjects()
        {
            this._throughBallAnimation.SetActive(false);
            this._throughWallAnimation.SetActive(false);
            this._multiBallAnimation.SetActive(false);
            this._noMissAnimation.SetActive(false);
        }
        #endregion
    }
}
