/*
 * Loops a DOTween animation from the moment the object is enabled. When IsMove is false, the Image
 * alpha pulses between 1 and 0.3. Otherwise MoveType chooses a back-and-forth shift by value, a
 * slide that snaps back, or a spin of each _rotate transform in turn. Each tween's completion
 * calls Move or StartRotate again, so the loop lasts until OnDisable kills the tweens and restores
 * the position recorded on enable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IconMove : MonoBehaviour {
    public bool IsMove;
    private Vector3 pos = new Vector3();
    public float time=0.5f;
    public float value=10;
    private float angles = 720;
    private float WaiteTime = 1;
    public Transform[] _rotate;
    private int a=0;

    public enum type
    {
        left,right,top,down,rotate,move
    }
    public type MoveType;
	// Use this for initialization
	void OnEnable () {
        // Recorded before any tween starts so that OnDisable can put the object back.
        pos = this.transform.localPosition;
        Move();
	}
    void OnDisable()
    {
        this.transform.DOKill();
        Image img = GetComponent<Image>();
        if (img != null) img.DOKill();
        // The rotation tweens use SetTarget(this) rather than the transform, so this call is what
        // stops them.
        DOTween.Kill(this);
        this.transform.localPosition = pos;
    }
	// Update is called once per frame
	void Update () {
	
	}
    public void Move()
    {
        if (!IsMove)
        {
            // The pulse mode needs an Image component on this object.
            Color a = GetComponent<Image>().color;
            a.a = 1;
            GetComponent<Image>().color = a;            
            a.a =0.3f;
            this.transform.GetComponent<Image>().DOColor(a,time).OnComplete(()=> {
                a.a = 1;
                this.transform.GetComponent<Image>().DOColor(a, time).OnComplete(()=> {
                    Move();
                });
            });           
        }
        else {
            switch (MoveType) {
                case type.left:
                    // The return tween reads localPosition when the first one completes, so with
                    // value 10 the x goes 0 → 10 → 0 and then repeats.
                    this.transform.DOLocalMoveX(this.transform.localPosition.x + value, time, false).OnComplete(() => {
                        this.transform.DOLocalMoveX(this.transform.localPosition.x - value, time, false).OnComplete(() => {
                            Move();
                        });
                    });
                    break;
                case type.right:
                    this.transform.DOLocalMoveX(this.transform.localPosition.x - value, time, false).OnComplete(()=> {
                        this.transform.DOLocalMoveX(this.transform.localPosition.x + value, time, false).OnComplete(()=> {
                            Move(); 
                        });
                    });
                    break;
                case type.top:
                    this.transform.DOLocalMoveY(this.transform.localPosition.y + value, time, false).OnComplete(()=> {
                        this.transform.DOLocalMoveY(this.transform.localPosition.y - value, time, false).OnComplete(() => {
                            Move();
                        });
                    });
                    break;
                case type.down:
                    this.transform.DOLocalMoveY(this.transform.localPosition.y - value, time, false).OnComplete(()=> {
                        this.transform.DOLocalMoveY(this.transform.localPosition.y + value, time, false).OnComplete(() => {
                            Move();
                        });
                    });
                    break;
                case type.rotate:
                    StartRotate();
                    break;
                case type.move:
                    // This local hides the field, and each cycle slides +value over time and then
                    // jumps back to where it started.
                    Vector3 pos = this.transform.localPosition;
                    this.transform.DOLocalMoveX(this.transform.localPosition.x + value, time, false).OnComplete(() => {
                        this.transform.localPosition = pos;
                        Move();
                    });
                    break;
            }

        }

    }
    public void StartRotate()
    {
        // Spins _rotate[a] to 720° on Y over time, resets it to zero, then waits WaiteTime with a
        // zero-to-zero tween. It then moves to the next index and wraps to 0, so with three
        // transforms the order is 0, 1, 2, 0. _rotate must not be empty.
        DOTween.To(()=>_rotate[a].eulerAngles,temp=>_rotate[a].eulerAngles=temp,new Vector3(0, angles, 0), time).SetTarget(this).OnComplete(()=> {
            _rotate[a].eulerAngles = new Vector3(0, 0, 0);
            DOTween.To(()=>_rotate[a].eulerAngles, temp=>_rotate[a].eulerAngles=temp, new Vector3(0, 0, 0), WaiteTime).SetTarget(this).OnComplete(()=> {
                a++;
                if (a == _rotate.Length)
                {
                    a = 0;
                }
                StartRotate();
            }); 
        });
    }
}
