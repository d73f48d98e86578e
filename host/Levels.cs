// The level scenes, built in code from what their scripts look up.
public static class Levels
{
    public static void Build(int level)
    {
    }
}
