// Stand-in for Unity's device services: Screen (2340x1080 landscape, settable), Input (nothing pressed), SystemInfo, QualitySettings and Handheld (records the movies asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only; here any code may set them, and Camera's
        /// projection reads them.
        /// </summary>
        public static int width { get; set; } = 2340;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        U = 117,
        Home = 278,
        LeftShift = 304
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }

        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The same identifier on every run and machine, where Unity reads one from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "5f0c1b2a9d4e4f6a8b7c3d2e1f0a9b8c"; } }
        public static string deviceModel { get { return "Headless Linux"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1,
        ForceEnable = 2
    }

    public static class QualitySettings
    {
        public static int asyncUploadBufferSize { get; set; } = 4;
        public static int asyncUploadTimeSlice { get; set; } = 2;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public static class Handheld
    {
        // The paths of the movies the game asked to play, in order.
        public static readonly List<string> PlayedMovies = new List<string>();

        /// <summary>
        /// Returns true at once, while Unity pauses the player until the movie ends.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayedMovies.Add(path);
            return true;
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }
}
