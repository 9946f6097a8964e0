/*
 * Avatar picker raising next, previous and choose events, exposing a tutorial hand pivot and its
 * configuration.
 */
using System;
using UnityEngine;

namespace XPool.Lobby.UI
{
    public interface IChooseAvatarScreen
    {
        event Action NextButtonEvent;
        event Action PrevButtonEvent;
        event Action ChooseButtonEvent;
        Vector3 TutorialHandPivot { get; }
        ChooseAvatarViewConfiguration Configuration { get; }

        void SetAvatar(string avatarId);
        void SetActive(bool active);
    }
}
