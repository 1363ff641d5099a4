using HappyEngine.Base;

/// <summary>
/// The game's clock, a component that the start puts on its own object.
/// </summary>
public class UT_TimeManager : SingletonMonoBehaviour<UT_TimeManager>
{
}
