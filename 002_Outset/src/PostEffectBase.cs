/*
 * Camera component base that builds a Material from its shader on first access and then reuses it.
 * GenerateMaterial returns null for a missing or unsupported shader, so the getter tries again on
 * each later access.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour {
    public Shader shader;
    private Material _material;
	public Material _Material
    {
        get
        {
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }
        Material material = new Material(shader);
        material.hideFlags = HideFlags.DontSave;
        if (material)
        {
            return material;
        }
        return null;
    }
}
