using UnityEngine;

/// <summary>
/// Build-wide settings. VERSION_NUMBER is a const, so callers compile its value in.
/// </summary>
public class AMMSettings {
	/* USER Settings */
	public const string VERSION_NUMBER					= "1.5";											// User Version Number(increase version when project update before testflight)
}
