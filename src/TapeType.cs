/*
 * Marks a tape as placed by the user or as a goal tape.
 */
using UnityEngine;

public enum TapeType
{
    USER,
    GOAL
}
