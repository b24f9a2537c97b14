/*
 * A full-screen image effect that also runs in edit mode. OnRenderImage draws each rendered frame
 * through graphicmat. Start first sets the material's _CuOff to -1 and its _Sentive to
 * _SentiveValue.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CamerGosiBlur : MonoBehaviour {
    public Color _setColor;
    public Shader myShader;
    public Material graphicmat;
    public float _CuOffValue=0.5f;
    public float _SentiveValue=0.005f;
 
	// Use this for initialization
	void Start () {
       graphicmat.SetFloat("_CuOff",-1);
       graphicmat.SetFloat("_Sentive",_SentiveValue);
	}
	
	// Update is called once per frame
	void Update () {
       
	}

    void OnRenderImage(RenderTexture sourceTexture,RenderTexture desTexture)
    {
        Graphics.Blit(sourceTexture, desTexture, graphicmat);
    }
}
