/// <summary>
/// A plain Popup that publishes itself through Instance on Awake.
/// </summary>
public class DiscountPopup : Popup
{
    public static DiscountPopup Instance;

    private void Awake()
    {
        DiscountPopup.Instance = this;
    }
}
