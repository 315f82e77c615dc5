/*
 * Inspector references for the store window: its buttons, prefabs, item panel and sprites.
 * UnityAdData is filled in at runtime by the mediator.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreWindowView : WindowView {

	public Button ModalButton;
	public Button CloseButton;
	public GameObject ItemElement;
	public Transform StorePanel;
	public Sprite GreatValue;
	public Sprite BestValue;
	public GameObject Lockout;
	public GameObject AddButtonElement;
	public StoreData UnityAdData;

}
