/*
 * Holds the profile window's close and modal buttons and the labels and image that show the
 * player's stats and identity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileWindowView : WindowView
{
    public Button ModalButton;
    public Button CloseButton;
    public Text Level;
    public Text FavoriteGame;
    public Image FavoriteGameImage;
    public Text BiggestWin;
    public Text UserName;
    public Text PlayerIdText;
}
