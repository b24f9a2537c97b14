/*
 * Animates a LineRenderer laser beam. Each LateUpdate scrolls the main and _NoiseTex texture
 * offsets at aniDir times scrollSpeed and pulses the width up to maxWidth. Meanwhile a coroutine
 * started in Start keeps nudging aniDir and minWidth at random. Other code sets the beam's
 * endpoints and toggles it through the public wrappers, which do nothing until Start has found the
 * LineRenderer.
 */
using System.Collections;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public Transform _source;

    public float scrollSpeed = 0.5f;
    public float pulseSpeed = 1.5f;
    public int distance = 100;
    public float noiseSize = 1.0f;
    // 最大尺寸
    public float maxWidth = 0.5f;
    // 最小尺寸
    public float minWidth = 0.2f;
    LineRenderer lRenderer;

    Material _material;
    Renderer _render;
    float aniDir = 1;

    public void SetPosition(int pos, Vector3 point)
    {
        if (lRenderer)
        {
            lRenderer.SetPosition(pos, point);
        }
    }

    public bool IsLineRenderEnable()
    {
        if (lRenderer && lRenderer.enabled)
            return true;
        return false;
    }

    public void SetLineRenderEnable(bool isEnable)
    {
        if (lRenderer)
        {
            lRenderer.enabled = isEnable;
        }
    }

    // Use this for initialization
    void Start()
    {
        lRenderer = gameObject.GetComponent<LineRenderer>();
        lRenderer.useWorldSpace = true;
        StartCoroutine(ChoseNewAnimationTargetCoroutine());

        _render = GetComponent<Renderer>();
        _material = _render.material;
    }

    IEnumerator ChoseNewAnimationTargetCoroutine()
    {//随机反向
        // Keeps 90% of the old value and adds 10% of a random 0.5 to 1.5, so aniDir drifts slowly
        // and stays between 0.5 and 1.5 when it starts there.
        aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;
        yield return null;
        while (true)
        {//周期性控制目标尺寸
            minWidth = minWidth * 0.8f + Random.Range(0.1f, 1f) * 0.2f;
            // 1 + Random.value * 2 - 1 reduces to a wait of 0 to 2 seconds.
            yield return new WaitForSeconds(1 + Random.value * 2 - 1);

            {//随机反向
                aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;//+起过渡作用
                yield return null;
            }
        }
    }

    void LateUpdate()
    {//激光动画

        //目标uv偏移
        Vector2 _offset = _material.mainTextureOffset;
        _offset.x = _offset.x + Time.deltaTime * aniDir * scrollSpeed;
        _material.mainTextureOffset = _offset;

        _material.SetTextureOffset("_NoiseTex",
            new Vector2(-Time.time * aniDir * scrollSpeed, 0));//噪点uv偏移
        float width = Mathf.PingPong(Time.time * pulseSpeed, 1);//来回摆动的为数值
        // Example: a swing of 0.1 with minWidth 0.2 and maxWidth 0.5 gives 0.2 × 0.5 = 0.1.
        width = Mathf.Max(minWidth, width) * maxWidth;//根据摆动参数计算这一帧的宽度值，过渡与最大值范围
        lRenderer.SetWidth(width, width);//控制激光宽度
    }

}
