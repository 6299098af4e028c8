/*
 * Two-way choice of showing the loading screen or not.
 */
using System;

[Serializable]
public enum LoadingScreenMode
{
	UseLoadingScreen,
	DontUseLoadingScreen
}
