using UnityEngine;
using FrameWork;

/// <summary>
/// Owns the 3D preview rig "Player3D" (camera, WeaponModel/RotateRoot/Weaponparent for weapons,
/// PropModel for items) that the weapon and item pages show through Player3DShow. It is made
/// once at start and kept across scenes.
/// </summary>
public class Player3DManager : Singleton<Player3DManager>
{
    public GameObject Player3Dobj;

    public void Init()
    {
        if (Player3Dobj == null)
        {
            Player3Dobj = (GameObject)Object.Instantiate(ResManager.GetInstance().Load<GameObject>(Const.ABPath + "Prefabs/UI/Player3D"));
            Player3Dobj.name = "Player3D";
            Object.DontDestroyOnLoad(Player3Dobj);
        }
    }
}
