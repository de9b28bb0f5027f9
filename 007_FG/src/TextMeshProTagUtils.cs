/// <summary>
/// Wraps text in a TextMeshPro rich-text tag: AddSizeTag("Hi", 20) returns
/// "&lt;size=20&gt;Hi&lt;/size&gt;", with the size formatted by string interpolation under the
/// current culture.
/// </summary>
public static class TextMeshProTagUtils
{
    public static string AddSizeTag(string input, float size)
    {
        return AddTagGeneric(input, "size", size);
    }

    // <tagName=value>input</tagName>
    private static string AddTagGeneric(string input, string tagName, object value)
    {
        return $"<{tagName}={value}>{input}</{tagName}>";
    }

    // <tagName>input</tagName>
    private static string AddTagGeneric(string input, string tagName)
    {
        return "<" + tagName + ">" + input + "</" + tagName + ">";
    }
}
