/*
 * Keeps a running coin total that Collect adds to and Clear zeroes, writing it into coinNum each
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCollecter : MonoBehaviour
{

    public Text coinNum;
    private int collected;
    /// <summary>
    /// 清空收集数量
    /// </summary>
    public void Clear()
    {
        collected = 0;
        coinNum.text = string.Empty + collected;
    }
    public void Collect(int num)
    {
        collected += num;
        coinNum.text = string.Empty + collected;

    }
}
