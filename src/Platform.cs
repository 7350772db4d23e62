/// <summary>
/// DestroyOnPlatform removes its object when set to the zero-valued member.
/// </summary>
public enum Platform
{
    Android = 0,
    IOS = 1
}
