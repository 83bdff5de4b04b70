/// <summary>
/// A Popup without its own behaviour; Awake publishes it through Instance.
/// </summary>
public class upgradePage : Popup
{
    public static upgradePage Instance;

    private void Awake()
    {
        upgradePage.Instance = this;
    }
}
