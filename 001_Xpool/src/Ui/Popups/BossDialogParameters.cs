/*
 * Serializable description of a boss dialog: the district whose atlas holds the sprite, the dialog
 * type, the boss pose, an optional title and the message text.
 */
using System;
using XPool.UI.Popups.Settings;

namespace XPool.UI.Popups
{
    [Serializable]
    public class BossDialogParameters
    {
        public int DistrictId;
        public BossDialogType PopupType;
        public BossType BossType;
        public bool HasTitle;
        public string TitleText;
        public string MessageText;
    }
}
