/*
 * Stores a map's width, height and per-cell string and direction lists as a Unity asset that can
 * be created from the editor's asset menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


[CreateAssetMenu(fileName = "MapData", menuName = "ScriptableObjects/CreateMapData", order = 0)]
public class MapData : ScriptableObject
{
    /// <summary>
    /// Each FormerlySerializedAs attribute keeps values saved under the older field names when
    /// existing assets load.
    /// </summary>
    [FormerlySerializedAs("w")] public int mapWidth;
    [FormerlySerializedAs("h")] public int mapHeight;
    [FormerlySerializedAs("initGridTypeArr")] public List<string> mapGridArr;
    [FormerlySerializedAs("initGridDirectionArr")] public List<int> mapDirectionArr;
}
