/*
 * Holds the UI references for one entry in the bet slide menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetItemSlideMenuView : MonoBehaviour
{
    public Text BetText;
    public Image BGImage;
    public Toggle BetToggle;
    public GameObject Cover;
    public Button CoverButton;
}
