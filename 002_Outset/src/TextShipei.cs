/*
 * In Awake, multiplies the height of the child Content grid's cells by 16:9 divided by the
 * screen's aspect ratio, and can also shift the grid's top padding.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextShipei : MonoBehaviour
{
    public bool IsNeedTopMove = false;
	void Awake ()
	{
        float tempwidth = Screen.width;
        float tempheight = Screen.height;
        float tempvalue = tempwidth / tempheight;
        float temp16_9 = 16 / 9f;
        GridLayoutGroup _grid = transform.Find("Content").GetComponent<GridLayoutGroup>();
        Rect _rect = GetComponent<RectTransform>().rect;
        _grid.cellSize = new Vector2(_grid.cellSize.x, _grid.cellSize.y * (temp16_9 / tempvalue));
        if (IsNeedTopMove)
        {
            // On a 2:1 screen the factor is about 0.889, so padding.top drops by 11.
            _grid.padding.top = _grid.padding.top - (int)((1 - temp16_9 / tempvalue) * 100);
        }
    }
    void Update () 
	{

	}
}
