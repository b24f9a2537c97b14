/*
 * Moves an agent's transform along an arc. Jump records start, end and duration, and each Update
 * lerps between them while adding height times a sine that is zero at both ends and peaks
 * mid-jump.
 */
using UnityEngine;
using Outset;

public class JumpController : MonoBehaviour
{
    AIAgent agent;
    Vector3 start;
    Vector3 end;
    public float height;
    float duration;
    float elapse = 0f;
    bool isJumping;
    
    void Update()
    {
        if(isJumping == false)
        {
            return;
        }

        Locomotion_Jump();
    }

    public void Jump(AIBehaviorAgent _agent, GameObject target, float _duration)
    {
        agent = _agent;
        start = agent.cachedTr.position;
        end = target.transform.position;
        duration = _duration;
        elapse = 0f;
        isJumping = true;
    }

    void Locomotion_Jump()
    {
        if(elapse < duration)
        {
            elapse += Time.deltaTime;
            Vector3 pos = Vector3.Lerp(start, end, elapse / duration);
            // With height 2 and duration 1, at elapse 0.5 the point is the midpoint raised by 2. A
            // zero duration ends the jump on the first Update without moving.
            pos.y += height * Mathf.Sin(3.14159f * elapse / duration);
            agent.cachedTr.position = pos;
        }
        else
        {
            isJumping = false;
        }
    }
}
