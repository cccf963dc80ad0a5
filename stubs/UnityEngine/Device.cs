// Stand-in for the Unity engine: the device — Input (finger, location, compass, gyro) whose values the host sets, Screen, Application, SystemInfo, Handheld and the Android bridge.
using System;
using System.Globalization;
using System.Net;

namespace UnityEngine
{
    public static class Input
    {
        private static bool held;
        private static int pressedInFrame = -1, releasedInFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        public static LocationService location { get; } = new LocationService();

        public static Compass compass { get; } = new Compass();

        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>
        /// Host side: the finger (mouse button 0) at that position, down or up; a press or release shows for one frame.
        /// </summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            var frame = EngineLoop.inFrame ? EngineLoop.frame : EngineLoop.frame + 1;
            if (down && !held)
                pressedInFrame = frame;
            if (!down && held)
                releasedInFrame = frame;
            held = down;
        }

        public static bool GetMouseButton(int button) => button == 0 && held;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressedInFrame == EngineLoop.frame;

        public static bool GetMouseButtonUp(int button) => button == 0 && releasedInFrame == EngineLoop.frame;
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public class LocationService
    {
        private bool hasData;

        public bool isEnabledByUser { get; set; } = true;

        public LocationServiceStatus status { get; private set; }

        public LocationInfo lastData { get; private set; }

        /// <summary>
        /// Running once the device has reported a position, initializing until then.
        /// </summary>
        public void Start(float desiredAccuracyInMeters = 10, float updateDistanceInMeters = 10) =>
            status = hasData ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;

        public void Stop() => status = LocationServiceStatus.Stopped;

        /// <summary>
        /// Host side: the position the device reports.
        /// </summary>
        public void SetLastData(double latitude, double longitude)
        {
            hasData = true;
            lastData = new LocationInfo { latitude = (float)latitude, longitude = (float)longitude };
            status = LocationServiceStatus.Running;
        }
    }

    public class Compass
    {
        public float trueHeading { get; private set; }

        /// <summary>
        /// Host side: the heading the device reports, in degrees.
        /// </summary>
        public void SetTrueHeading(float degrees) => trueHeading = (degrees % 360 + 360) % 360;
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        /// <summary>
        /// Settable by the host; the device held upright and still by default.
        /// </summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;

        public Vector3 gravity { get; set; } = new Vector3(0, -1, 0);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
            {
                "en" => SystemLanguage.English,
                "ru" => SystemLanguage.Russian,
                _ => SystemLanguage.Unknown
            };

        public static void OpenURL(string url) => Console.WriteLine("[device] open URL " + url);
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => true;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[device] vibrate");
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    /// <summary>
    /// The Android bridge: there is no Java side on this platform, so calls reach nothing.
    /// </summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
    }

    public static class WWW
    {
        /// <summary>
        /// Form escaping: a space becomes '+'.
        /// </summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
