public static class Constants {
    // ApothecaryUpgradeScript sizes the same recipe arrays with 64.
    public const int MAX_RECIPES = 64;
}
