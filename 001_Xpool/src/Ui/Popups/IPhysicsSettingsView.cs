using System;

using UnityEngine;

using TMPro;

using XPool.Extensions;
using XPool.GameData.StaticData.Physics;

namespace XPool.UI.Popups
{
    public interface IPhysicsSettingsView
    {
        event Action CloseButtonClick;

        void Close();
        void Open();
    }
}
