/*
 * Insets this RectTransform so it stays inside Screen.safeArea. It recalculates once at start,
 * then again whenever a poll every 0.2 seconds sees the device orientation change.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class SafeAreaHelper : MonoBehaviour
{
    /// <summary>
    /// Every poll reuses this one cached object, so the loop allocates nothing per wait.
    /// </summary>
    private readonly WaitForSeconds _waitForSeconds = new WaitForSeconds(0.2f);

    [SerializeField]
    private bool _considerHorizontal = true;

    [SerializeField]
    private bool _considerVertical = true;

    private DeviceOrientation _lastOrientation;
    private RectTransform _transformRect;

    private void Awake()
    {
        _transformRect = GetComponent<RectTransform>();
        // Seeding with the current orientation keeps the first poll from recalculating again right
        // after Start.
        _lastOrientation = Input.deviceOrientation;
    }

    private void Start()
    {
        StartCoroutine(CheckOrientationChange());
        RecalculateInsets();
    }

    private IEnumerator CheckOrientationChange()
    {
        while (true)
        {
            if (Input.deviceOrientation != _lastOrientation)
            {
                _lastOrientation = Input.deviceOrientation;
                RecalculateInsets();
            }

            yield return _waitForSeconds;
        }
    }

    private void RecalculateInsets()
    {
        var safeArea = Screen.safeArea;
        // Pixel insets are scaled into units where the screen spans 1334 by 750. On a 2668 by 1500
        // screen both factors are 0.5, so an 88 pixel left inset becomes an offset of 44.
        var scaleX = 1334f / Screen.width;
        var scaleY = 750f / Screen.height;

        var scale = new Vector2(scaleX, scaleY);
        var minOffset = safeArea.min;
        var maxOffset = new Vector2(Screen.width, Screen.height) - safeArea.max;

        minOffset.Scale(scale);
        maxOffset.Scale(scale);

        minOffset.x = (_considerHorizontal ? minOffset.x : 0);
        maxOffset.x = (_considerHorizontal ? maxOffset.x : 0);

        minOffset.y = (_considerVertical ? minOffset.y : 0);
        maxOffset.y = (_considerVertical ? maxOffset.y : 0);

        _transformRect.offsetMin = minOffset;
        // offsetMax is negated because a positive value would push the top-right corner outward
        // instead of in.
        _transformRect.offsetMax = -maxOffset;
    }
}
