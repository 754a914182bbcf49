/*
 * Lists the three environment kinds and holds the currently selected environment and city.
 */
using UnityEngine;

public class Environment{

    public enum Type
    {
        Urban,
        Forest,
        Desert
    }

    public static Type currentEnvironment;
    public static int currentCity;
}
