using System.Text;

/// <summary>
/// Small number and text helpers shared by the game.
/// </summary>
public static class Helper
{
    /// <summary>
    /// percent of value in whole numbers, rounded down: 5 percent of 200 is 10.
    /// </summary>
    public static int Percent(this int value, int percent)
    {
        return value * percent / 100;
    }

    public static float Percent(this float value, float percent)
    {
        return value * percent / 100f;
    }

    /// <summary>
    /// Splits a joined name into words: "LeftShift" becomes "Left Shift".
    /// </summary>
    public static string AddSpaceAfterCapitalLetter(string text)
    {
        StringBuilder result = new StringBuilder(text.Length * 2);
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0 && char.IsUpper(text[i]) && text[i - 1] != ' ')
            {
                result.Append(' ');
            }
            result.Append(text[i]);
        }
        return result.ToString();
    }
}
