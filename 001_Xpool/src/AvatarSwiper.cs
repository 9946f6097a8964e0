/*
 * Turns a press and release on this UI element into a left or right swipe event by comparing the x
 * where the pointer went down with the x where it came up.
 */
using System;
using UnityEngine.EventSystems;

public class AvatarSwiper : UnityEngine.MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private UnityEngine.Vector2 downPosition;

    public event Action SwipedLeft;

    public event Action SwipedRight;

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only horizontal movement counts and there is no minimum distance, so a plain tap with
        // equal x raises SwipedLeft.
        if (eventData.position.x > this.downPosition.x)
            this.OnSwipedRight();
        else
            this.OnSwipedLeft();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.downPosition = eventData.position;
    }

    private void OnSwipedLeft()
    {
        // The delegate is copied to a local first, so a handler removed between the null check and
        // the call cannot leave a null to invoke.
        Action swipedLeft = this.SwipedLeft;
        if (swipedLeft == null)
            return;
        swipedLeft();
    }

    private void OnSwipedRight()
    {
        Action swipedRight = this.SwipedRight;
        if (swipedRight == null)
            return;
        swipedRight();
    }
}
