/*
 * Lists the alliance a side can belong to, with None meaning no alliance.
 */
using UnityEngine;

public enum AllianceColor
{
    None,
    Red,
    Blue
}
