/*
 * Level intro view that shows the level number, holds the objective items in a vertical layout and
 * raises accept and close clicks as events.
 */
using System;
using Infra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
public class LevelEnterPopupView : MonoBehaviour, ILevelEnterPopupView
{
    [SerializeField] private VerticalLayoutGroup _objectivesContainer;
    [SerializeField] private TMP_FormatedText _titleText;
    [SerializeField] private Button CloseButton;
    [SerializeField] private Button AcceptButton;
    private BaseObjectiveItem[] _objectives;

    public int Level {set => _titleText.SetFormatedText(value);}
    public event Action AcceptButtonClicked;
    public event Action CloseButtonClicked;

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void AddObjectives(params BaseObjectiveItem[] objectiveItems)
    {
        foreach (var item in objectiveItems)
        {
            // Passing false keeps each item's local position, rotation and scale, so the vertical
            // layout group can place it without world-space leftovers.
            item.transform.SetParent(_objectivesContainer.transform, false);
        }
    }

    private void Awake()
    {
        AcceptButton.onClick.AddListener(()=>AcceptButtonClicked?.Invoke());
        CloseButton.onClick.AddListener(()=>CloseButtonClicked?.Invoke());
    }
}
}
