/*
 * BallHitPoint opens the hit-point selector when the minimap is clicked. HitPointSelector lets the
 * player choose where the cue strikes the white ball. The point is chosen by pressing or dragging
 * a handle that stays inside the ball's circle. The handle snaps onto the four axes, with
 * hysteresis, and every move is mirrored onto a smaller minimap. GetPoint later reads the handle
 * as a vector in the unit disc, with random jitter scaled by the displacement set through
 * SetDisplacement.
 */
namespace XPool.Table.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using XPool.UI;

    public class BallHitPoint : MonoBehaviour
    {
        [SerializeField]
        private HitPointMinimap _minimap = null;

        [SerializeField]
        private GameObject _pointSelector = null;

        /// <summary>
        /// Subscribes in Start and never unsubscribes. Each click only activates the selector, and
        /// this class never hides it.
        /// </summary>
        private void Start()
        {
            _minimap.OnMinimapClicked += OnMinimapClicked;
        }

        private void OnMinimapClicked()
        {
            _pointSelector.SetActive(true);
        }
    }

    /// <summary>
    /// Radii are computed once in Init from rect sizes and the root scale. Later changes of layout
    /// or scale are not picked up.
    /// </summary>
    public class HitPointSelector : MonoBehaviour, IHitPoint, IPointerClickHandler, IDragHandler, IBeginDragHandler,
                                    IEndDragHandler, IPointerDownHandler
    {
        private readonly System.Random _rand = new System.Random();

        /// <summary>
        /// A handle within this many degrees of an axis snaps onto it.
        /// </summary>
        [SerializeField][Range(0, 45)]
        private float _placeOnAxisAngle;

        [SerializeField]
        private float _maxDotScale = 2;

        /// <summary>
        /// The fraction of _placeOnAxisAngle within which a snapped handle stays pinned. The gap up
        /// to the full place angle is a band where the axis is kept but the handle is no longer
        /// forced onto it.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _unplaceFromAxisPercent;

        [SerializeField]
        private RectTransform _handle = null;

        [SerializeField]
        private RectTransform _bigWhiteBall = null;

        [SerializeField]
        private RectTransform _minimapHandle = null;

        [SerializeField]
        private RectTransform _minimapWhiteBall = null;

        [SerializeField]
        private GameObject _root = null;

        [SerializeField]
        private Button _backgroundBtn = null;

        private float _unplaceFromAxisAngle;
        /// <summary>
        /// Maps each axis to its direction. Axis.None has no entry, which means the handle is not
        /// snapped.
        /// </summary>
        private Dictionary<Axis, Vector3> _axises;
        private Axis _currentAxis;
        /// <summary>
        /// Set while a drag is in progress. The click handlers use it to ignore the click that a
        /// drag can produce.
        /// </summary>
        private bool _wasDrag;
        /// <summary>
        /// Radius in world units, used by GetPositionInCircle. _unscaledRadius is the same limit in
        /// local units and is used by GetPoint.
        /// </summary>
        private float _sqrRadius;
        private Vector3 _defaultHandlePosition;
        private Vector3 _defaultMinimapHandlePosition;
        private float _radius;
        private float _unscaledRadius;
        private float _minimapRadiusScale;

        /// <summary>
        /// Set through SetDisplacement, and 0 after Reset. It scales the random jitter in GetPoint.
        /// </summary>
        private float _maxDisplacement;
        private bool _initialized;

        private void Awake()
        {
            // GetPoint and Reset also call Init when needed, because they can run before Awake,
            // for example while the object is inactive. The flag stops listeners and default
            // positions from being captured twice.
            if (!_initialized)
            {
                Init();
            }
        }

        /// <summary>
        /// Example: a white ball 200 wide and a handle 40 wide give an unscaled radius of 80, and a
        /// root scale of 0.5 gives a world radius of 40. A minimap ball of 60 with a handle of 20
        /// gives a minimap radius of (30-10)*0.5 = 10. The minimap scale is then 10/40*0.5 = 0.125,
        /// so a local offset of 80 maps to 10 world units on the minimap.
        /// </summary>
        private void Init()
        {
            float scale = this._bigWhiteBall.root.localScale.x;
            _unscaledRadius = this._bigWhiteBall.rect.size.x / 2 - _handle.rect.size.x / 2;
            _radius = _unscaledRadius * scale;

            float minimapRadius = (_minimapWhiteBall.rect.size.x / 2 - _minimapHandle.rect.size.x / 2) * scale;

            _minimapRadiusScale = minimapRadius / _radius * scale;

            _sqrRadius = _radius * _radius;
            // The handle positions at Init time become the circle centres for clamping and
            // mirroring, so Init must run while both handles are centred.
            _defaultHandlePosition = _handle.position;
            _defaultMinimapHandlePosition = _minimapHandle.position;

            this._axises = new Dictionary<Axis, Vector3>()
                           {
                               {Axis.Right, Vector3.right},
                               {Axis.Left, Vector3.left},
                               {Axis.Up, Vector3.up},
                               {Axis.Down, Vector3.down}
                           };
            this._currentAxis = Axis.None;

            // With _placeOnAxisAngle 20 and a percent of 0.5, the release angle is 10 degrees.
            this._unplaceFromAxisAngle = Mathf.LerpAngle(0, _placeOnAxisAngle, _unplaceFromAxisPercent);

            this._backgroundBtn.onClick.AddListener(OnBackgroundClick);

            this._initialized = true;
        }

        private void OnBackgroundClick()
        {
            // A background click that ends a drag does not close the selector.
            if (!_wasDrag)
            {
                this.HideSelector();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!_wasDrag)
            {
                this.FocusOnPoint(eventData.pressPosition);
            }

            // The flag is cleared here as well, so the next real click is handled.
            _wasDrag = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The screen delta is added in world space, then clamped, then mirrored to the
            // minimap, then snapped to an axis if close enough.
            this._handle.position = this.GetPositionInCircle(this._handle.position + (Vector3) eventData.delta);
            this._minimapHandle.position = GetMinimapPointPosition(this._handle.localPosition);
            this.PositionHandlerToAxis();
        }

        /// <summary>
        /// For the current axis, an angle under the release angle keeps the handle pinned and stops
        /// the loop. An angle over the place angle releases the axis. For any other axis, an angle
        /// under the place angle snaps to it. With a place angle of at most 45 degrees, at most one
        /// axis can qualify at a time, except exactly on the 45 degree boundary.
        /// </summary>
        private void PositionHandlerToAxis()
        {
            foreach (var pair in _axises)
            {
                var axis = pair.Key;
                var axisDirection = pair.Value;

                void AnchorHandlerToAxis()
                {
                    // Keeps only the component along the axis, with its sign taken from the axis.
                    // For Right, (-5, 30) becomes (5, 0).
                    _handle.anchoredPosition =
                        new Vector3(Mathf.Abs(_handle.anchoredPosition.x) * axisDirection.x,
                                       Mathf.Abs(_handle.anchoredPosition.y) * axisDirection.y);
                }

                var angle = GetAngleForHandler(axisDirection);

                if (_currentAxis == axis)
                {
                    if (angle < _unplaceFromAxisAngle)
                    {
                        AnchorHandlerToAxis();
                        return;
                    }

                    if (angle > _placeOnAxisAngle)
                    {
                        _currentAxis = Axis.None;
                    }
                }
                else if (angle < _placeOnAxisAngle)
                {
                    AnchorHandlerToAxis();
                    _currentAxis = axis;
                }
            }
        }

        /// <summary>
        /// Gives the unsigned angle, from 0 to 180 degrees, between the axis and the handle's
        /// offset from the ball centre.
        /// </summary>
        private float GetAngleForHandler(Vector3 direction)
        {
            var pointToMove = _handle.position - _bigWhiteBall.position;
            return Vector3.Angle(direction, pointToMove);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _wasDrag = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _wasDrag = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press alone jumps the handle to the pressed point, clamped to the circle, before
            // any drag or click.
            this.FocusOnPoint(eventData.pressPosition);
        }

        /// <summary>
        /// The random magnitude is a whole number below _unscaledRadius*_maxDisplacement, and the
        /// angle is a whole degree from 0 to 359. Example: radius 80 and displacement 0.5 give
        /// Next(40). A handle at (40,0) plus jitter (30,0) gives (70,0)/80 = (0.875,0). When the
        /// limit is 0, Next returns 0 and no jitter is added. The result never exceeds length 1.
        /// </summary>
        public Vector2 GetPoint()
        {
            if (!_initialized)
            {
                Init();
            }
            
            var magnitude = _rand.Next((int) (_unscaledRadius * _maxDisplacement));
            var delta = (Vector2) (Quaternion.Euler(0f, 0f, _rand.Next(360)) * new Vector2(magnitude, 0));
            return Vector2.ClampMagnitude((_handle.anchoredPosition + delta) / _unscaledRadius, 1f);
        }

        
        public void Reset()
        {
            if (!_initialized)
            {
                Init();
            }
            
            // Puts both handles back at their centres and clears the displacement and the dot
            // scale. _currentAxis is not reset.
            this._handle.position = this._defaultHandlePosition;
            this._minimapHandle.position = this._defaultMinimapHandlePosition;
            this.SetDisplacement(0);
        }

        /// <summary>
        /// Vector3.Lerp clamps its factor. A displacement of 0.5 with _maxDotScale 2 scales the
        /// dots by 1.5, and values above 1 stop at 2. The stored displacement itself is not
        /// clamped.
        /// </summary>
        public void SetDisplacement(float displacement)
        {
            this._maxDisplacement = displacement;
            
            var scale = Vector3.Lerp(Vector3.one, Vector3.one * _maxDotScale, displacement);
            this._minimapHandle.localScale = scale;
            this._handle.localScale = scale;
        }

        /// <summary>
        /// Pulls positions outside the circle back onto its edge along the same direction. With
        /// radius 40, an offset of (60,80), whose length is 100, becomes (24,32).
        /// </summary>
        private Vector3 GetPositionInCircle(Vector3 newPosition)
        {
            var handlePosition = newPosition - this._defaultHandlePosition;

            if (handlePosition.sqrMagnitude > this._sqrRadius)
            {
                return this._defaultHandlePosition + handlePosition.normalized * this._radius;
            }

            return newPosition;
        }

        private void HideSelector()
        {
            this._root.SetActive(false);
        }

        private Vector3 GetMinimapPointPosition(Vector3 localPosition)
        {
            // Scales the handle's local offset by _minimapRadiusScale around the minimap centre.
            return this._defaultMinimapHandlePosition + localPosition * _minimapRadiusScale;
        }

        private void FocusOnPoint(Vector2 pointPosition)
        {
            this._handle.position = this.GetPositionInCircle(pointPosition);
            this._minimapHandle.position = GetMinimapPointPosition(this._handle.localPosition);
        }

        private enum Axis
        {
            None,
            Right,
            Left,
            Up,
            Down
        }
    }
}
