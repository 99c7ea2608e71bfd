/*
 * Tile that sends the player to a partner portal; it sets only its type.
 */
using UnityEngine;
using IcePuzzle;

public class PortalCube : BaseCube
{

    public void Awake()
    {
        CubeId = CubeEnum.ePortalCube;
        base.Awake();
    }

}
