/// <summary>
/// The Fridrich method's cases, by level as RubikAlgoInfoPanelController tells them apart:
/// 0 F2L (text only), 1 OLL (yellow diagram), 2 2-look PLL (image from imageMapping),
/// 3 2-look OLL (yellow diagram), 4 PLL (the image is the tutorial's index in pllImages).
///
/// helpString is the algorithm in the notation RubikControllerBase.RotateForRubikNotation turns:
/// face letters with ' for the inverse, a double turn written twice ("R R", since a two-character
/// token is read as a prime), "R," for the two outer layers (r), M for the middle slice and X/Y/Z
/// for the whole cube.
///
/// diagramStatus is the 21-bit yellow mask of RubikAlgoDiagramController for the case the algorithm
/// solves (yellow up, front face towards the player): bits 0-8 the top face row by row from the
/// back row, left to right; bits 9-11 the back stickers of the top layer, left to right; 12-14 the
/// left stickers, back to front; 15-17 the right stickers, back to front; 18-20 the front stickers,
/// left to right.
///
/// imageMapping (2-look PLL) is the index of the same case in the PLL level, whose list order is
/// the order of pllImages.
/// </summary>
public class RubikCubeFridrichTutorial {

    private static RubikTutorialInfo[][] tutorials = new RubikTutorialInfo[][] {
        // 0: F2L, the white cross down, the pair going into the front right slot.
        new RubikTutorialInfo[] {
            // colorInfo: filled from the game's own cube (issue "Fridrich tutorials")
            new RubikTutorialInfo("U R U' R'", null, "F2L 1", -1, "Pair in the top layer, insert from the right"),
            new RubikTutorialInfo("U' F' U F", null, "F2L 2", -1, "Pair in the top layer, insert from the front"),
            new RubikTutorialInfo("R U R'", null, "F2L 3", -1, "Corner above its slot, edge at the back"),
            new RubikTutorialInfo("F' U' F", null, "F2L 4", -1, "Corner above its slot, edge on the left"),
            new RubikTutorialInfo("R U U R' U' R U R'", null, "F2L 5", -1, "White facing up, split pair"),
        },
        // 1: OLL
        new RubikTutorialInfo[] {
            // colorInfo: filled from the game's own cube (issue "Fridrich tutorials")
            new RubikTutorialInfo("R U R' U R U U R'", null, "OLL 27", 0x1082FA, "Sune"),
            new RubikTutorialInfo("R U U R' U' R U' R'", null, "OLL 26", 0x0610BE, "Antisune"),
            new RubikTutorialInfo("R U U R' U' R U R' U' R U' R'", null, "OLL 21", 0x140ABA, "H"),
            new RubikTutorialInfo("R U U R R U' R R U' R R U U R", null, "OLL 22", 0x1058BA, "Pi"),
            new RubikTutorialInfo("R R D R' U U R D' R' U U R'", null, "OLL 23", 0x1400BF, "Headlights"),
            new RubikTutorialInfo("R, U R' U' R', F R F'", null, "OLL 24", 0x0403BE, "T"),
            new RubikTutorialInfo("F' R, U R' U' R', F R", null, "OLL 25", 0x1010FE, "Bowtie"),
        },
        // 2: 2-look PLL, corners then edges.
        new RubikTutorialInfo[] {
            // colorInfo: filled from the game's own cube (issue "Fridrich tutorials")
            new RubikTutorialInfo("X R' U R' D D R U' R' D D R R X'", null, "Corners: headlights", 0x1FF, "Aa perm", 4),
            new RubikTutorialInfo("F R U' R' U' R U R' F' R U R' U' R' F R F'", null, "Corners: diagonal", 0x1FF, "Y perm", 6),
            new RubikTutorialInfo("R U' R U R U R U' R' U' R R", null, "Edges: Ua", 0x1FF, "Ua perm", 0),
            new RubikTutorialInfo("R R U R U R' U' R' U' R' U R'", null, "Edges: Ub", 0x1FF, "Ub perm", 1),
            new RubikTutorialInfo("M M U M M U U M M U M M", null, "Edges: H", 0x1FF, "H perm", 2),
            new RubikTutorialInfo("M' U M M U M M U M' U U M M U'", null, "Edges: Z", 0x1FF, "Z perm", 3),
        },
        // 3: 2-look OLL, edges (a yellow cross) then corners.
        new RubikTutorialInfo[] {
            // colorInfo: filled from the game's own cube (issue "Fridrich tutorials")
            new RubikTutorialInfo("F R U R' U' F'", null, "Edges: line", 0x08553C, "Line"),
            new RubikTutorialInfo("F U R U' R' F'", null, "Edges: L shape", 0x0B805B, "L shape"),
            new RubikTutorialInfo("F R U R' U' F' U U F U R U' R' F'", null, "Edges: dot", 0x197C10, "Dot"),
            new RubikTutorialInfo("R U R' U R U U R'", null, "Corners: Sune", 0x1082FA, "Sune"),
            new RubikTutorialInfo("R U U R' U' R U' R'", null, "Corners: Antisune", 0x0610BE, "Antisune"),
            new RubikTutorialInfo("R U U R' U' R U R' U' R U' R'", null, "Corners: H", 0x140ABA, "H"),
            new RubikTutorialInfo("R U U R R U' R R U' R R U U R", null, "Corners: Pi", 0x1058BA, "Pi"),
            new RubikTutorialInfo("R R D R' U U R D' R' U U R'", null, "Corners: headlights", 0x1400BF, "Headlights"),
            new RubikTutorialInfo("R, U R' U' R', F R F'", null, "Corners: T", 0x0403BE, "T"),
            new RubikTutorialInfo("F' R, U R' U' R', F R", null, "Corners: bowtie", 0x1010FE, "Bowtie"),
        },
        // 4: PLL; the index is the image in pllImages.
        new RubikTutorialInfo[] {
            // colorInfo: filled from the game's own cube (issue "Fridrich tutorials")
            new RubikTutorialInfo("R U' R U R U R U' R' U' R R", null, "Ua", 0x1FF, "Ua perm"),
            new RubikTutorialInfo("R R U R U R' U' R' U' R' U R'", null, "Ub", 0x1FF, "Ub perm"),
            new RubikTutorialInfo("M M U M M U U M M U M M", null, "H", 0x1FF, "H perm"),
            new RubikTutorialInfo("M' U M M U M M U M' U U M M U'", null, "Z", 0x1FF, "Z perm"),
            new RubikTutorialInfo("X R' U R' D D R U' R' D D R R X'", null, "Aa", 0x1FF, "Aa perm"),
            new RubikTutorialInfo("R U R' U' R' F R R U' R' U' R U R' F'", null, "T", 0x1FF, "T perm"),
            new RubikTutorialInfo("F R U' R' U' R U R' F' R U R' U' R' F R F'", null, "Y", 0x1FF, "Y perm"),
        },
    };

    public static int GetTotalTutorials(int level) {
        return tutorials[level].GetLength(0);
    }

    public static RubikTutorialInfo GetTutorial(int level, int index) {
        return tutorials[level][index];
    }
}
