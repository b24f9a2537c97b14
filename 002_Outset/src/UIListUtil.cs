/*
 * Lets callers fetch a Text label under this object by its GameObject name. Awake indexes the Text
 * components that GetComponentsInChildren returns (active ones only, by its default), and
 * GetObjWithString looks one up.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

// 查找ui注入对象
public class UIListUtil : MonoBehaviour
{
    public UIListType[] cacheNames;
    private Dictionary<string, object> _dict = new Dictionary<string, object>();
	
	void Awake()
	{
        Text[] grabS = this.gameObject.GetComponentsInChildren<Text>();
        for (int i=0; i<grabS.Length;i++)
        {
            // When names repeat, the first Text in search order keeps the key and later ones are
            // skipped.
            if(!_dict.ContainsKey(grabS[i].gameObject.name))
            {
                _dict.Add(grabS[i].gameObject.name, grabS[i] );
            }
        }
    }

    void OnDestroy()
    {
        _dict.Clear();
        _dict = null;
    }

    public object GetObjWithString(string key)
    {
        if(_dict.ContainsKey(key))
        {
            return _dict[key];
        }
        else
        {
            // A missing key logs and returns null, so callers must check before casting to Text.
            Debug.Log(string.Format("UIListUtil GetObj error key={0}", key));
        }
        return null;
    }
}
