/*
 * Boss dialog popup configured with BossDialogParameters and a sprite; BossType lists idle and
 * defeated states.
 */
using System;
using UnityEngine;

namespace XPool.UI.Popups
{
    public enum BossType
    {
        Idle,
        Defeated
    }

    public interface IBossDialogPopup
    {
        event Action Close;
        void SetActive(bool value);
        void SetParameters(BossDialogParameters parameters, Sprite bossSprite);
    }
}
