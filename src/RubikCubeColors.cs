using UnityEngine;

public enum RubikColorItCubeSide {
    RubikColorItCubeFront,
    RubikColorItCubeBack,
    RubikColorItCubeLeft,
    RubikColorItCubeRight,
    RubikColorItCubeTop,
    RubikColorItCubeBottom
}

public enum RubikCubeColors {
    RubikGreen,
    RubikRed,
    RubikYellow,
    RubikOrange,
    RubikBlue,
    RubikWhite,
    /// <summary>
    /// RubikInvalid sits before RubikPurple, so inserting members above it shifts RubikPurple's
    /// number.
    /// </summary>
    RubikInvalid,
    /// <summary>The colour of a face nobody has coloured: RubikInvalid's value, so RubikPurple keeps its number.</summary>
    RubikCubeDefault = RubikInvalid,
    RubikPurple
}

public enum RubikCubeOrientations {
    RubikTop,
    RubikBottom,
    RubikLeft,
    RubikRight,
    RubikFront,
    RubikBack
}
