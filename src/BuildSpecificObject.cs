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
	/// Walks from c up to the root and returns true as soon as any transform on the way has a
	/// terminal BuildSpecificObject; false when none does.
	/// </summary>
	public static bool IsTerminalInHierarchy(Component c)
	{
		Transform transform = c.transform;
		BuildSpecificObject buildSpecificObject = transform.GetComponent<BuildSpecificObject>();
		bool isTerminal = buildSpecificObject && buildSpecificObject.terminal;
		while (!isTerminal && transform.parent)
		{
			transform = transform.parent;
			buildSpecificObject = transform.GetComponent<BuildSpecificObject>();
			isTerminal = buildSpecificObject && buildSpecificObject.terminal;
		}
		return isTerminal;
	}

	/// <summary>
	/// True when this build's content mode or hardware mode misses the filter, so the object must
	/// not exist in this build.
	/// </summary>
	public bool terminal
	{
		get
		{
			return (contentModeFilter & BuildConfig.contentMode) == 0 || (hardwareModeFilter & BuildConfig.hardwareMode) == 0;
		}
	}

	public void Awake()
	{
		// At play time a terminal object destroys itself; in the editor the legacy buildTypeFilter
		// is turned into content and hardware filters once.
		if (Application.isPlaying)
		{
			if (terminal)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (contentModeFilter == 0)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			if ((buildTypeFilter & BuildMode.Alpha) != 0)
			{
				contentModeFilter |= ContentMode.Alpha;
				text = RuntimeServices.op_Addition(text, "Alpha, ");
			}
			if ((buildTypeFilter & BuildMode.PC) != 0)
			{
				contentModeFilter |= ContentMode.FullVersion;
				text = RuntimeServices.op_Addition(text, "FullVersion, ");
			}
			if ((buildTypeFilter & BuildMode.PCDemo) != 0)
			{
				contentModeFilter |= ContentMode.DemoForHome | ContentMode.DemoForExpo;
				text = RuntimeServices.op_Addition(text, "DemoForHome, DemoForExpo, ");
			}
			if ((buildTypeFilter & BuildMode.PressBuild) != 0)
			{
				contentModeFilter |= ContentMode.PressBuild;
				text = RuntimeServices.op_Addition(text, "PressBuild");
			}
			hardwareModeFilter = BuildConfig.allHardwareModes;
			text2 = "All Hardware";
			// Uses equality, so WiiU narrows hardware only when it is the single flag set; any
			// other mix keeps all hardware modes.
			if (buildTypeFilter == BuildMode.WiiU)
			{
				hardwareModeFilter = HardwareMode.WiiU;
				text2 = "WiiU";
			}
			Debug.Log(new StringBuilder("Upgrading ").Append(base.gameObject.name).Append(" to (")
				.Append(text)
				.Append(") (")
				.Append(text2)
				.Append(")")
				.ToString(), this);
		}
	}
}
