using UnityEngine;

/// <summary>
/// Logging through Unity's console with the context object's name in front of each message. The
/// context may be null.
/// </summary>
public static class LogE {

    /// Writes |message| followed by |args|, if any, separated by spaces.
    public static void Log (Object context, string message, params object[] args) {
        string text = message;
        if (args != null && args.Length > 0) {
            text += " " + string.Join(" ", args);
        }
        Debug.Log(WithContext(context, text));
    }

    public static void Warning (Object context, string message) {
        Debug.LogWarning(WithContext(context, message));
    }

    /// |message| may be any object, such as an error code; it is written with ToString.
    public static void Error (Object context, object message) {
        Debug.LogError(WithContext(context, message));
    }

    public static void MessageFormat (Object context, string format, params object[] args) {
        Debug.Log(WithContext(context, string.Format(format, args)));
    }

    public static void WarningFormat (Object context, string format, params object[] args) {
        Debug.LogWarning(WithContext(context, string.Format(format, args)));
    }

    public static void ErrorFormat (Object context, string format, params object[] args) {
        Debug.LogError(WithContext(context, string.Format(format, args)));
    }

    private static string WithContext (Object context, object message) {
        if (context == null) {
            return "" + message;
        }
        return "[" + context.name + "] " + message;
    }
}
