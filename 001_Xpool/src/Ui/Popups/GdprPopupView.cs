/*
 * Bridges the Unity accept button and the clickable body text to plain C# events that the consent
 * controller listens to, and lets the controller show or hide the whole popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
public class GdprPopupView : MonoBehaviour, IGdprPopup
{
    [SerializeField] private Button _acceptButton;
    [SerializeField] private GdprPopupText _bodyText;
    
    public event Action AcceptButtonClicked;
    public event Action<GdprLinkType> GdprLinkClicked;

    /// <summary>
    /// Hooks exist only while the object is enabled, so hiding the popup through SetActive also
    /// stops its events.
    /// </summary>
    private void OnEnable()
    {
        AddListeners();
    }
    
    private void OnDisable()
    {
        RemoveListeners();
    }
    
    private void AddListeners()
    {
        _acceptButton.onClick.AddListener(OnAcceptButtonClicked);
        _bodyText.LinkClicked += OnBodyTextLinkClicked;
    }

    private void RemoveListeners()
    {
        // RemoveAllListeners clears every onClick listener on the button, not only the one added
        // in AddListeners.
        _acceptButton.onClick.RemoveAllListeners();
        _bodyText.LinkClicked -= OnBodyTextLinkClicked;
    }
    
    private void OnAcceptButtonClicked()
    {
        AcceptButtonClicked?.Invoke();
    }

    private void OnBodyTextLinkClicked(GdprLinkType linkType)
    {
        GdprLinkClicked?.Invoke(linkType);
    }
    
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
}
