/*
 * Lists the kinds of value a parameter can hold, numbered 0 to 4.
 */
namespace EasyGM
{
    public enum GMParamType
    {
        Bool = 0,
        Int = 1,
        Float = 2,
        String = 3,
        Selection = 4,
    }
} // namespace EasyGM
