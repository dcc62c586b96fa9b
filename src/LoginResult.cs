/*
 * Outcomes a login attempt can report: success, or one of three error kinds.
 */
using UnityEngine;

public enum LoginResult 
{ SUCCESS, ERROR_SEARCH, ERROR_UNKNOWN, ERROR_NO_ACCESS };
