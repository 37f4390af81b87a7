// this script doesn't do anything, it is here to display the settings of some prefab in the inspector

using UnityEngine;

/// <summary>
/// Stores only inspector text; nothing reads these fields at runtime.
/// </summary>
public class CFX_InspectorHelp : MonoBehaviour{
	public bool Locked;
	public string Title;
	public string HelpText;
	
	public int MsgType = 0;
	
	/// <summary>
	/// Locked is only cleared through the inspector context menu.
	/// </summary>
	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
