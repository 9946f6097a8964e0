/*
 * Wraps a Unity Button and re-raises its clicks as Clicked, carrying an Id set in the inspector so
 * controllers can tell views apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Xpool.Ui.Settings
{
    public class SettingButtonView : MonoBehaviour
    {
        [SerializeField]
        private Button _button;

        [SerializeField]
        private string _id;

        public string Id => _id;

        public event Action Clicked;

        private void Awake()
        {
            _button.onClick.AddListener(() => Clicked?.Invoke());
        }
    }
}
