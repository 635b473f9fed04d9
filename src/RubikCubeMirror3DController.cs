using UnityEngine;

public class RubikCubeMirror3DController : RubikCube3DController {
}
