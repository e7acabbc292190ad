/*
 * Runs a subclass's doEffect once at Start and its reset when the object is destroyed.
 */
using UnityEngine;

public abstract class BaseRecycleAbleEffect : MonoBehaviour {

	protected virtual void doEffect()
    {
     
    } 

    void Start () {
        doEffect();
	}
    void OnDestroy()
    {
        reset();
    }

    public virtual void reset()
    {
      
    }
 
}
