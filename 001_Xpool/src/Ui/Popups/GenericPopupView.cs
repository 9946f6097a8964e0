/*
 * Displays a generic popup's title and message, shows or hides the accept button, and forwards
 * close and accept clicks as events.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
public class GenericPopupView : MonoBehaviour, IGenericPopupView
{
    [SerializeField] private Button _closeButton;
    [SerializeField] private Button _acceptButton;
    [SerializeField] private TMP_Text _descriptionText;
    [SerializeField] private TMP_Text _titleText;
    
    public event Action CloseButtonClicked;
    public event Action AcceptButtonClicked;
    
    public bool IsAcceptable
    {
        // Hiding the accept button's GameObject leaves only the close button, which the controller
        // then treats as a true result.
        set => _acceptButton.gameObject.SetActive(value);
    }
    
    public string Description
    {
        set => _descriptionText.text = value;
    }
    
    public string Title
    {
        set => _titleText.text = value;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    private void Awake()
    {
        // Listeners are added once in Awake and stay for the object's whole life.
        _closeButton.onClick.AddListener(() => CloseButtonClicked?.Invoke());
        _acceptButton.onClick.AddListener(() => AcceptButtonClicked?.Invoke());
    }
}
}
