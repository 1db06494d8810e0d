/*
 * Defines the GEvent payloads passed through EventManager. Each carries only the fields its
 * listeners read, set in its constructor or, for the game-over events, assigned by whoever raises
 * them.
 */
using UnityEngine;

public class ClickButtonEvent : GEvent
{
    public BlockType _blockType;
    public ClickButtonEvent(BlockType type)
    {
        _blockType = type;
    }
}

public class GameOverEvent : GEvent
{
    public int _point;
    public int _gold;
}

public class BossFailEvent : GEvent
{
}

public class GameOverBossEvent: GEvent
{
    public int _point;
    public int _gold;
}

public class DisableInputEvent : GEvent
{
    /// <summary>
    /// False blocks input and true releases it, as queued by the camera effect.
    /// </summary>
    public bool _state;
    public DisableInputEvent(bool state)
    {
        _state = state;
    }
}

public class ReplayGameEvent : GEvent
{
    
}

public class CollectCoinEvent : GEvent
{

}

public class JumpInBlockEvent : GEvent
{
    public Block _block;
    public JumpInBlockEvent(Block _block)
    {
        this._block = _block;
    }
}

public class JoinBossBattle : GEvent
{
    /// <summary>
    /// Keeps the caller's list reference rather than a copy.
    /// </summary>
    public System.Collections.Generic.List<BlockType> _listType;
    public JoinBossBattle(System.Collections.Generic.List<BlockType> listType)
    {
        _listType = listType;
    }
}

public class BeginBossBattle : GEvent
{

}

public class OutBossBattle : GEvent
{

}

public class SwitchInputEvent : GEvent
{

}
