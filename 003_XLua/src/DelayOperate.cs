/*
 * On each enable, every entry with a positive spawn delay and an object gets a new Delay component
 * on one shared host object, which receives both delays and is then started.
 */
using UnityEngine;
/// <summary>
/// 用于一些对象的延时处理，比如延时一段时间销毁等
/// </summary>
public class DelayOperate : MonoBehaviour
{
    [System.Serializable]
    public class Operate
    {
        [Header("延时销毁（大于0有效）")]
        public float recycleDelay = 0;
        [Header("延时出现（大于0有效）")]

        public float spawnDelay = 0;
        [Header("操作对象")]
        public GameObject obj;

    }

    [Header("子节点用这个")]
    public Operate[] OperateArr;

    /// <summary>
    /// Static, so all instances add their Delay components to the same object, created the first
    /// time it is null.
    /// </summary>
    static GameObject delayObj;

    void OnEnable()
    {
        if (OperateArr == null)
        {
            return;
        }
        if(delayObj == null)
        {
            delayObj = new GameObject("delay_effects");
        }
        foreach (var item in OperateArr)
        {
            // Entries with only a recycle delay are skipped.
            if (item.spawnDelay > 0 && item.obj != null)
            {
                
                var d = delayObj.AddComponent<Delay>();
                d.obj = item.obj;
                d.spawnDelay = item.spawnDelay;
                d.recycleDelay = item.recycleDelay;                
                d.StartOperate();
            }
        }
    }



    void Start()
    {

    }
}
