/// <summary>
/// PlayerPrefs key suffixes; the key is the model name followed by one of these.
/// </summary>
public static class CommonConstants
{
    // Fraction of the model's faces placed, 0 to 1.
    public const string Progress = "_Progress";

    // 1 once the model's template reward has been granted.
    public const string Template_Reward = "_Template_Reward";
}
