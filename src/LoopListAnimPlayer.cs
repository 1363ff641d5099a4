/*
 * Adapts the required LoopList to IUIAnimatorElement. Playing forwards triggerType to the list,
 * and finishing calls its FinishAnim with false. Reset and simulate do nothing, and AnimLength is
 * fixed at 1.
 */
using UIAnimation;
using UnityEngine;

[RequireComponent(typeof(LoopList))]
public class LoopListAnimPlayer : MonoBehaviour, IUIAnimatorElement
{
    public CommonTriggerType triggerType = CommonTriggerType.AllMoveHome;
    
    public LoopList loopList;
    
    public float AnimLength
    {
        get
        {
            return 1f;
        }
    }
    
    /// <summary>
    /// When the field is unassigned on first access, takes the sibling LoopList and keeps it in
    /// loopList.
    /// </summary>
    public LoopList Loop
    {
        get
        {
            if (loopList == null)
            {
                loopList = this.GetComponent<LoopList>();
            }

            return loopList;
        }
    }

    #region IUIAnimatorElement Interface

    /// <summary>
    /// 完成动画
    /// </summary>
    public void FinishAnim()
    {
        Loop.FinishAnim(false);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnim()
    {
        Loop.PlayAnim(triggerType);
    }

    /// <summary>
    /// 重置动画
    /// </summary>
    public void ResetAnim()
    {
        
    }

    /// <summary>
    /// 动画模拟
    /// </summary>
    /// <param name="fTime"></param>
    public void SimulateAnim(float fTime)
    {
        
    }

    #endregion
}
