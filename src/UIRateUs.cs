/// <summary>
/// The Rate us UI controller.
/// </summary>
public class UIRateUs : UIBaseScreen
{
    #region unity editor variables
    #endregion
}
