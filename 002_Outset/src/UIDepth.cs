/*
 * Applies a sorting order once, in Start: UI objects get an overriding Canvas, added if missing,
 * and other objects set the order on every renderer beneath them. Later changes to order are
 * ignored.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour{

    public int order;
    public bool isUI = true;
    void Start()
    {
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                c = gameObject.AddComponent<Canvas>();
            }
            c.overrideSorting = true;
            c.sortingOrder = order;
        }
        else
        {
            Renderer[] allRenderer = GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in allRenderer)
            {
                renderer.sortingOrder = order;
            }
        }
    }

    void Update()
    {
    }
}
