/// <summary>
/// Its ok action shares on Facebook with no text, records sharing, pays the share reward, then
/// closes.
/// </summary>
public class SharePopup : Popup
{
    public static SharePopup Instance;

    private void Awake()
    {
        SharePopup.Instance = this;
    }

    public void shareClick()
    {
        GirlGameConfigs.mee.shareFB(string.Empty);
        PlayerPrefsX.SetBool("shared", true);
        Popup.reward(GirlGameConfigs.shareCoins);
        this.close();
    }
}
