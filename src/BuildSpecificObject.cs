/*
 * Keeps or removes objects according to the current build configuration. At play time, Awake
 * destroys its object whenever either filter excludes the active content or hardware mode. In edit
 * mode, an object whose contentModeFilter is still zero has its old buildTypeFilter converted into
 * the content and hardware filters, and the change is logged.
 */
using System;
using System.Text;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class BuildSpecificObject : MonoBehaviour
{
	[SerializeField]
	private BuildMode buildTypeFilter = default(BuildMode);

	public ContentMode contentModeFilter = default(ContentMode);

	public HardwareMode hardwareModeFilter = default(HardwareMode);

	public BuildSpecificObject()
	{
	}

	/// <summary>
	/// Walks from c's own transform up to the root and stops at the first BuildSpecificObject whose
	/// terminal is true. Returns false if there is none.
	/// </summary>
	public static bool IsTerminalInHierarchy(Component c)
	{
		Transform currentTransform = c.transform;
		BuildSpecificObject buildSpecificObject = currentTransform.GetComponent<BuildSpecificObject>();
		bool isTerminal = buildSpecificObject && buildSpecificObject.terminal;
		while (!isTerminal && currentTransform.parent)
		{
			currentTransform = currentTransform.parent;
			buildSpecificObject = currentTransform.GetComponent<BuildSpecificObject>();
			isTerminal = buildSpecificObject && buildSpecificObject.terminal;
		}
		return isTerminal;
	}

	public bool terminal
	{
		get
		{
			// Terminal when either filter shares no bit with the current mode. For example, a
			// hardware filter of WiiU alone on a build whose hardwareMode lacks that bit is
			// terminal.
			return (contentModeFilter & BuildConfig.contentMode) == 0 || (hardwareModeFilter & BuildConfig.hardwareMode) == 0;
		}
	}

	public void Awake()
	{
		if (Application.isPlaying)
		{
			if (terminal)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (contentModeFilter == 0)
		{
			// A zero contentModeFilter marks an object not yet converted. Each old flag ORs in its
			// own content modes, so several flags combine.
			string contentModeNames = string.Empty;
			string hardwareModeName = string.Empty;
			if ((buildTypeFilter & BuildMode.Alpha) != 0)
			{
				contentModeFilter |= ContentMode.Alpha;
				contentModeNames = RuntimeServices.op_Addition(contentModeNames, "Alpha, ");
			}
			if ((buildTypeFilter & BuildMode.PC) != 0)
			{
				contentModeFilter |= ContentMode.FullVersion;
				contentModeNames = RuntimeServices.op_Addition(contentModeNames, "FullVersion, ");
			}
			if ((buildTypeFilter & BuildMode.PCDemo) != 0)
			{
				contentModeFilter |= ContentMode.DemoForHome | ContentMode.DemoForExpo;
				contentModeNames = RuntimeServices.op_Addition(contentModeNames, "DemoForHome, DemoForExpo, ");
			}
			if ((buildTypeFilter & BuildMode.PressBuild) != 0)
			{
				contentModeFilter |= ContentMode.PressBuild;
				contentModeNames = RuntimeServices.op_Addition(contentModeNames, "PressBuild");
			}
			// Hardware defaults to all modes. Only a filter exactly equal to WiiU narrows it, so
			// WiiU combined with other flags keeps all hardware.
			hardwareModeFilter = BuildConfig.allHardwareModes;
			hardwareModeName = "All Hardware";
			if (buildTypeFilter == BuildMode.WiiU)
			{
				hardwareModeFilter = HardwareMode.WiiU;
				hardwareModeName = "WiiU";
			}
			Debug.Log(new StringBuilder("Upgrading ").Append(base.gameObject.name).Append(" to (")
				.Append(contentModeNames)
				.Append(") (")
				.Append(hardwareModeName)
				.Append(")")
				.ToString(), this);
		}
	}
}
