using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved coins in the Text beside it.
/// </summary>
public class Wallet : MonoBehaviour
{
    public void UpdateValue()
    {
        GetComponent<Text>().text = PlayerPrefs.GetInt("coins", 0).ToString();
    }
}
