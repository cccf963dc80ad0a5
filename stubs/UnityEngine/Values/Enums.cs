// Stand-in for the Unity engine: the plain enums the scripts compare against.
namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 43 }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
}
