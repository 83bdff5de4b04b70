using UnityEngine;

/// <summary>
/// Holds the spinners and the spin state that a round resets. The spinning itself is not here.
/// </summary>
public class spinCheck : MonoBehaviour
{
    public static spinCheck Instance;

    public static bool isOpenAnyPopUp;

    public GameObject[] fidgets;

    public int selectedSpinner;

    public float previousRollAngle, rollDegree, offset, offsetValue;

    public int leftSpins, rightSpins, spinsCountValue, spinCount, prevTotalSpinsValue;

    public int spinLimit = 50;

    public bool pressed, startedSpin, shownLevelComplete, isCam3DEnabled;

    private void Awake()
    {
        spinCheck.Instance = this;
    }

    public void selectSpinner()
    {
        for (int i = 0; i < this.fidgets.Length; i++)
        {
            this.fidgets[i].SetActive(i == this.selectedSpinner);
        }
    }

    // Undoes the turns of the 3D view.
    public void setFidgetsDefaultAngle()
    {
        for (int i = 0; i < this.fidgets.Length; i++)
        {
            this.fidgets[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
