/*
 * Serializable enum of nine controller indices: A1 to A5, M1 to M3 and MainMenu.
 */
using System;
[Serializable]
public enum AmbienceControllerIndex
{
    A1,
    A2,
    A3,
    A4,
    A5,
    M1,
    M2,
    M3,
    MainMenu,
}
