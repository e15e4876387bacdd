/*
 * Holds GUI styles as public fields of a MonoBehaviour component; the class draws nothing, so
 * other code must read them.
 */
using System;

[Serializable]
public class c_GuiMessageStyleController : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Each style starts non-null as a default until serialized values replace it.
	/// </summary>
	public UnityEngine.GUIStyle emptystyle = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_readytostart = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_build = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_armyattack = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_finalwave = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle messages_msg_hugewave = new UnityEngine.GUIStyle();

	public virtual void Main() {
	}

}
