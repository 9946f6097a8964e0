/*
 * Win popup view that adds a total reward line, a title, a button caption and a container for
 * reward rows. It passes the level, the avatar and the button events through to the shared base
 * view.
 */
using System;
using Infra.Utils;
using TMPro;
using UnityEngine;

namespace XPool.UI.Popups
{
[RequireComponent(typeof(LevelCompleteBasePopupView))]
public class LevelWinPopupView : MonoBehaviour, ILevelWinPopupView
{
    [SerializeField] private LevelCompleteBasePopupView _baseView;
    [SerializeField] private RectTransform _itemsContainer;
    [SerializeField] private TMP_FormatedText _totalRewardsText;
    [SerializeField] private TMP_Text _title;
    [SerializeField] private TMP_Text _buttonText;
    
    private static readonly string[] RandomTitles = 
    {
        "NICE SKILLS!",
        "NOT BAD!",
        "GOT'EM RIGHT!",
        "BANG, BANG!",
    };

    public event Action AcceptButtonClicked
    {
        add => _baseView.AcceptButtonClicked += value;
        remove => _baseView.AcceptButtonClicked -= value;
    }
    
    public event Action CloseButtonClicked
    {
        add => _baseView.CloseButtonClicked += value;
        remove => _baseView.CloseButtonClicked -= value;
    }
    
    public int Level { set => _baseView.Level = value; }
    
    public string AvatarId { set => _baseView.AvatarId = value; }
    
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    
    public long TotalRewards
    {
        set => _totalRewardsText.SetFormatedText(value);
    }
    
    public bool IsRandomTitle
    {
        // Random.Range with int arguments excludes the upper bound, so the index stays within 0 to
        // Length - 1, here 0 to 3.
        set => _title.text = value
            ? RandomTitles[UnityEngine.Random.Range(0, RandomTitles.Length)] 
            : "YOU WON!";
    }

    public bool IsOwnDistrict
    {
        set => _buttonText.text = value 
            ? "OWN DISTRICT" 
            : "COLLECT";
    }

    public void AddRewards(params LevelRewardItemView[] itemViews)
    {
        foreach (var item in itemViews)
        {
            // Rows are moved under the container and their scale is reset to one, because
            // reparenting that keeps world position can leave a different local scale.
            item.transform.SetParent(_itemsContainer);
            item.transform.localScale = Vector3.one;
        }
    }

    private void Awake()
    {
        // Awake replaces the serialized _baseView with the LevelCompleteBasePopupView on this same
        // GameObject.
        _baseView = GetComponent<LevelCompleteBasePopupView>();
    }
}
}
