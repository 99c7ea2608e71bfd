/*
 * Wraps Unity console logging: Log and Error print only in the Windows or macOS editor while
 * OpenLog is true, and Warning prints on every platform whatever the flag.
 */
using UnityEngine;

#region Define

public class GameLog
{
    public static bool OpenLog = true;

    public static void Log(string message)
    {
        if (ShowLog())
        {
            Debug.Log(message);
        }
    }

    public static void Error(string message)
    {
        if (ShowLog())
        {
            Debug.LogError(message);
        }
    }

    public static void Warning(string message)
    {
        Debug.LogWarning(message);
    }

    static bool ShowLog()
    {
        return OpenLog && (Application.platform == RuntimePlatform.WindowsEditor ||
                           Application.platform == RuntimePlatform.OSXEditor);
    }
}
#endregion
