/*
 * Void delegate types that take zero to three generic arguments.
 */
using UnityEngine;

public delegate void OVRCallback();

public delegate void OVRCallback<T>(T arg1);

public delegate void OVRCallback<T, U>(T arg1, U arg2);

public delegate void OVRCallback<T, U, V>(T arg1, U arg2, V arg3);
