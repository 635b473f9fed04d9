using UnityEngine;

#region Dynamic Info
public class RubikCubeDynamicInfo
{
    public Transform rubikTransform;
    public RubikCubeIdentifier rubikIdentifier;
}

#endregion
