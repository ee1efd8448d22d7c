using UnityEngine;

static class MatchScene
{
    public static void Build() { }
}

static class MenuScene
{
    public static void Build() { }
}
