/*
 * Single-member enum whose Main leaderboard value is set explicitly to 0.
 */
using UnityEngine;

public enum AndroidLeaderboards
{
    Main = 0
}
