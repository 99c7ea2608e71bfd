/*
 * Destination tile; reaching it marks the path unit as a win.
 */
using UnityEngine;
using IcePuzzle;

public class DestCube : BaseCube
{
    public void Awake()
    {
        CubeId = CubeEnum.eDestCube;
        base.Awake();
    }
}
