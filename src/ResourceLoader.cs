/*
 * Loads assets from Resources by path. Prefabs are cloned with Instantiate, and a missing prefab
 * logs an error and returns null. A missing sprite returns null without a log.
 */
using UnityEngine;

public class ResourceLoader
{
    public static GameObject LoadPlayer()
    {
        return Load("Prefabs/Player/Player");
    }

    public static GameObject LoadCube(int big_stage, string name)
    {
        return Load("Prefabs/Cubes/Season" + big_stage + "/" + name);
    }

    public static Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite> (name);
    }

    private static GameObject Load(string name)
    {
        var original = Resources.Load(name);
        if (original == null)
        {
            GameLog.Error(name + ", 不存在。");
            return null;
        }
        return GameObject.Instantiate(original) as GameObject;
    }
}
