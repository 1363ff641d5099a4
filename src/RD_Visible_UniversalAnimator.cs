/// <summary>
/// The Animator render data of the universal animation system; it replaces an RD_Visible_Animator
/// on the same model.
/// </summary>
public class RD_Visible_UniversalAnimator : RD_Visible_Animator
{
}
