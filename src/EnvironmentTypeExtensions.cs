/*
 * Maps an environment to its lowercase name; any value outside the three listed falls back to
 * "forest".
 */
using UnityEngine;

public static class EnvironmentTypeExtensions {

    public static string environmentString(this Environment.Type self)
    {
        switch (self)
        {
            case Environment.Type.Forest:
                return "forest";
            case Environment.Type.Urban:
                return "urban";
            case Environment.Type.Desert:
                return "desert";
            default:
                return "forest";
        }
    }
}
