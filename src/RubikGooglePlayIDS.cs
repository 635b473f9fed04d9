/// <summary>
/// Holds leaderboard and achievement identifiers as string constants: twelve leaderboard entries
/// and five achievement entries. The floppy slice and big slice leaderboards each have an old entry
/// and a current entry. Because the fields are const, each value is embedded in calling code at
/// compile time. A changed value therefore reaches another assembly only after that assembly is
/// rebuilt. The class has no state or behaviour beyond these names.
/// </summary>
public static class RubikGooglePlayIDS
{
    public const string leaderboard_mirror_cube = "LEADERBOARD_MIRROR_CUBE_ID";
    public const string achievement_amateur_3x3x3_solver = "ACHIEVEMENT_AMATEUR_3X3X3_SOLVER_ID";
    public const string leaderboard_big_slice = "LEADERBOARD_BIG_SLICE_ID";
    public const string leaderboard_4x4x4 = "LEADERBOARD_4X4X4_ID";
    public const string achievement_fast_3x3x3_solver = "ACHIEVEMENT_FAST_3X3X3_SOLVER_ID";
    public const string leaderboard_floppy_slice = "LEADERBOARD_FLOPPY_SLICE_ID";
    public const string leaderboard_2x2x2 = "LEADERBOARD_2X2X2_ID";
    public const string leaderboard_3x3x3 = "LEADERBOARD_3X3X3_ID";
    public const string achievement_intermediate_3x3x3 = "ACHIEVEMENT_INTERMEDIATE_3X3X3_ID";
    public const string leaderboard_5x5x5 = "LEADERBOARD_5X5X5_ID";
    public const string leaderboard_floppy_slice_old = "LEADERBOARD_FLOPPY_SLICE_OLD_ID";
    public const string leaderboard_holey_3d = "LEADERBOARD_HOLEY_3D_ID";
    public const string leaderboard_big_slice_old = "LEADERBOARD_BIG_SLICE_OLD_ID";
    public const string achievement_3x3x3_solver = "ACHIEVEMENT_3X3X3_SOLVER_ID";
    public const string leaderboard_pyraminx_3d = "LEADERBOARD_PYRAMINX_3D_ID";
    public const string achievement_3x3x3_speed_cuber = "ACHIEVEMENT_3X3X3_SPEED_CUBER_ID";
    public const string leaderboard_memory_cube = "LEADERBOARD_MEMORY_CUBE_ID";
}
