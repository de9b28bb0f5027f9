/*
 * Normalises a code to fixed-size blocks. It strips every separator, inserts one after each full
 * block, and then cuts the string to blocks*chars + (blocks-1) characters, dropping extra
 * characters.
 */
using System;

public static class CodeUtils
{
    public static string SanitizeCode(string codeString, int blocksOfCode, int charactersPerBlock, char separatorCharacter)
    {
        codeString = codeString.Replace(separatorCharacter.ToString(), string.Empty);
        int length = codeString.Length;
        for (int i = 1; i <= blocksOfCode; i++)
        {
            int index = i - 1;
            // Example with 2 blocks of 4 and '-': "ABCDEFGH12" gets separators at 4 and 9, giving
            // "ABCD-EFGH-12", which is then cut to 9 characters: "ABCD-EFGH".
            int insertAt = index + (charactersPerBlock * i);
            if (length <= insertAt)
            {
                break;
            }

            if (codeString[insertAt] != separatorCharacter)
            {
                codeString = codeString.Insert(insertAt, separatorCharacter.ToString());
                length++;
            }
        }

        int removeStartingFrom = blocksOfCode - 1;
        int removeCount = (blocksOfCode * charactersPerBlock) + removeStartingFrom;
        length = codeString.Length;
        if (removeCount < length)
        {
            codeString = codeString.Remove(removeCount, length - removeCount);
        }

        return codeString;
    }
}
