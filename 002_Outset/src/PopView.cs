using UnityEngine;
using System;
/// <summary>
/// 弹窗组合基类(导航对象 采用 “代理模式” 来实现其相关操作)
/// <para>导航对象类图：商品 或 "Action"
/// <para>导航对象类图：背包 或 "Bag"
/// </summary>
public class PopView
{
    /// <summary>
    /// 每个PopView对象的唯一id
    /// </summary>
    public string ID;
    /// <summary>
    /// 所属页面
    /// </summary>
    public string PageName;
    /// <summary>
    /// 根节点
    /// </summary>
    public GameObject Root;
    /// <summary>
    /// 窗口组件
    /// </summary>
    public IWindow[] Windows;
    public PopView()
    {
    }

    /// <summary>
    /// 释放弹窗视图
    /// </summary>
    public void Dispose()
    {
        // Windows may be null. Root is destroyed either way.
        if (Windows != null)
        {
            for (int i = 0; i < Windows.Length; i++)
            {
                Windows[i].Dispose();
            }
        }
        GameObject.Destroy(Root);
    }
}
