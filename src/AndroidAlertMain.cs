/*
 * Wraps a native alert-dialog class for Android, reached through Unity's Java bridge. Each Show
 * method builds a fresh `AndroidJavaClass` for `PackageClassName` and calls its static method of
 * the same name, passing the strings in order and then the current Unity activity. The private
 * `On...Pressed` methods raise the matching public events, so subscribers must attach to the same
 * component that `Instance` returns.
 */
using System;
using UnityEngine;

public class AndroidAlertMain : MonoBehaviour
{
    /// <summary>
    /// Fully qualified Java class name; every Show method resolves its static calls against it.
    /// </summary>
    private const string PackageClassName = "com.imult.AlertManager";

    #region Instance

    public static AndroidAlertMain Instance
    {
        get
        {
            // Looks the object up by name on every access rather than caching it, so a scene
            // object named "AndroidAlert" is reused. If that object exists without this component,
            // `GetComponent` returns null.
            var androidAlert = GameObject.Find("AndroidAlert");
            if (androidAlert == null)
            {
                androidAlert = new GameObject("AndroidAlert");
                return androidAlert.AddComponent<AndroidAlertMain>();
            }

            return androidAlert.GetComponent<AndroidAlertMain>();
        }
    }

    #endregion

    #region Callbacks/Events

    public event Action OkButtonPressed;
    public event Action CancelButtonPressed;
    public event Action NeutralButtonPressed;
                                           
    #endregion
                                           
    #region Public Methods                 
                                           
    public void ShowAlertOk(string title, string message, string buttonText)
    {
        var alertManager = new AndroidJavaClass(PackageClassName);
        // The activity goes last, after the display strings.
        alertManager.CallStatic("ShowAlertOk", title, message, buttonText, GetActivity());
    }
                                           
    public void ShowAlertOkCancel(string title, string message, string okText, string cancelText)
    {
        var alertManager = new AndroidJavaClass(PackageClassName);
        alertManager.CallStatic("ShowAlertOkCancel", title, message, okText, cancelText, GetActivity());
    }

    public void ShowAlertOkCancelNeutral(string title, string message, string okText, string cancelText, string neutralText)
    {
        var alertManager = new AndroidJavaClass(PackageClassName);
        alertManager.CallStatic("ShowAlertOkCancelNeutral", title, message, okText, cancelText, neutralText, GetActivity());
    }

    #endregion
                                           
    #region Private Methods                
                                           
    private void OnOkButtonPressed()
    {
        // The null-conditional call makes a press with no subscribers a no-op.
        OkButtonPressed?.Invoke();
    }

    private void OnCancelButtonPressed()
    {
        CancelButtonPressed?.Invoke();
    }

    private void OnNeutralButtonPressed()
    {
        NeutralButtonPressed?.Invoke();
    }

    private static AndroidJavaObject GetActivity()
    {
        // `currentActivity` is a static field on Unity's player class, read fresh on each call.
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }
                                           
    #endregion
}
