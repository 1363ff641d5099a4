using HappyEngine.Base;

/// <summary>
/// Runs coroutines for classes that are not components.
/// </summary>
public class CoroutineManager : SingletonMonoBehaviour<CoroutineManager>
{
}
