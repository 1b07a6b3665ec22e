/*
 * Compile-time string constants for one leaderboard identifier and five achievement identifiers,
 * held in a static class so it is never instantiated.
 */
using UnityEngine;


public static class GPSIds
{
    public const string leaderboard_stickyballs_dx_leaderboard = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_test1 = "ACHIEVEMENT_TEST1_ID_PLACEHOLDER";
    public const string achievement_test2 = "ACHIEVEMENT_TEST2_ID_PLACEHOLDER";
    public const string achievement_test3 = "ACHIEVEMENT_TEST3_ID_PLACEHOLDER";
    public const string achievement_test4 = "ACHIEVEMENT_TEST4_ID_PLACEHOLDER";
    public const string achievement_test5 = "ACHIEVEMENT_TEST5_ID_PLACEHOLDER";
}
