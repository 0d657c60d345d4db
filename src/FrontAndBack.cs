/*
 * Shows either the front or the back object, never both, and each time it is enabled it returns to
 * the front.
 */
using UnityEngine;

public class FrontAndBack : MonoBehaviour
{
    [SerializeField]
    private GameObject front;

    [SerializeField]
    private GameObject back;

    private void OnEnable()
    {
        OnSwitch(true);
    }

    public void OnSwitch(bool isfront)
    {
        front.SetActive(isfront);
        back.SetActive(!isfront);
    }

    public void OnFront()
    {
        // Passing false makes the back object active and hides the front.
        OnSwitch(false);
    }

    public void OnBack()
    {
        OnSwitch(true);
    }
}
