/// <summary>
/// A scene model that carries the id it registers under with SceneStaticModelManager.
/// </summary>
public interface IBindingUid
{
    int Uid { get; set; }
}
