/*
 * After DissolveDelay seconds, a coroutine lowers the renderer material's _DissolvePower every
 * frame until it falls below EndThreshold; destroying the object first stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using FGUnity;

public class DissolveEffect : MonoBehaviour
{
    public float DissolveDelay = 0;
    public float DissolveSpeed = 0.2f;
    public float EndThreshold = 0.2f;
    Coroutine mCoroutineID;
    float mSliceAmount;
    bool mDissolving;

    private void Start()
    {
        if (DissolveDelay > 0)
        {
            Invoke("onDissovlve", DissolveDelay);
        }
        else {
            onDissovlve();
        }

    }

    private void onDissovlve()
    {
        mDissolving = true;
        mCoroutineID = StartCoroutine(onCoroutine());
    }

    IEnumerator onCoroutine()
    {
        while (mDissolving)
        {
            mSliceAmount -= Time.deltaTime * DissolveSpeed;
            // mSliceAmount starts at 0 and only falls, so the value drops from 0.65 by
            // DissolveSpeed times sin(0.9), about 0.78, per second; with the defaults it passes
            // 0.2 after roughly 2.9 seconds.
            transform.GetComponent<Renderer>().material.SetFloat("_DissolvePower", 0.65f + Mathf.Sin(0.9f) * mSliceAmount);
            if (GetComponent<Renderer>().material.GetFloat("_DissolvePower") < EndThreshold)
            {
                mDissolving = false;
            }
            yield return null;
        }
    }


    void OnDestroy()
    {
        if (mCoroutineID != null)
            StopCoroutine(mCoroutineID);
    }
}
