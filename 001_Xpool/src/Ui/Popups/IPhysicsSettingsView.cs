/*
 * Physics settings popup contract: open, close and its close-button event.
 */
using System;

using UnityEngine;

using TMPro;


namespace XPool.UI.Popups
{
    public interface IPhysicsSettingsView
    {
        event Action CloseButtonClick;

        void Close();
        void Open();
    }
}
