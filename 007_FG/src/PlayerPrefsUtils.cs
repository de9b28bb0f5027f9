/// <summary>
/// Stores bools as ints 1 and 0 through PlayerPrefsWrapper; reading returns true only when the
/// stored int is exactly 1.
/// </summary>
public static class PlayerPrefsUtils
{
    public static void SetBool(string key, bool value) => PlayerPrefsWrapper.SetInt(key, value ? 1 : 0);
    public static bool GetBool(string key, bool defaultValue = false)
    {
        var intValue = PlayerPrefsWrapper.GetInt(key, defaultValue ? 1 : 0);
        return intValue == 1;
    }
}
