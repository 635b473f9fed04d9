/*
 * Pairs a cubie's transform with its RubikCubeIdentifier, holding two plain references.
 */
using UnityEngine;

public class RubikCubeDynamicInfo
{
    public Transform rubikTransform;
    public RubikCubeIdentifier rubikIdentifier;
}
