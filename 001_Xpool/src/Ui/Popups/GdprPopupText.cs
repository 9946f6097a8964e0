/*
 * Turns a tap on TextMesh Pro rich text into a typed link event by finding which link tag lies
 * under the pointer.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace XPool.UI.Popups
{
[RequireComponent(typeof(TMP_Text))]
public class GdprPopupText : MonoBehaviour, IGdprLink, IPointerClickHandler
{
    public event Action<GdprLinkType> LinkClicked;
    
    private TMP_Text _meshProText;
    private Camera _camera;

    private void Awake()
    {
        _meshProText = GetComponent<TMP_Text>();
        var canvas = _meshProText.GetComponentInParent<Canvas>();
        // TMP_TextUtilities expects a null camera for Screen Space Overlay canvases and the canvas
        // camera for the other render modes.
        _camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var position = new Vector3(eventData.position.x, eventData.position.y, 0);
        var linkIndex = TMP_TextUtilities.FindIntersectingLink(_meshProText, position, _camera);

        if (linkIndex == -1)
        {
            return;
        }
        
        // The link's position among the text's links is cast straight to GdprLinkType, so the link
        // order in the text must follow the enum order.
        LinkClicked?.Invoke((GdprLinkType) linkIndex);
    }
}
}
