/// <summary>
/// Plain (non-component) singleton of the HUD and map code: one instance per type, made at first
/// use of singleton; Init and Uninit are the hooks the HUD start calls, empty unless a type has work.
/// </summary>
public class MSingleton<T> where T : class, new()
{
    private static T s_kInstance;

    public static T singleton
    {
        get
        {
            if (s_kInstance == null)
                s_kInstance = new T();
            return s_kInstance;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Uninit()
    {
    }
}
