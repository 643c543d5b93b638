/*
 * A screen handler contract with a single Open method.
 */
using UnityEngine;

interface ScreenHandlerInterface
{
	void Open();
}
