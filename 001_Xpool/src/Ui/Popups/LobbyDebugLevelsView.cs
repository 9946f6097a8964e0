/*
 * Debug levels panel that shows the current and maximum level together, reads a typed level
 * number, and raises move, next, previous and reset clicks as events.
 */
using System;
using Infra.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace XPool.UI.Popups
{
public class LobbyDebugLevelsView : MonoBehaviour, ILobbyDebugLevelsView
{
    [SerializeField] private TMP_InputField _levelInput;
    [SerializeField] private TMP_FormatedText _levelsInfo;
    [SerializeField] private Button _moveButton;
    [SerializeField] private Button _nextButton;
    [SerializeField] private Button _prevButton;
    [SerializeField] private Button _resetButton;

    /// <summary>
    /// Both levels are cached so that either setter can redraw the shared text with the pair.
    /// Setting CurrentLevel first shows the old or zero maximum until MaxLevel arrives.
    /// </summary>
    private int _currentLevel;
    private int _maxLevel;

    public event Action<int> MoveButtonClicked;
    public event Action NextButtonClicked;
    public event Action PrevButtonClicked;
    public event Action ResetButtonClicked;

    public int CurrentLevel
    {
        set
        {
            _currentLevel = value;
            _levelsInfo.SetFormatedText(_currentLevel, _maxLevel);
        }
    }

    public int MaxLevel
    {
        set
        {
            _maxLevel = value;
            _levelsInfo.SetFormatedText(_currentLevel, _maxLevel);
        }
    }

    private void Awake()
    {
        _moveButton.onClick.AddListener(() => 
        {
            // Text that int.TryParse rejects, such as empty input, is sent as level 0.
            var wasParsed = int.TryParse(_levelInput.text, out var level);
            MoveButtonClicked?.Invoke(wasParsed ? level : 0);
        });
        
        _nextButton.onClick.AddListener(() => NextButtonClicked?.Invoke());
        _prevButton.onClick.AddListener(() => PrevButtonClicked?.Invoke());
        _resetButton.onClick.AddListener(() => ResetButtonClicked?.Invoke());
    }
}
}
