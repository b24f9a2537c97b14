/*
 * Picks one child at random, in proportion to its weight, each time it starts; it runs that child
 * once and then finishes. Children beyond the weights array count as weight 1, and the total is
 * summed once in OnAwake.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

/// <summary> 
/// 根据权重随机运行一个子节点
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("根据权重随机运行一个子节点")]
public class RandomSingleSelector : Composite
{
    public int[] weights;
    int totalWeight;
    int childCount;
    /// <summary>
    /// If no child is picked, for example when every weight is zero, CanExecute is false and
    /// nothing runs.
    /// </summary>
    int curRunIndex = -1;
    public override void OnAwake()
    {
        childCount = children.Count;
        for (int i=0; i<childCount; i++)
        {
            if (i < weights.Length)
                totalWeight += weights[i];
            else
                totalWeight++;
        }
    }

    public override void OnStart()
    {
        // For example, weights {3,1} give a total of 4: a roll of 0 to 2 picks child 0, and a roll
        // of 3 picks child 1.
        int randIndex = Random.Range(0, totalWeight);
        int curWight = 0;
        for (int i = 0; i < childCount; i++)
        {
            curWight += i < weights.Length ? weights[i] : 1;
            if (curWight > randIndex)
            {
                curRunIndex = i;
                break;
            }
        }
    }

    public override int CurrentChildIndex()
    {
        return curRunIndex;
    }

    public override bool CanExecute()
    {
        return curRunIndex != -1;
    }

    public override void OnChildExecuted(TaskStatus childStatus)
    {
        curRunIndex = -1;
    }

    public override void OnEnd()
    {
        curRunIndex = -1;
    }

    public override void OnReset()
    {
        curRunIndex = -1;
    }
}
