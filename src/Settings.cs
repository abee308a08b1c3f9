using UnityEngine;

/// <summary>
/// The build's and the device's settings.
/// </summary>
public static class Settings
{
    // Graphics quality from 0 to 5. Below 3 the lens flare is hidden.
    public static int Quality = 3;

    // Appended to every Resources path, for the art of other screen sizes.
    public static string Suffix = "";

    // This is the free build.
    public static readonly bool IsPro = false;

    public static string DeviceID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static float DPI
    {
        get { return Screen.dpi; }
    }

    // The layout is made for 480 x 320.
    public static float Scale
    {
        get { return Screen.width / 480f; }
    }
}
