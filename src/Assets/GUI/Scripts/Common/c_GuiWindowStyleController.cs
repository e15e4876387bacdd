/*
 * Holds twelve GUI styles as public fields of a MonoBehaviour that draws nothing itself.
 */
using System;

[Serializable]
public class c_GuiWindowStyleController : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Unity serializes public fields, so styles set in the Inspector replace these defaults on
	/// load.
	/// </summary>
	public UnityEngine.GUIStyle emptystyle = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_btn_buy = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_btn_close = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_btn_page_left = new UnityEngine.GUIStyle();
	/// <summary>
	/// Enabled and disabled variants are separate styles; nothing here chooses between them, so the
	/// caller must.
	/// </summary>
	public UnityEngine.GUIStyle shop_btn_page_left_disabled = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_btn_page_right = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_btn_page_right_disabled = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_tab_active = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_tab_inactive = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_cardbought_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle shop_element = new UnityEngine.GUIStyle();

	public virtual void Main() {
	}

}
