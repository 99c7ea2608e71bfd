/*
 * Start tile; FindStartCube locates the player's starting position by this type.
 */
using UnityEngine;
using IcePuzzle;

public class StartCube : BaseCube
{
    public void Awake()
    {
        CubeId = CubeEnum.eStartCube;
        
        base.Awake();
    }

}
