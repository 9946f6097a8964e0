/*
 * Holds notification texts edited in the inspector. Each LocalNotificationSettings entry pairs a
 * notification type with its candidate title and message pairs, and the installer binds the whole
 * list into the Zenject container so consumers inject List<LocalNotificationSettings>.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace GameCode.Notification.Settings
{
    [CreateAssetMenu(fileName = "LocalNotificationSettingsInstaller", menuName = "Installers/LocalNotificationSettingsInstaller")]
    public class LocalNotificationSettingsInstaller : ScriptableObjectInstaller<LocalNotificationSettingsInstaller>
    {
        [SerializeField]
        private List<LocalNotificationSettings> _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings);
        }
    }

    /// <summary>
    /// Marked Serializable so Unity stores and edits these entries inside the installer asset.
    /// </summary>
    [Serializable]

    public class LocalNotificationSettings
    {
        public LocalNotificationType Type;
        public List<NotificationMessage> Messages;
    }

    [Serializable]
    public class NotificationMessage
    {
        public string Title;
        public string Message;
    }
}
