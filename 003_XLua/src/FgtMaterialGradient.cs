/*
 * Each frame sets the renderer material's _TintColor to Gradient evaluated at elapsed seconds
 * times timeMultiplier; Start first sets transparent black, and reset, run from OnDestroy, returns
 * the time to zero.
 */
using UnityEngine;

/// <summary>
/// Function: 材质颜色渐变，控制手机上的震动特效
/// </summary>
public class FgtMaterialGradient : BaseRecycleAbleEffect
{

    public Gradient Gradient=null;
    private Color curColor;
    private float time = 0;

    /// <summary>
    /// 渐变时间倍率
    /// </summary>
    public float timeMultiplier = 1f;

    protected override void doEffect()
    {
        GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0,0,0,0) );
    }
 

    void Update()
    {
        time += Time.deltaTime * timeMultiplier;
        curColor = Gradient.Evaluate(time);
        GetComponent<Renderer>().material.SetColor("_TintColor",curColor);
    }

    public override void reset()
    {
        time = 0;
    }
}
