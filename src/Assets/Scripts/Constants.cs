/// <summary>
/// Values that several scripts must agree on.
/// </summary>
public static class Constants {
    // The size of the known-recipe arrays of both apothecaries.
    public const int MAX_RECIPES = 64;
}
