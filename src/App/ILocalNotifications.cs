/*
 * Contract for device-local notifications: scheduling by type, id, text and time, cancelling one
 * by id or all of them, showing one at once, and checking or requesting permission.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    public interface ILocalNotifications
    {
        bool IsSupported { get; }
        void CancelPending(string id);
        void ShowNow(string id);
        void CancelAll();
        void Schedule(LocalNoticationTypeEnum localNoticationType, string id, string text, DateTime time);
        void RequestPermission();
        void CheckPermission();
        bool IsPermitted { get; }
        bool IsNotificationEnabled { get; }

        /// <summary>
        /// SyncSettings gets whether the device is already registered with the backend and a list
        /// of integer preferences, and hands the ResponseBase back through the callback rather than
        /// returning it.
        /// </summary>
        void SyncSettings(bool deviceAlreadyRegisteredWithBackend,
            List<int> preferences, ResultCallback<ResponseBase> callBack);

        void ResetNotifications();
        void Register();
    }
}
