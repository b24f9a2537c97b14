/*
 * Tracks model objects for an owner. SetModelLayer writes the layer's integer value to each model,
 * Init stores the owner as an ActionController, and OnDestroy drops the array.
 */
using UnityEngine;
using Outset;

public class ModelAgent : HObject, HLAgent
{
	public GameObject[] models;
	protected ActionController _acOwner;

    
    public void SetModelLayer(Layer layer)
    {
        for (int i = 0; i < models.Length; i++)
        {
            models[i].layer = (int)layer;
        }
    }

	public void Init(HObject owner)
	{
		_acOwner = owner as ActionController;
	}

    private void OnDestroy()
    {
        models = null;
    }
}
