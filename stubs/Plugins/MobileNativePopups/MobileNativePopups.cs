// Plain stand-in for the MobileNativePopups native alert dialog, written for this project from its callers.
// The dialog prints its text and buttons; the next `click <button title>` on standard input (or Answer) answers it.
using System;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        static string acceptTitle, cancelTitle;
        static Action acceptAction, cancelAction;
        static readonly Func<string, bool> interceptor = Answer;

        static MobileNativePopups() { UnityEngine.PlayerLoop.onReset += Close; }

        public static void OpenAlertDialog(string title, string message, string accept, string cancel, Action onAccept, Action onCancel)
        {
            Debug.Log("[dialog] " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message + " [" + accept + "] [" + cancel + "]");
            acceptTitle = accept; cancelTitle = cancel;
            acceptAction = onAccept; cancelAction = onCancel;
            if (!CommandReader.ClickInterceptors.Contains(interceptor)) CommandReader.ClickInterceptors.Add(interceptor);
        }

        // Answers the open dialog by the title of one of its buttons; false when no open dialog has that button.
        public static bool Answer(string buttonTitle)
        {
            if (acceptTitle == null && cancelTitle == null) return false;
            Action action;
            if (buttonTitle == acceptTitle) action = acceptAction;
            else if (buttonTitle == cancelTitle) action = cancelAction;
            else return false;
            Close();
            Debug.Log("[dialog] answered " + buttonTitle);
            action?.Invoke();
            return true;
        }

        static void Close()
        {
            CommandReader.ClickInterceptors.Remove(interceptor);
            acceptTitle = cancelTitle = null;
            acceptAction = cancelAction = null;
        }
    }
}
