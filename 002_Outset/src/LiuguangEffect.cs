/*
 * Drives a light-sweep effect by moving the _fooset value of the Image's material from 3.2 down to
 * -3.2, then holding for time seconds before starting again. Update runs two alternating states,
 * sweeping and waiting, and writes the value each frame, but only while the material uses the
 * Artist/liuguang shader.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class LiuguangEffect : MonoBehaviour
{

    /// <summary>
    /// 流光的速度
    /// </summary>
    public float speed;

    /// <summary>
    /// 最大的闪光间隔
    /// </summary>
    public float time;

    /// <summary>
    /// 闪光计时器
    /// </summary>
    private float _timer;

    private Material LiuguangMat;

    private bool iscomplet;

    private float fooset = 3.2f;

    /// <summary>
    /// 切换状态
    /// </summary>
    private bool ischange = true;

    void Awake()
    {
        LiuguangMat = GetComponent<Image>().material;
    }

    // Update is called once per frame
    void Update()
    {
        if (ischange)
        {
            // Example: with speed 10 the value drops 1 per second, so one sweep from 3.2 to -3.2
            // takes 6.4 seconds.
            fooset -= Time.deltaTime*(speed/10);
        }

        if (iscomplet)
        {
            _timer = _timer + Time.deltaTime;
            if (_timer >= time)
            {
                // Resetting to 3.2 here also keeps the check below from sending the effect
                // straight back into waiting.
                fooset = 3.2f;
                _timer = 0;
                iscomplet = false;
                ischange = true;
            }
        }

        if (fooset <= -3.2)
        {
            ischange = false;
            iscomplet = true;
        }
        LiuguangSetfloat();
    }

    void LiuguangSetfloat()
    {
        if (null != LiuguangMat && LiuguangMat.shader.name == "Artist/liuguang")
        {
            LiuguangMat.SetFloat("_fooset", fooset);
        }
    }
}
