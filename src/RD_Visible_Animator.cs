/// <summary>
/// The render data of a model that plays its animation through an Animator.
/// </summary>
public class RD_Visible_Animator : RD_VisibleBase
{
    /// <summary>
    /// Whether the model is currently shown with its 2D simulation; on unless turned off.
    /// </summary>
    public bool curEnable2DSimulation = true;
}
