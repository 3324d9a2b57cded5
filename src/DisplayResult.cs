/*
 * Fills one ranking line: its first three TextMeshProUGUI children, inactive ones included, get
 * the colour, distance and team. Fewer than three children throws.
 */
using TMPro;
using UnityEngine;

public class DisplayResult : MonoBehaviour
{
    public void Display(BoatColor color, string distance, string teamName)
    {
        TextMeshProUGUI[] texts = GetComponentsInChildren<TextMeshProUGUI>(true);
        texts[0].text = color.ToString();
        texts[1].text = distance;
        texts[2].text = teamName;
    }
}
