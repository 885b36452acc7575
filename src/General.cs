using UnityEngine;

/// <summary>
/// Values kept between scenes. scroolPos (-1, 0) means no menu scroll is saved.
/// </summary>
public static class General
{
    public static string nextLvlName;
    public static int nextLvlNameBuildIndex;
    public static Vector2 scroolPos = new Vector2(-1, 0);
}
