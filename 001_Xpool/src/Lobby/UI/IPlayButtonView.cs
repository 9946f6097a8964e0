/*
 * Play button with a click event, interactability and two fixed text states.
 */
using Boo.Lang;
using System;

namespace XPool.Lobby.UI
{
    public interface IPlayButtonView
    {
        event Action ClickAction;

        void SetInteractable(bool isActive);
        void SetPlayText();
        void SetComingSoonText();
    }
}
