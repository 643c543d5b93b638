/*
 * Delegate types: a parameterless callback, and one taking its item by ref so the handler can
 * change it.
 */
using UnityEngine;

//GameHandler
public delegate void OnEndCallback();

public delegate void ActionRef<T>(ref T item);
