/// <summary>
/// 按钮鼠标类型
/// </summary>
public enum PCMouseButton
{
    /// <summary>
    /// Left is 0 and Right is 1 by implicit order, so inserting a member above them would shift
    /// both values.
    /// </summary>
    Left,
    Right,
}
/// <summary>
/// 相机拖动方式
/// </summary>
public enum PCCameraDragMode
{
    RightDrag,
    LeftDrag,
    ShiftRightDrag,
    ShiftLeftDrag,
}

public enum InputConfigWay
{
    AutoBindClickEvent = 0,
    AutoBindButton = 1,
    Manual = 2,
}

public enum InputEventType
{
    /// <summary>
    /// The same three phases are numbered from 1 here but from 0 in RoInputActionEvent, so
    /// converting between them means subtracting 1. For example, Canceled 3 becomes canceled 2.
    /// </summary>
    Start = 1,
    Performed = 2,
    Canceled = 3,
}

public enum RoInputActionEvent
{
    start = 0,
    performed = 1,
    canceled = 2,
}

[UIAnimation.UIAnimationTriggerEnum("Item", 0)]
public enum ItemTriggerType
{
    /// <summary>
    /// Item n has the value 1000 + n, running from 1001 to 1020.
    /// </summary>
    Item1 = 1001,
    Item2 = 1002,
    Item3 = 1003,
    Item4 = 1004,
    Item5 = 1005,
    Item6 = 1006,
    Item7 = 1007,
    Item8 = 1008,
    Item9 = 1009,
    Item10 = 1010,
    Item11 = 1011,
    Item12 = 1012,
    Item13 = 1013,
    Item14 = 1014,
    Item15 = 1015,
    Item16 = 1016,
    Item17 = 1017,
    Item18 = 1018,
    Item19 = 1019,
    Item20 = 1020,
}

public enum MyTouchType
{
    None = 0,
    Enemy = 1,
    Friend = 2,
    ChatNPC = 3,
    TravelPoint = 4,
    WalkUnitArea = 5,
    /// <summary>
    /// The player's own character: world picking passes over it.
    /// </summary>
    MyOp = 6,
    /// <summary>
    /// Ground is 999, set well apart from the kinds 0 to 6 above it.
    /// </summary>
    Ground = 999,
}

public enum Ro3GameMode
{
    OldSchool = 1,
    Fashion = 2,
    Mobile = 3,
}

public enum Ro3PlayerMoveMode
{
    MMOLIKE = 1,
    MOBALIKE = 2,
}

public enum SkillState
{
    Regular = 0,
    ReleasingSkill = 1,
}

public enum enum_CursorType
{
    /// <summary>
    /// None is -999 and no member is 0, so a default 0 matches no cursor kind, not even None.
    /// </summary>
    None = -999,
    NormalAble = 1,
    Attack = 2,
    Chat = 3,
    Door = 4,
    Expand = 5,
    HandUp = 6,
    HandDown = 7,
    View = 8,
    Lock = 9,
    ChatFinal = 10,
    Expand_R = 11,
}
