// Stand-ins for Unity enums: RuntimePlatform, LogType, NetworkReachability, SystemLanguage, TouchScreenKeyboardType (Unity's numeric values).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    /// <summary>
    /// Unity's LogType also has Assert = 1; this stub lacks it.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34 }

    public enum TouchScreenKeyboardType { NumberPad = 4 }
}
