/*
 * Dialog window that adds a slider for reporting progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressWindowView : WindowView {
	public Text HeaderText;
	public Text MessageBodyText;
	public Button DismissButton;
	public Slider ProgressSlider;
}
