using UnityEngine;

/// <summary>
/// The screen's shared header.
/// </summary>
public class NewUI : MonoBehaviour
{
    public static NewUI Instance;

    public GameObject header;

    private void Awake()
    {
        NewUI.Instance = this;
    }

    public void ShowHeader()
    {
        this.header.SetActive(true);
    }
}
