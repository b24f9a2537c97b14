/*
 * Highlights one weapon part at a time by animating its materials' emission color. InitPartGameObj
 * stores the five part objects. A Show call marks one part as selected, records its materials in
 * ShowMaterials and blackens the other four. HideAll blackens all five. Each frame, Update
 * computes a color pulsing between ShowColor and TopColor, and Showmat writes it into the recorded
 * materials on Weaponpartinfopage, or writes black elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeponPartSelect : MonoBehaviour
{
    wpPartShow wp;
    public GameObject Muzzle;   //第一个
    public GameObject Clip;     //第二
    public GameObject Scoper;   //第三
    public GameObject Stock;    //第四
    public GameObject Barrel;   //第五
    public Color ShowColor;
    /// <summary>
    /// Byte components are divided by 255 to give Unity's 0 to 1 color range, with alpha 1. This is
    /// the far end of the pulse from ShowColor.
    /// </summary>
    private Color TopColor = new Color(0x53 / 255f, 0x40 / 255f, 0x2 / 255f, 255f / 255f);

    /// <summary>
    /// Selection flags: each Show call sets exactly one of them to true, and HideOther uses them to
    /// skip the selected part.
    /// </summary>
    bool SMuzzle = false;
    bool SClip = false;
    bool SScoper = false;
    bool Sstock = false;
    bool Sbarrel = false;
    float Speed = 1.75f;
    float a = 0;
    bool Show = false;
    Color currentColor;
    //存储展示部件材质
    private Dictionary<int, Material> ShowMaterials = new Dictionary<int, Material>();



    /// <summary>
    /// A None or unmatched kind leaves every field unchanged. ShowPart dereferences its part, so
    /// HideAll and each Show call need all five fields set.
    /// </summary>
    public void InitPartGameObj(wpPartShow wpp, GameObject obj)
    {
        switch (wpp)
        {
            case wpPartShow.None:

                break;
            case wpPartShow.Scoper:
                Scoper = obj;
                break;
            case wpPartShow.Stock:
                Stock = obj;
                break;
            case wpPartShow.Clip:
                Clip = obj;
                break;
            case wpPartShow.Muzzle:
                Muzzle = obj;
                break;
            case wpPartShow.Barrel:
                Barrel = obj;
                break;
        }
    }

    /// <summary>
    /// 隐藏所有武器的部件
    /// </summary>
    public void HideAll()
    {
        // Hiding only blackens emission. ShowMaterials keeps its entries, so on the part info page
        // Update colors them again on the next frame.
        ShowPart(Muzzle, "muzzle", false);
        ShowPart(Clip, "clip", false);
        ShowPart(Scoper, "scoper", false);
        ShowPart(Stock, "stock", false);
        ShowPart(Barrel, "barrel", false);

    }



    /// <summary>
    /// Runs after the selected part's ShowPart. The selected part is skipped and the other four get
    /// black emission.
    /// </summary>
    void HideOther()
    {
        if (!SMuzzle)
        {
            ShowPart(Muzzle, "muzzle", false);
        }
        if (!SClip)
        {
            ShowPart(Clip, "clip", false);
        }

        if (!SScoper)
        {
            ShowPart(Scoper, "scoper", false);
        }
        if (!Sstock)
        {
            ShowPart(Stock, "stock", false);
        }
        if (!Sbarrel)
        {
            ShowPart(Barrel, "barrel", false);
        }
    }

    public void ShowMuzzle()
    {
        SMuzzle = true;
        SClip = false;
        SScoper = false;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Muzzle, "muzzle", true);
        HideOther();
    }

    public void ShowClip()
    {

        SMuzzle = false;
        SClip = true;
        SScoper = false;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Clip, "clip", true);
        HideOther();
    }



    public void ShowScoper()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = true;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Scoper, "scoper", true);
        HideOther();
    }

    public void ShowBarrel()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        Sstock = false;
        Sbarrel = true;
        ShowPart(Barrel, "barrel", true);
        HideOther();
    }

    public void ShowStock()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        Sstock = true;
        Sbarrel = false;
        ShowPart(Stock, "stock", true);
        HideOther();
    }


    /// <summary>
    /// Chooses the material source by the name string. Scoper uses child index 1 when the part has
    /// more than one child, and otherwise the part's own MeshRenderer. Stock uses all child
    /// MeshRenderers, falling back to SkinnedMeshRenderers when there are none. Any other name uses
    /// the part's single material. Every material gets _EMISSION enabled; showing records it, and
    /// hiding sets its emission to black.
    /// </summary>
    private void ShowPart(GameObject part, string name, bool isShow)
    {
        if (name == "scoper")   //瞄准镜
        {
            int length = 0;
            // For example, a scope object with two children is read from its second child's
            // renderer, not its first.
            if (part.transform.childCount > 1)      //SVD
            {
                length = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials.Length;
                for (int i = 0; i < length; i++)
                {
                    Material mat = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials[i];
                    mat.EnableKeyword("_EMISSION");
                    if (isShow)
                    {
                        Show = true;
                        // Clearing at index 0 drops the previous part's materials before this
                        // part's are added. If the renderer has no materials, nothing is cleared
                        // and the previous entries stay.
                        if (i == 0)
                        {
                            ShowMaterials.Clear();
                        }
                        ShowMaterials.Add(i, mat);
                    }
                    else
                    {
                        mat.SetColor("_EmissionColor", Color.black);
                    }

                }
            }
            else                        //和静态读取方式一样的
            {

                length = part.transform.GetComponent<MeshRenderer>().materials.Length;
                for (int i = 0; i < length; i++)
                {
                    Material mat = part.GetComponent<MeshRenderer>().materials[i];
                    mat.EnableKeyword("_EMISSION");
                    if (isShow)
                    {
                        Show = true;
                        if (i == 0)
                        {
                            ShowMaterials.Clear();
                        }
                        ShowMaterials.Add(i, mat);
                    }
                    else
                    {
                        mat.SetColor("_EmissionColor", Color.black);
                    }

                }
            }

        }
        else if (name == "stock")   //枪托
        {
            MeshRenderer[] mrs = part.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < mrs.Length; i++)
            {
                mrs[i].material.EnableKeyword("_EMISSION");
                if (isShow)
                {
                    Show = true;
                    if (i == 0)
                    {
                        ShowMaterials.Clear();
                    }
                    ShowMaterials.Add(i, mrs[i].material);

                }
                else
                {
                    mrs[i].material.SetColor("_EmissionColor", Color.black);
                }

            }
            // This branch runs only when no MeshRenderer was found under the part; the skinned
            // renderers then fill ShowMaterials from key 0.
            if (mrs == null || mrs.Length == 0)
            {
                SkinnedMeshRenderer[] smrs = part.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < smrs.Length; i++)
                {
                    smrs[i].material.EnableKeyword("_EMISSION");
                    if (isShow)
                    {
                        Show = true;
                        if (i == 0)
                        {
                            ShowMaterials.Clear();
                        }
                        ShowMaterials.Add(i, smrs[i].material);

                    }
                    else
                    {
                        smrs[i].material.SetColor("_EmissionColor", Color.black);
                    }

                }
            }

        }

        else
        {
            Material mat = part.GetComponent<MeshRenderer>().material;
            mat.EnableKeyword("_EMISSION");
            if (isShow)
            {
                Show = true;
                // A single-material part replaces the map with one entry at key 0.
                ShowMaterials.Clear();
                ShowMaterials.Add(0, mat);

            }
            else
            {
                mat.SetColor("_EmissionColor", Color.black);
            }

        }


    }
    void Showmat()
    {

        // Off the part info page, every recorded material is set to black each frame instead of
        // being pulsed. The page name must match exactly.
        if (FrameWork.Singleton<PageManager>.Instance.GetCurPageName() != "Weaponpartinfopage")
        {
            for (int i = 0; i < ShowMaterials.Count; i++)
            {
                if (ShowMaterials.ContainsKey(i))
                {
                    ShowMaterials[i].SetColor("_EmissionColor", Color.black);

                }
            }
            return;
        }

        for (int i = 0; i < ShowMaterials.Count; i++)
        {
            if (ShowMaterials.ContainsKey(i))
            {

                ShowMaterials[i].SetColor("_EmissionColor", currentColor);

            }
        }


    }

    private void Update()
    {
        // PingPong climbs from 0 to Speed and back, so t goes from 0 to 1 and back every 2 × 1.75
        // = 3.5 seconds. For example, at Time.time 0.875, t is 0.5 and the color is halfway
        // between ShowColor and TopColor; at 1.75 it is TopColor.
        float t = Mathf.PingPong(Time.time, Speed) / Speed;
        currentColor = Color.Lerp(ShowColor, TopColor, t);
        Showmat();

    }


}
