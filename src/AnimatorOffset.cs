/*
 * On Start and on each OnEnable, restarts the current state of Animator layer 0 at a random point
 * between 0 and that state's length, so identical animators drift apart.
 */
using UnityEngine;

/// <summary>
/// 偏移Animator播放状态，避免同一界面大量Animator同时播放的一致性动效不自然。
/// 偏移后相邻两个物体动画播放是有一个随机的小时间差
/// </summary>
public class AnimatorOffset : MonoBehaviour
{
    public Animator Animator;

    void OnValidate()
    {
        if (this.Animator == null)
        {
            this.Animator = this.GetComponent<Animator>();
        }
    }
    
    void Start()
    {
        Offset();
    }

    /// <summary>
    /// On first activation this runs before Start, so the offset is applied twice.
    /// </summary>
    void OnEnable()
    {
        Offset();
    }

    void Offset()
    {
        if (this.Animator == null) return;

        var length = Random.Range(0, this.Animator.GetCurrentAnimatorStateInfo(0).length);
        this.Animator.Play(this.Animator.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, length);
    }
}
