/*
 * Draws a pooled preview of a projectile's path: DrawLine spawns a line from the effect pool, Draw
 * samples the ballistic path into its LineRenderer, and Update despawns it once the flight time
 * has passed. The prefab needs a LineRenderer and a LineRenderUtil, which Awake fetches.
 */
using UnityEngine;

public class ParabolaDrawer : MonoBehaviour{

    private float drawTime = 0;
    private float drawDur = 0;

    private LineRenderer _lineRender;
    private LineRenderUtil _lineUtil;
    private Vector3 _start;
    private Vector3 _velocity;
    private Color _changeColor;

    void Awake()
    {
        _lineRender = GetComponent<LineRenderer>();
        _lineRender.useWorldSpace = true;
        _lineUtil = GetComponent<LineRenderUtil>();
        _lineUtil.enabled = false;
    }

    void Update()
    {
        // drawTime is zero until the first Draw, so a fresh instance stays idle.
        if (drawTime <= 0)
            return;

        if (Time.time > drawTime + drawDur)
        {
            Hide();
        }
        else if (!_lineUtil.enabled)
        {
            _lineUtil._changeDuration = 1;
            _lineUtil.enabled = true;
        }

    }

    public static void DrawLine(Vector3 start, Vector3 end, Vector3 velocity)
    {
        GameObject go = PoolUtils.Spawn("Prefabs/line", EPoolType.Effect);
        var line = go.GetComponent<ParabolaDrawer>();
        line.Draw(start, end, velocity);
    }

    public void Draw(Vector3 start, Vector3 end, Vector3 velocity)
    {
        _lineRender.enabled = true;
        drawTime = Time.time;
        _start = start;
        _velocity = velocity;

        start.y = 0;
        end.y = 0;
        velocity.y = 0;

        float speed = velocity.magnitude;

        if (speed > 0.01)
        {
            // Flight time is horizontal distance over horizontal speed plus one second, capped at
            // 5: distance 20 at speed 10 gives 3 s, or 60 points at 0.05 s steps. At speed 0.01 or
            // below, the previous duration is kept.
            drawDur = Vector3.Distance(start, end) / speed + 1;
            if (drawDur > 5)
                drawDur = 5;
        }

        int count = (int)(drawDur / 0.05f);
        _lineRender.SetVertexCount(count);

        _lineRender.SetColors(Color.white, Color.white);
        _changeColor = Color.white;
        for (int i=0; i<count; i++)
        {
            // Uses the saved start and the full velocity, including y, so each point is start +
            // v·t + ½·g·t² with t = i·0.05.
            _lineRender.SetPosition(i, _start + _velocity * i * 0.05f + 0.5f * Physics.gravity * i *0.05f *i*0.05f);
        }
    }

    public void Hide()
    {
        _lineRender.enabled = false;
        PoolUtils.Despawn(this.gameObject, EPoolType.Effect);
    }

}
