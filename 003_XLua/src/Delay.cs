/*
 * Shows obj after spawnDelay seconds and hides it recycleDelay seconds later, then removes this
 * component; nothing starts until StartOperate is called.
 */
using UnityEngine;
 

/// <summary>
/// 单主要负责特效的显隐
/// </summary>
public class Delay : MonoBehaviour {

	public GameObject obj;
	public float recycleDelay=0;
	public float spawnDelay=0;


	/// <summary>
	/// With both delays zero, obj is only shown and this component stays; otherwise a pending
	/// Invoke runs the rest, and OnDestroy cancels it.
	/// </summary>
	public void StartOperate(){
		obj.SetActive (true);
		if (spawnDelay > 0) {
			obj.SetActive (false);
			Invoke ("spawn", spawnDelay);
		} else {
			if (recycleDelay > 0) {
				Invoke ("recycle", recycleDelay);
			}

		}
 
	}
	void spawn(){
		if (obj == null) {
			Destroy (this);
			return;
		}
		obj.SetActive (true);
		if (recycleDelay > 0) {
			Invoke ("recycle", recycleDelay);
		} else {
			Destroy (this);

		}
	}
	void recycle(){
		if (obj == null) {
			Destroy (this);
			return;
		}
		obj.SetActive (false);
		Destroy (this);
	}
	void OnDestroy(){
		 
		CancelInvoke ();
	}
}
