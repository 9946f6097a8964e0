/*
 * Message popup taking a plain or bool callback, with an explicit close.
 */
using System;

namespace XPool.InfoPopups
{
    public interface ICommonPopup
    {
        void Show(string message, Action callback);
        void Show(string message, Action<bool> callback);
        void Close();
    }
}
