/// <summary>
/// Enums and string constants shared across the game: character and turn sides, game events, sound
/// and reward settings, pooled object IDs and block types. The static classes keep fixed names in
/// one place so every user spells them the same way.
/// </summary>
public enum CharacterType
{
    eHero,
    eAI
}
public enum DirectionRotate
{
    Left,
    Right
}
/// <summary>
/// No member has an explicit value, so each one's number is its position; inserting a member shifts
/// the numbers of all later ones.
/// </summary>
public enum GameEvent
{
    eBeginTurn,
    ePlayTurn,
    eEndTurn,
    eChangeTurn,
    eEnterDungeon,
    eLeaveBattle,
    eBeginBattle,
    eEndBattle,
    eAttrack,
    eSelectDefenseCharacter,
    eMoveLeft,
    eMoveRight,
    eStopMove,
    RollingDice,
    FinishChooseSkill,
    FinishRollDice,
}
public enum ProcessbarState
{
    Increase,
    Decrease
}
public enum RewardAdsType
{
    x2Coin,
    gift
    
}
public enum SoundDuckingSetting
{
    DoNotDuck,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
}
public enum SoundPocketType
{
    Additive,
    Subtractive
}
public enum SpineBeginnerBodyState
{
    Idle,
    Running,
    Jumping
}
public enum StateName
{
    Walk,
    Idle,
    Attack,
    Defense
}
public enum Turn
{
    ePlayer,
    eAI
}
/// <summary>
/// Groups string constants used as names or keys; changing a value changes what any lookup by that
/// name finds.
/// </summary>
public static class StringName
{
    public const string AnimationO_Idle = "bubble-o idle";
    public const string AnimationX_Idle = "bubble-x idle";
    public const string AnimationX_Bust = "bubble-x bust";
    public const string AnimationO_Bust = "bubble-o bust";
    public const string AnimationX_Swap = "x-idle";
    public const string AnimationO_Swap = "o-ilde";
    public const string AnimationO_Swap_lose = "lose";
    public const string AnimationSpikeX = "bubble-x thorns";
    public const string AnimationSpikeO = "bubble-o thorns";
    public const string COIN = "CoinPref";
    public const string HighScore = "highScore";
    public const string OldHighScore = "oldhighScore";
    public const string SelectCharacter = "SelectChar";
    public const string BubbleBustSound = "BustBubble";
    public const string Sound = "Sound";
    public const string MileStone1 = "MileStone1";
    public const string MileStone2 = "MileStone2";
    public const string MileStone3 = "MileStone3";
}
/// <summary>
/// None is first, so it is the default value 0 that an unset PoolID holds.
/// </summary>
public enum PoolID
{
    None,
    BlockX,
    BlockO,
    BlockSpike,
    BlockSwap,
    Coin,
    BlockBoss,
    ChangeInput,
    Rotate2,
    Rotate3
}
public enum BlockType{
    Xtype,
    Otype
}
/// <summary>
/// Identifiers are compile-time constants, so their values are copied into calling code when it is
/// built.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_prince_ranking = "YOUR_LEADERBOARD_ID";
}
public static class LeaderboardManager
{
    public const string leaderboard_score = "YOUR_LEADERBOARD_SCORE_ID";
}
