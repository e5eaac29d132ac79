/*
 * Polled state machine that makes sure a storage device is chosen. When none is held it opens the
 * system device selector and collects the result on a later Update once the async call completes.
 * It starts over after a cancel or when the chosen device is disconnected, and nothing new starts
 * while the Guide is visible.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace VeldeTia
{
    static class MyStorageDevice
    {
        public static StorageDevice Device = null;
        private static bool StartRequestStorageDevice = false;
        private static bool NowRequestingStorageDevice = false;
        static IAsyncResult StorageDeviceSelectorResult;

        public static void Update()
        {
            if (Device == null)
            {
                StartRequestStorageDevice = true;
            }
            if (Device != null && !Device.IsConnected && !Guide.IsVisible)
            {
                Guide.BeginShowMessageBox(Texts.DeviceRemovedMessageBox_Title, Texts.DeviceRemovedMessageBox_Text, new string[1] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                Device = null;
                StartRequestStorageDevice = true;
            }
            if (StartRequestStorageDevice && !NowRequestingStorageDevice && !Guide.IsVisible)
            {
                NowRequestingStorageDevice = true;
                // Asks for a device with 204800 bytes free and one directory; the result is polled
                // in the next block rather than through a callback.
                StorageDeviceSelectorResult = Guide.BeginShowStorageDeviceSelector(204800, 1, null, null);
            }
            if (NowRequestingStorageDevice && StorageDeviceSelectorResult.IsCompleted)
            {
                Device = Guide.EndShowStorageDeviceSelector(StorageDeviceSelectorResult);
                NowRequestingStorageDevice = false;
                // A cancelled selection gives null, and StartRequestStorageDevice stays true, so
                // the selector opens again after the message box closes.
                if (Device == null)
                {
                    Guide.BeginShowMessageBox(Texts.DeviceMessageBox_Title, Texts.DeviceMessageBox_Text, new string[1] { Texts.OKMessageBox_Button}, 0, MessageBoxIcon.Error, null, null);
                }
                else
                {
                    StartRequestStorageDevice = false;
                }
            }
        }
    }
}
