/*
 * Watches this card's s_CardParams and, checking at most every 0.1 seconds, destroys the object
 * once life_CUR is zero or below, after marking it isDead and clearing isPaling on the tower card
 * stored in Global._towers.
 */
using System ;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class s_AI_tower_Paling : MonoBehaviour
{
	private float deathCheckTime;
		
	public virtual void  Start ()
	{
		deathCheckTime = Time.time;
	}
	
	public virtual void  Update ()
	{
		if (((s_CardParams) gameObject.GetComponent(typeof(s_CardParams))).isDead) {return;}
		if (Time.time - deathCheckTime > 0.1f) {
			if (((s_CardParams) gameObject.GetComponent(typeof(s_CardParams))).life_CUR <= 0) {
				getToDeath ();
			}
			deathCheckTime = Time.time;
		}
	}
	
	void  getToDeath ()
	{
		((s_CardParams) gameObject.GetComponent(typeof(s_CardParams))).isDead = true;
		// The tower key is the row and cell joined by an underscore, so row 2, cell 3 looks up
		// "2_3".
		GameObject towerConfig = (Global._towers [((s_CardParams) gameObject.GetComponent(typeof(s_CardParams))).row + "_" + ((s_CardParams) gameObject.GetComponent(typeof(s_CardParams))).cell + ""] as Hashtable) ["go"] as GameObject;
		((s_CardParams) towerConfig.GetComponent(typeof(s_CardParams))).isPaling = false;
		Destroy (gameObject);
	}
	
	public virtual void  Main (){}
}
