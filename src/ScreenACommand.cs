/*
 * Commands naming which page of screen A to open.
 */
using UnityEngine;

public enum ScreenACommand{openPageA1, openPageA2_1, openPageA2_2, openPageA3}
