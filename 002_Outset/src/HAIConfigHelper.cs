using Outset;
using UnityEngine;

/// <summary>
/// Reads a bot's AI row for its decisions: a bot looks for a new attack position at most once
/// per fSeekAttackBunkerInterval seconds.
/// </summary>
public class HAIConfigHelper
{
    public BotAIConfig aiConfig;

    private float _lastSeekTime = -1000f;

    public bool CanSeekAttackBunker()
    {
        float interval = aiConfig != null ? aiConfig.fSeekAttackBunkerInterval : 0f;
        return Time.time - _lastSeekTime >= interval;
    }

    public void OnSeekAttackBunker()
    {
        _lastSeekTime = Time.time;
    }
}
