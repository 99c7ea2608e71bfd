/*
 * Tile that turns the incoming direction one enum step back; it sets only its type.
 */
using UnityEngine;
using IcePuzzle;

public class FourDirectCube : BaseCube
{

    public void Awake()
    {
        CubeId = CubeEnum.e4DirectCube;
        base.Awake();
    }

}
