/// <summary>
/// Holds one integer build number constant each for Android, iOS and Windows.
/// </summary>
public static class BuildNumbers
{
    public const int ANDROID_BUILD_NUMBER = 1;
    public const int IOS_BUILD_NUMBER = 1;
    public const int WIN_BUILD_NUMBER = 1;
}
