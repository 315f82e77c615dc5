/// <summary>
/// Plain payload of header, body and display flags for dialog commands.
/// </summary>
public class WindowData {

	public string HeaderText;
	public string MessageBody;
	public bool IsModel;
	public bool ShowSpinner;
	public bool ShowProgress;
}
