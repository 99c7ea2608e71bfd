/*
 * Trap tile; reaching it marks the path unit as a loss.
 */
using UnityEngine;
using IcePuzzle;

public class TrapCube : BaseCube
{
    
    public void Awake()
    {
        CubeId = CubeEnum.eTrapCube;
        
        base.Awake();
    }

}
