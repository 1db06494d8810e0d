/// <summary>
/// Animation names as shared string constants, so every caller looks clips up by one fixed
/// spelling.
/// </summary>
public static class AnimationName
{
    public const string AnimationAttack = "attack";
    public const string AnimationWalk = "walk" ;
    public const string AnimationIdle = "normal";
    public const string AnimationIdleBattle = "normal-battle";
    public const string AnimationDefense = "defense";
}
