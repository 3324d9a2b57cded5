using UnityEngine;

public class FilterResults : MonoBehaviour
{
    //Hides the rows that already hold a result for this kind of race
    public void FilterRameEn5e(FilterMode mode)
    {
        foreach (InputResult result in transform.parent.GetComponentsInChildren<InputResult>(true))
        {
            result.gameObject.SetActive(mode == FilterMode.Distance ? result.Data.Time == 0 : result.Data.Distance == 0);
        }
    }

    public void RemoveRameEn5eFilter()
    {
        foreach (InputResult result in transform.parent.GetComponentsInChildren<InputResult>(true))
        {
            result.gameObject.SetActive(true);
        }
    }
}
