/// <summary>
/// Plain containers for the values collected from the login and register forms.
/// </summary>
public class LoginData
{
    public string Username;
    public string Password;
    public bool DeviceOnly;
}

public class RegisterData
{
    public string Email;
    public string FirstName;
    public string LastName;
    public string Password;
}
