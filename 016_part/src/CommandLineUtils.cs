using System;

public static class CommandLineUtils
{
    // this returns the full list of command line arguments
    public static string[] GetCommandLineArgs()
    {
        // Element 0 is the program itself, so a key equal to the program name would return the
        // first real argument.
        return Environment.GetCommandLineArgs();
    }

    // checks if we have a specific arg on the command line
    public static bool HasCommandLineArg(string commandLineArg)
    {
        string[] args = GetCommandLineArgs();
        for (int i = 0; i < args.Length; ++i)
        {
            // Throws if commandLineArg is null.
            if (args[i].Equals(commandLineArg))
            {
                return true;
            }
        }
        return false;
    }

    // this function (case sensitive) returns the value of a command line based on the key
    // ie "app.exe" -foo 4
    // GetCommandLineValue("-foo") would give you "4".
    public static string GetCommandLineValue(string key)
    {
        // Callers can't tell a missing key from an empty value; TryGetCommandLineValue can.
        string ret = "";

        string[] commandLineArgs = GetCommandLineArgs();
        for (int i = 0; i < commandLineArgs.Length; ++i)
        {
            // A key that is the last argument has no value and is skipped; the search goes on, and
            // the first key with a value wins. Matching is ordinal and case sensitive.
            if (String.Equals(commandLineArgs[i], key) && ((i+1) < commandLineArgs.Length))
            {
                ret = commandLineArgs[i + 1];
                break;
            }
        }
            
        return ret;
    }

    // similar to GetCommandLineValue, but instead of returning the value it returns a boolean whether the key was found and an "out" param with the value if found
    public static bool TryGetCommandLineValue(string key, out string result)
    {
        result = "";
        string[] commandLineArgs = GetCommandLineArgs();
        for (int i = 0; i < commandLineArgs.Length; ++i)
        {
            if (String.Equals(commandLineArgs[i], key) && ((i + 1) < commandLineArgs.Length))
            {
                result = commandLineArgs[i + 1];
                return true;
            }
        }

        return false;
    }

    // Gets a command line param and tries to parse it to an int
    public static bool TryGetCommandLineValueInt(string key, out int result)
    {
        return TryGetCommandLineValueGeneric(key, int.TryParse, out result);
    }

    // gets a command line param and tries to parse it with tryParseFunc
    private static bool TryGetCommandLineValueGeneric<T>(string key, TryParseDelegate<T> tryParseFunc, out T result)
    {
        result = default(T);
        string stringValue;
        // The && short-circuits, so the parser runs only when the key was found with a following
        // value; on a parse failure result holds whatever int.TryParse wrote, which is 0.
        return TryGetCommandLineValue(key, out stringValue) && tryParseFunc(stringValue, out result);
    }

    // delegate which has the same signature as many Type.TryParse functions, so we can easily call Type.TryParse through TryGetCommandLineValueGeneric
    private delegate bool TryParseDelegate<T>(string input, out T value);

}
