/// <summary>
/// The render data of a model that plays its animation through an Animator.
/// </summary>
public class RD_Visible_Animator : RD_VisibleBase
{
}
