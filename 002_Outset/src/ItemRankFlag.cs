/*
 * Sets the sprite of this object's Image from a rank and a shadow flag: rank 0 gives a star, any
 * other rank a moon, and beShadow picks the shadow variant.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRankFlag : MonoBehaviour
{
    public Sprite _star;
    public Sprite _starShadow;
    public Sprite _moon;
    public Sprite _moonShadow;

    private Image _image;

    void Awake()
    {
        _image = GetComponent<Image>();
    }

    /// <summary>
    /// Needs Awake to have run, since it writes to the Image cached there.
    /// </summary>
    public void Init(int rank, bool beShadow)
    {
        if (rank == 0)
        {
            if (beShadow)
            {
                _image.sprite = _starShadow;
            }
            else
            {
                _image.sprite = _star;
            }
        }
        else
        {
            if (beShadow)
            {
                _image.sprite = _moonShadow;
            }
            else
            {
                _image.sprite = _moon;
            }
        }
    }
}
